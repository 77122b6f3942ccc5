/*
 * Shows the server ranking list, fetching it at most once per 30 seconds and otherwise reusing the
 * rows already in the grid. GetRankBack splits the reply on '#', stores the player UID from the
 * first field and fills pooled RankItems.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UI_Rank : UISingleton<UI_Rank>
{
	public GameObject _loading;
	public UILabel _log;
	public UIGrid _grid;
	public UIScrollView _scrollView;
	private DateTime lastGetRank;
	private List<RankItem> _item = new List<RankItem>();


	void Start()
	{
	}
	public override void Wake (){
		_item.Add(_grid.transform.GetChild(0).GetComponent<RankItem>());
	}
	// Update is called once per frame
	void Update () {
	
	}

	public override void Show (){
		var now = DateTime.Now;
		
		// lastGetRank starts at DateTime.MinValue, so the first Show always fetches; failures
		// reset it so the next Show fetches again.
		var s = (now - lastGetRank).TotalSeconds;
		if(s > 30){
			print("---CheckRankData----");
			_log.text = "Load Rank. . .";
			MonoBehaviourUtil.SetActive(_grid,false);
			CorutineInstance.Inst.SendGetRank(GameMain.saveData.UID,GetRankBack);
			_loading.SetActive(true);
			lastGetRank = now;
		}else{
			print("---Load Cache RankData----t=" + s);
		}
		MonoBehaviourUtil.SetActive(this,true);
	}
	private void GetRankBack(string datas){
		if(datas == "-1" || datas == string.Empty){
			SideHintManager.Inst.AddPost("Error code -1");
			_loading.SetActive(false);
			lastGetRank = DateTime.MinValue;
		}else{
			var result = datas.Split(new char[]{'#'});
			print ("InitRankData--UID:" + result[0]);
			int no = 0;
			if(int.TryParse(result[0],out no)){
				GameMain.saveData.UID = no;
			}
			if(result.Length > 2){
				// For the reply 17#a#b#c, Length is 4 and count is 2: rows a and b get ranks 1 and
				// 2, and the last field c is not read.
				var count = result.Length - 2 ;
				CommonFunction.CommonInitSize<RankItem>(count,_item,_grid);
				
				
				if(GameMain.saveData.UID == 0 ){
					GameMain.saveData.UID = int.Parse(result[0]); 
				}
				
				for(int i = 1;i<result.Length - 1;i++){
					var _data = new RankData(result[i]);
					_item[i - 1].Init(_data);
					_item[i - 1].SetNo(i);
				}
				MonoBehaviourUtil.SetActive(_grid,true);
				_grid.Reposition();
				_scrollView.ResetPosition();
				_loading.SetActive(false);
			}else{
				_log.text = "No Datas";
				lastGetRank = DateTime.MinValue;
			}
		}
	}

	public override void Close(){
		MonoBehaviourUtil.SetActive(this,false);
	}

}
