/*
 * Runs the store: a rotating market of five random offers, crystal or video gacha draws, and an
 * IAP item panel. CheckMarketSaves rebuilds the saved offers once more than 10 minutes have passed
 * since marketTicks. UpdateTimes, driven once a second from Update, counts down to the same
 * 600-second mark and re-runs Show when it passes. Both gacha paths end in GachaResult, which
 * draws from the effect group loaded in Wake, adds the item and saves. ProvideRate lists each
 * entry's share of the total ParmC weight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UI_Store : UISingleton<UI_Store>
{

	public UILabel _crystal;
	
	public IapManager iapManager;

	/// <summary>
	/// Rows of effect group 1: ParmA feeds CreateItem as the item ID, ParmB as its second argument,
	/// ParmC serves as the rate weight, and ParmD gives the ability level and color.
	/// </summary>
	private List<EffectData> GachaList = new List<EffectData>();

	public UIGrid _marketGrid;
	public GameObject _mCopy;
	private List<MarketItem> marketItem = new List<MarketItem>();
	public UILabel _time;


	private float CheckTimer = 0;

	public IapItem iapItem;

	
	public override void Wake(){
		GachaList = DataTableManager.GetEffectGroup(1);
		marketItem.Add(_mCopy.GetComponent<MarketItem>());
		iapManager.Wake();
	}

	// Update is called once per frame
	void Update () {
		CheckTimer += Time.deltaTime;
		if(CheckTimer > 1){
			UpdateTimes();
			CheckTimer = 0;
		}
	}

	public UILabel _rate;
	public UnityEngine.Transform _ratePanel;

	public UIScrollView _scrollView;

	public override void Show (){
		MonoBehaviourUtil.SetActive(this,true);
		TransformUtil.SetNGUILabel(transform.Find("Player/Gacha/Name"),135);
		TransformUtil.SetNGUILabel(transform.Find("Player/GachaVideo/Name"),135);
		UpdateCrystal();

		CheckMarketSaves();

		CommonFunction.CommonInitSize<MarketItem>(GameMain.saveData.marketSaves.Length,marketItem,_marketGrid);

		// Offers are listed highest Rate first. The loop walks the whole pool and indexes
		// marketSave, so the pool must not be longer than marketSaves.
		var marketSave = GameMain.saveData.marketSaves.OrderByDescending(i=>i.Rate).ToList();
		for(int i=0;i<marketItem.Count;i++){
			marketItem[i].Init(marketSave[i]);
		}
		_marketGrid.Reposition();

		iapItem.Show();

		_rate.text = DataTableManager.GetTableString(178);

		_scrollView.ResetPosition();
	}
	public void UpdateCrystal(){
		_crystal.text = GameMain.saveData.Crystal.ToString("N0");
	}

	public override void Close(){
		GameMain.Inst.DestroyUI(MemberName);
	}

	public void ClickPanel(){
		Vector3 clickPos = GameMain.GetUICamClickPos();
		var y = clickPos.y;
		for (int i=0;i<marketItem.Count;i++) {
			// Only the vertical position is tested, so a click anywhere along an item's row
			// selects it.
			if(MonoBehaviourUtil.CheckVertical(marketItem[i],y,0.1f)){
				TransformUtil.PlayerTweenScale(marketItem[i].transform);
				marketItem[i].CheckBuy();
				break;
			}
		}
	}

	#region Loop Market
		private void CheckMarketSaves(){
		// last and now are fields shared with UpdateTimes, which counts down from last.
		last = new DateTime(GameMain.saveData.marketTicks);
		now = DateTime.Now;
		var choose = DataTableManager.GetMarketGroup();
		
		if((now - last).TotalMinutes > 10){
			GameMain.saveData.marketTicks = now.Ticks ;
			GameMain.saveData.marketSaves = new MarketSave[5];
			for(int i=0;i<GameMain.saveData.marketSaves.Length;i++){
				// Each pick is removed from choose, so the five offers never repeat, and the group
				// needs at least five entries.
				var r = CommonFunction.RandEffectIndexParmC(choose);
				var _m = new MarketSave();
				_m.ID = choose[r].ID;
				GameMain.saveData.marketSaves[i] = _m;
				choose.RemoveAt(r);
				
			}
			last = new DateTime(GameMain.saveData.marketTicks);
			print ("建立商店");
		}
		UpdateTimes();
		GameMain.Inst.Save();
	}

	DateTime now;
	DateTime last;
	private void UpdateTimes(){
		now = DateTime.Now;
		var timeDiff = now - last;
		double seconds = timeDiff.TotalSeconds;

		// Example: 125.4 s elapsed gives floor(474.6) = 474, shown as 07:54; past 600 s the value
		// goes negative and Show rebuilds the market.
		var maxtimes = Math.Floor(600 - seconds);
		var m = Mathf.FloorToInt((float)(maxtimes / 60));
		var s = (maxtimes % 60);
		
		_time.text = m.ToString("00") 
			+ ":" + s.ToString("00") + " " + DataTableManager.GetTableString(140);
		if(maxtimes < 0){
			Show();
		}
	}
	#endregion

	
	#region gacha
	public void GachaByCrystal(){
		UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(134),ConfirmGachaByCrystal);
	}
	private void ConfirmGachaByCrystal(){
		// A crystal draw costs 8; with fewer crystals the player only gets a notice and nothing is
		// deducted.
		if(GameMain.saveData.Crystal >= 8){
			SoundManager.Inst.PlaySound("money");
			GameMain.saveData.Crystal -= 8;
			GachaResult();
			_crystal.text = GameMain.saveData.Crystal.ToString("N0");
		}else{
			SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(137));
		}
	}
	
	
	public void GachaByVideo(){
		ADManager.Inst.CheckRewardIsReady();
		UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(133),ConfirmGachaByVideo);
	}
	private void ConfirmGachaByVideo(){
		ADManager.Inst.CheckRewardIsReady();
		// GachaResult is passed as the reward callback, so the draw happens only through the ad
		// manager.
		if(ADManager.Inst.IsAdReady){ 
			ADManager.Inst.ShowRewardAD(GachaResult);
		}else{	// Null Ad Video.
			SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(136));
		}
		
	}
	
	
	
	private void GachaResult(){
		var n = CommonFunction.RandEffectIndexParmC(GachaList);
		var item = ItemManager.CreateItem(GachaList[n].ParmA,GachaList[n].ParmB);
		// ParmD is truncated to int for the item's ability level.
		item.Ability.Lv = (int)GachaList[n].ParmD;

		ItemManager.AddItem(item);
		UI_Common.Inst.ShowGetItemHint(item,string.Empty);
		ParticleManager.Inst.LoadParticle(1019,Vector3.zero);
		GameMain.Inst.Save();
	}

	public void ProvideRate(){
		TransformUtil.SetActive(_ratePanel,true);
		var itemName = string.Empty;
		var ratestr = string.Empty;
		var tatalWeight = 0;
		
		var orderData = GachaList.OrderByDescending(i=>i.ParmC).ToList();
		foreach(var e in orderData){
			var item = DataTableManager.GetItemData(e.ParmA);
			itemName += ColorUtil.ParseToHexStr(GameMain.GetColorDifine((int)e.ParmD)) + item.GetName() + "\n";
			tatalWeight += e.ParmC;
		}
		for (int i=0;i<orderData.Count;i++) {
			// Weights 50, 30 and 20 give a total of 100, so the first line reads 50.000%.
			var rate = (1f / tatalWeight) * orderData[i].ParmC;
			ratestr += (rate * 100).ToString("0.000") + "%\n";
		}
		_ratePanel.Find("Scroll View/Item").GetComponent<UILabel>().text = itemName;
		_ratePanel.Find("Scroll View/Rate").GetComponent<UILabel>().text = ratestr;
		
	}
	public void CloseRatePanel(){
		TransformUtil.SetActive(_ratePanel,false);
	}
	#endregion
}
