/*
 * Shows the monster bestiary in three level tiers, each with a grid, a pool of IllaItems and the
 * NPC rows in that tier. Wake splits all NPC data by level and sizes the pools. Show fills each
 * pool from its NPC list, repositions the grids and counts killed entries for the counter.
 * ClickPanel hit-tests the pooled items at the UI camera click point, and ShowHint fills the
 * detail popup for the NPC it finds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UI_Illa : UISingleton<UI_Illa>
{
	public UIGrid _lv1;
	public UIGrid _lv2;
	public UIGrid _lv3;

	public UITable _table;

	public UILabel _tilte;
	public UILabel _tilte_l1;
	public UILabel _tilte_l2;
	public UILabel _tilte_l3;

	public UILabel _counter;



	private List<IllaItems> _level1 = new List<IllaItems>();
	private List<IllaItems> _level2 = new List<IllaItems>();
	private List<IllaItems> _level3 = new List<IllaItems>();
	private List<NpcData> nList1 = new List<NpcData>();
	private List<NpcData> nList2 = new List<NpcData>();
	private List<NpcData> nList3 = new List<NpcData>();

	public Transform _hint;

	public override void Wake (){
		// Each pool starts with its grid's first child as the template entry.
		_level1.Add(_lv1.transform.GetChild(0).GetComponent<IllaItems>());
		_level2.Add(_lv2.transform.GetChild(0).GetComponent<IllaItems>());
		_level3.Add(_lv3.transform.GetChild(0).GetComponent<IllaItems>());
		var list = DataTableManager.GetAllNpcData();
		// Tiers split by Level: 50 or lower goes to tier 1, above 50 and below 200 to tier 2, and
		// 200 and up to tier 3.
		nList1 = list.Where(i=>i.Level <= 50).ToList();
		nList2 = list.Where(i=>i.Level>50 && i.Level<200).ToList();
		nList3 = list.Where(i=>i.Level>=200).ToList();
		// Show indexes each pool up to its tier's NPC count, so every pool must end up at least
		// that large.
		CommonFunction.CommonInitSize<IllaItems>(nList1.Count,_level1,_lv1);
		CommonFunction.CommonInitSize<IllaItems>(nList2.Count,_level2,_lv2);
		CommonFunction.CommonInitSize<IllaItems>(nList3.Count,_level3,_lv3);
		
		_tilte.text =  DataTableManager.GetTableString(148);
		_tilte_l1.text =  DataTableManager.GetTableString(149);
		_tilte_l2.text =  DataTableManager.GetTableString(150);
		_tilte_l3.text =  DataTableManager.GetTableString(151);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void Show (){
		MonoBehaviourUtil.SetActive(this,true);
		// killed sums over all three tiers; with 12 killed of 40 NPCs the counter reads 12/40.
		var killed = 0;
		for (int i=0;i<nList1.Count;i++) {
			_level1[i].Init(nList1[i]);
			if(_level1[i].IsKilled) killed++;
		}
		_lv1.Reposition();
		for (int i=0;i<nList2.Count;i++) {
			_level2[i].Init(nList2[i]);
			if(_level2[i].IsKilled) killed++;
		}
		_lv2.Reposition();
		for (int i=0;i<nList3.Count;i++) {
			_level3[i].Init(nList3[i]);
			if(_level3[i].IsKilled) killed++;
		}
		_lv3.Reposition();
		// The outer table is repositioned after the three grids so it works from their updated
		// layouts.
		_table.Reposition();
		_counter.text = killed + "/" + (nList1.Count + nList2.Count +nList3.Count);
		TransformUtil.SetActive(_hint,false);
	}
	public override void Close(){
		GameMain.Inst.DestroyUI(MemberName);
	}

	public void ClickPanel(){
		Vector3 clickPos = GameMain.GetUICamClickPos();
		var x = clickPos.x;
		var y = clickPos.y;
		// Each tier loop stops at its first hit, but the three loops run independently, so one
		// click can select an item in more than one tier.
		for (int i=0;i<_level1.Count;i++) {
			if(MonoBehaviourUtil.CheckHV(_level1[i],x,y,0.1f)){
				TransformUtil.PlayerTweenScale(_level1[i].transform);
				ShowHint(_level1[i]._npcData);
				break;
			}
		}
		for (int i=0;i<_level2.Count;i++) {
			if(MonoBehaviourUtil.CheckHV(_level2[i],x,y,0.1f)){
				TransformUtil.PlayerTweenScale(_level2[i].transform);
				ShowHint(_level2[i]._npcData);
				break;
			}
		}
		for (int i=0;i<_level3.Count;i++) {
			if(MonoBehaviourUtil.CheckHV(_level3[i],x,y,0.1f)){
				TransformUtil.PlayerTweenScale(_level3[i].transform);
				ShowHint(_level3[i]._npcData);
				break;
			}
		}
	}
	private void ShowHint(NpcData nData){
		// NPCs with no monsterIlla entry get only a side notice, and the popup stays closed.
		if(!GameMain.Inst.monsterIlla.ContainsKey(nData.ID)){
			SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(157));
			return;
		}
		TransformUtil.SetActive(_hint,true);
		TransformUtil.PlayerTweener(_hint);
		var _pic = _hint.Find("Monster/Pic").GetComponent<UISprite>();
		_pic.atlas = GameMain.Inst.LoadAtlasAsset("Atlas/Monster_" + nData.AtlasGroup);
		var _ani = _pic.GetComponent<SpriteAnimated>();
		// The three animation frames are Art2D with suffixes 1, 2 and 3; Art2D of X yields X1, X2
		// and X3.
		_ani.Sheets = new string[3];
		_pic.spriteName = nData.Art2D + "1";
		_ani.Sheets[0] = nData.Art2D + "1";
		_ani.Sheets[1] = nData.Art2D + "2";
		_ani.Sheets[2] = nData.Art2D + "3";
		_ani.MaxIndex = 3;
		TransformUtil.SetNGUILabel(_hint.Find("Name"),DataTableManager.GetTableString(nData.NameID));
		TransformUtil.SetNGUILabel(_hint.Find("Stage"),DataTableManager.GetTableString(156) + " " + nData.Level);

	}
}

[System.Serializable]
public class IllaSaves
{
	public ushort ID;
	public int k;
}
