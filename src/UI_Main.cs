/*
 * Runs the main HUD: money totals, level, crystals, player name, the monster health bar, and menu
 * buttons that open other singleton screens. CheckAccountReward grants a capped daily crystal
 * item, saves, and can lead into a store offer through the hint's callback. CacheCri and
 * CacheCriRate hold crit totals taken in Init and refreshed when the equipment screen closes.
 */
using UnityEngine;

public class UI_Main : MonoBehaviour
{
	public static UI_Main Inst;
	
	public AccountToday accToday;

	public UILabel _totalMoney;
	public UILabel _monthMoney;
	public UILabel _level;
	public UILabel _crystal;


	public OtterControl otter;

	//monster Hp
	public TweenAlpha _monhpTa;
	public UISlider _monhpSlider;
	public UILabel _monHpName;
	public UILabel _monHpValue;

	private string level_str;

	public int CacheCri;
	public int CacheCriRate;


	public UILabel _playerName;
	public UILabel _illa;
	public UILabel _equip;
	public UILabel _rank;
	public UILabel _setting;
	public UILabel _store;
	public UILabel _ancy;

	public SpecialBonus _specilBonus;


	public void Wake(){
		Inst = this;
		MonoBehaviourUtil.SetActive(_monhpSlider,false);
		accToday.Wake();
	}

	// Use this for initialization
	public void Init () {
		// level_str must be set here before UpdateStatus, which replaces its %a marker with the
		// level.
		level_str = DataTableManager.GetTableString(158);
		accToday.Init();
		UpdateStatus();
		otter.LoadAllEquip();
		CacheCri = GameMain.Inst.GetTotalCri();
		CacheCriRate = GameMain.Inst.GetTotalCriRate();
		_playerName.text = GameMain.saveData.PlayerName;
		_illa.text = DataTableManager.GetTableString(211);
		_equip.text = DataTableManager.GetTableString(212);
		_rank.text = DataTableManager.GetTableString(213);
		_setting.text = DataTableManager.GetTableString(214);
		_store.text = DataTableManager.GetTableString(215);
		_ancy.text = DataTableManager.GetTableString(193);

		_specilBonus.Check();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show(){
		
	}

	/// <summary>
	/// v goes straight into the slider value, and the alpha tween restarts from its beginning on
	/// every call.
	/// </summary>
	public void ShowMonsterHp(string name,float v,int hp){
		MonoBehaviourUtil.SetActive(_monhpSlider,true);
		_monhpSlider.value =v;
		_monHpName.text = name;
		_monHpValue.text = "Hp:" + hp.ToString("N0");
		_monhpTa.ResetToBeginning();
		_monhpTa.PlayForward();
	}

	public void CheckAccountReward(){

		// Daily_crystal caps at 8. The eighth call still grants; later calls skip the grant but
		// still start the banner, save and recheck the bonus.
		if(GameMain.saveData.Daily_crystal < 8){
			GameMain.saveData.Daily_crystal++;
			// The hint and the inventory each get their own CreateItem result, and CheckGoStore
			// runs as the hint's callback.
			UI_Common.Inst.ShowGetItemHint(ItemManager.CreateItem(2602,2),
						DataTableManager.GetTableString(120) + " " + GameMain.saveData.Daily_crystal + "/8",CheckGoStore);
			ItemManager.AddItem(ItemManager.CreateItem(2602,2));
		}

		ADManager.Inst.StartShowBanner();

		GameMain.Inst.Save();

		_specilBonus.Check();
	}
	private void CheckGoStore(){
		// Offers the store only while the offer has never been accepted and crystals reach 8, the
		// price of one crystal gacha in UI_Store.
		if(GameMain.saveData.GoStoreAskCount < 1 && GameMain.saveData.Crystal >= 8)
		UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(154),ConfirmGoStore);
	}
	private void ConfirmGoStore(){
		GameMain.saveData.GoStoreAskCount++;
		UISingleton<UI_Store>.Inst.Show();
	}


	public void UpdateStatus(){
		var totalM = GameMain.Inst.GetTotalCost();
		// Whole amounts print with no decimals and others with three, so 1234.5 prints as
		// 1,234.500 under comma grouping.
		_totalMoney.text = !CommonFunction.IsWholeNumber(totalM)? totalM.ToString("N3") :totalM.ToString("N0");

		var monthM = GameMain.Inst.GetMonthCost(accToday.nowDate.Year,accToday.nowDate.Month);
		_monthMoney.text = !CommonFunction.IsWholeNumber(monthM)?  DataTableManager.GetTableString(113) + ":" +  monthM.ToString("N3") : DataTableManager.GetTableString(113) + ":" +  monthM.ToString("N0");
		_level.text = level_str.Replace("%a",GameMain.saveData.Lv + string.Empty);
		_crystal.text = "x" + GameMain.saveData.Crystal.ToString("N0");
	}
	
	public void ClickMenu(GameObject bt){
		TransformUtil.PlayerTweenScale(bt.transform);
		SoundManager.Inst.PlaySound("bt");
		// Dispatches on the button object's name; an unmatched name still plays the tween and
		// sound but opens nothing.
		if(bt.name == "Ancy")
		UISingleton<UI_Ancy>.Inst.Show(accToday.nowDate.Month,accToday.nowDate.Year);
		else if(bt.name == "Equip")
		UISingleton<UI_Equip>.Inst.Show();
		else if(bt.name == "Store")
		UISingleton<UI_Store>.Inst.Show();
		else if(bt.name == "Illu")
		UISingleton<UI_Illa>.Inst.Show();
		else if(bt.name == "Setting")
		UISingleton<UI_Settings>.Inst.Show();
		else if(bt.name == "Rank")
		UISingleton<UI_Rank>.Inst.Show();

	}

	public void ChangeName(){
		UI_Common.Inst.ShowInputWindow(DataTableManager.GetTableString(168),string.Empty,OnInputBack);
	}
	private void OnInputBack(string text){
		// Rejects empty names and any name containing ; / \ | " * or #, showing hint 169 instead.
		if(text.Contains(";") || text.Contains("/") || text.Contains("\\") || text.Contains("|") || text.Contains("\"")  ||  text.Contains("*")  ||  text.Contains("#")  ||  text == string.Empty){
			UI_Common.Inst.ShowCommonHint(169);
			return;
		}
		SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(170));
		GameMain.saveData.PlayerName = text;
		_playerName.text = GameMain.saveData.PlayerName;

	}

}
