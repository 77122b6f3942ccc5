/*
 * Drives the equipment screen, a singleton panel whose Page field picks a sub-view: item pack,
 * status, forge or enhance. Wake forwards to each sub-panel. Show refreshes the stat labels, the
 * level, the otter's equipment and the three slots, then toggles sub-panels and dims the
 * unselected tabs. The tabs call ClickBt, which takes the page from the button's name and re-runs
 * Show. Close hides the screen and copies the current crit totals into UI_Main's cache fields.
 */
using UnityEngine;

public class UI_Equip : UISingleton<UI_Equip>
{
	public int Page = 0;
	public UISprite[] _bts;
	public StatusPanel _statusPanel;

	public Transform _itemPanel;
	public ForgeManager _forgePanel;
	public EnhanceManager _enPanel;

	public EquipSlot _weapon_slot;
	public EquipSlot _hat_slot;
	public EquipSlot _acc_slot;

	public UILabel _title;

	public OtterControl _otter;

	public UILabel _st_dmg;
	public UILabel _st_str;
	public UILabel _st_cri;
	public UILabel _st_criRate;

	public UILabel _lv;


	public override void Wake (){
		_itemPanel.GetComponent<ItemPack>().Wake();
		_forgePanel.Wake();
		_statusPanel.Wake();
		_enPanel.Wake();
	}
	
	// Update is called once per frame
	void Update () {
	
	}   

	public override void Show (){
		UpdateStatus();
		_lv.text = "Lv." + GameMain.saveData.Lv;

		_otter.LoadAllEquip();

		_title.text = DataTableManager.GetTableString(124);
		MonoBehaviourUtil.SetActive(this,true);
		// Pages outside 0 to 3 toggle no sub-panel, but the tab dimming and the slot refresh below
		// still run.
		if(Page == 0){
			ItemPack.Inst.Show();
			MonoBehaviourUtil.SetActive(_statusPanel,false);
			_forgePanel.Close();
			_enPanel.Close();
		}else if(Page == 1){
			MonoBehaviourUtil.SetActive(ItemPack.Inst,false);
			_statusPanel.Show();
			_forgePanel.Close();
			_enPanel.Close();
		}else if(Page == 2){
			MonoBehaviourUtil.SetActive(ItemPack.Inst,false);
			MonoBehaviourUtil.SetActive(_statusPanel,false);
			_forgePanel.Show();
			_enPanel.Close();
		}else if(Page == 3){
			MonoBehaviourUtil.SetActive(_statusPanel,false);
			_forgePanel.Close();
			_enPanel.Show ();
		}
		SetBtColor(Page);
		LoadAllequips();

		//btname
		TransformUtil.SetNGUILabel(_bts[0].transform.Find("Text"),125);
		// These label calls and the one above assume _bts holds at least four buttons in page
		// order.
		TransformUtil.SetNGUILabel(_bts[1].transform.Find("Text"),126);
		TransformUtil.SetNGUILabel(_bts[2].transform.Find("Text"),127);
		TransformUtil.SetNGUILabel(_bts[3].transform.Find("Text"),128);
	}
	public void UpdateStatus(){
		_st_dmg.text = DataTableManager.GetTableString(143) + " " + GameMain.Inst.GetTotalDmg().ToString("N0");
		_st_str.text = DataTableManager.GetTableString(144) + " " + GameMain.Inst.GetTotalStr().ToString("N0");
		_st_cri.text = DataTableManager.GetTableString(145) + " " + GameMain.Inst.GetTotalCri().ToString("N0");
		_st_criRate.text = DataTableManager.GetTableString(146) + " " + GameMain.Inst.GetTotalCriRate().ToString("N0");
	}
	public void LoadAllequips(){
		_weapon_slot.Init(GameMain.saveData.Equip_hand);
		_hat_slot.Init(GameMain.saveData.Equip_hat);
		_acc_slot.Init(GameMain.saveData.Equip_acc);
	}
	/// <summary>
	/// Tab p gets full alpha and the others half; p = 2 with four tabs gives 0.5, 0.5, 1, 0.5.
	/// </summary>
	public void SetBtColor(int p){
		for(int i=0;i<_bts.Length;i++){
			if(i==p) _bts[i].alpha = 1f;
			else _bts[i].alpha = 0.5f;
		}
	}

	public override void Close(){
		MonoBehaviourUtil.SetActive(this,false);
		UI_Main.Inst.CacheCri = GameMain.Inst.GetTotalCri();
		UI_Main.Inst.CacheCriRate = GameMain.Inst.GetTotalCriRate();
	}

	public void ClickBt(GameObject bt){
		// Buttons must be named with a bare integer such as 2; any other name makes int.Parse
		// throw before Page changes.
		var p = int.Parse(bt.name);
		Page = p;
		Show ();
	}
}
