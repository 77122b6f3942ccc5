/*
 * Acts as the central singleton. Awake loads the saved game into dictionaries keyed by ID and
 * loads the data tables. It sets a default name and language on first run, wakes the UI and sound,
 * and resets daily counters on a new day. Other classes change these dictionaries through
 * GameMain.Inst and then call Save, which flattens them back into saveData's arrays and writes
 * them out. Quitting or pausing also saves. The class caches UI prefab instances and atlases and
 * sums the stats of equipped items from Pack.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class GameMain : MonoBehaviour {
	
	public static GameMain Inst;
	public static PlayerSaveData saveData;
	
	public Camera _UICamera;
	public GameObject _UIRoot;
	
	public UI_Main _ui_main;
	
	public Dictionary<string,GameObject> _UIPrefab = new Dictionary<string, GameObject>();
	
	public Dictionary<int ,AccountUnit> _accountDatas = new Dictionary<int, AccountUnit>();
	public Dictionary<ulong ,ItemUnit> Pack = new Dictionary<ulong, ItemUnit>();
	public Dictionary<ushort ,ItemRecord> _itemRecord = new Dictionary<ushort, ItemRecord>();
	
	
	Dictionary<string ,UIAtlas> _AtlasAsset = new Dictionary<string, UIAtlas>();
	
	public List<HabbitSaves> _habbitSaves = new List<HabbitSaves>();//帳務習慣
	public Dictionary<ushort,IllaSaves> monsterIlla = new Dictionary<ushort, IllaSaves>();
	
	
	public Color[] Quality_defines;
	
	public static float CacheDeltaTime;
	
	
	void Awake()
	{
		// Set first so the code run later in Awake can reach GameMain.Inst.
		Inst = this;
		
		LoadData();
		
		DontDestroyOnLoad(_UIRoot);
		DontDestroyOnLoad(this.gameObject);
		
		LoadTableFromResources();
		
		//設定名字用的
		if(saveData.PlayerName == string.Empty)
		{
			// Range excludes 100000, so 42 becomes "Otter000042". The language default is picked
			// only in this first-run branch.
			saveData.PlayerName = "Otter" + UnityEngine.Random.Range(1,100000).ToString("000000");
			
			if(Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
				saveData.LanguageSet = 0;
			else if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
				saveData.LanguageSet = 3;
			else
				saveData.LanguageSet = 2;
		}
		
		_ui_main.Wake();
		
		_ui_main.Init();//初始化全部元件
		
		GetComponent<SoundManager>().Wake();
		
		ChechDayTick();
		
		CorutineInstance.Inst.CheckHost();//初始化中間人
		
		SoundManager.Inst.PlayBGM("Op_008");
		
		ADManager.Inst.CheckRewardIsReady();
		
		
	}
	
	
	void Start(){
		
		ADManager.Inst.StartShowBanner();
		
		UI_Common.Inst.ShowLogo();
	}
	
	void Update()
	{
		CacheDeltaTime = Time.deltaTime;
	}
	
	
	public void ChechDayTick()
	{
		DateTime now = DateTime.Now;
		
		// This is midnight of today, so the check compares calendar days rather than launch times.
		long currentTime = new DateTime(now.Year,now.Month,now.Day).Ticks;
		
		TimeSpan ddate = new TimeSpan(currentTime - saveData.ticks);
		
		// The stored value is a midnight, so any launch on a later day gives at least 24 hours,
		// such as Monday midnight to Tuesday 00:10. A clock set back gives a negative span and no
		// reset.
		if(ddate.TotalHours >= 24)
		{
			print("---重置時間---");
			saveData.ticks = currentTime;
            saveData.Daily_crystal = 0;
            saveData.Daily_bonus = false;
		}
	}
	
	#region Save & Load
	public void LoadData()
	{
		saveData = SaveLoadData.LoadDataJ();
		
		_accountDatas.Clear();
		// Add throws on a duplicate Uid or ID in the save, and the same holds for each loop below.
		for(int i = 0;i < saveData.accountUnit.Length;i++)
		{
			_accountDatas.Add(saveData.accountUnit[i].Uid,saveData.accountUnit[i]);
		}
		
		Pack.Clear();
		for(int i = 0; i < saveData.iab.Length;i++)
		{
			// Pack is keyed by each saved ability's Uid, with the ability wrapped in an ItemUnit.
			Pack.Add(saveData.iab[i].Uid,new ItemUnit(saveData.iab[i]));
		}
		
		monsterIlla.Clear();
		for(int i = 0;i < saveData.illaSave.Length;i++)
		{
			monsterIlla.Add(saveData.illaSave[i].ID,saveData.illaSave[i]);
		}
		
		_itemRecord.Clear();
		for(int i = 0;i < saveData.itemRecord.Length;i++)
		{
			_itemRecord.Add(saveData.itemRecord[i].ID,saveData.itemRecord[i]);
		}
		
		_habbitSaves.Clear();
		_habbitSaves = saveData.habbitSaves.ToList();
	}
	
	public void Save()
	{
		saveData.accountUnit = new AccountUnit[_accountDatas.Count];
		_accountDatas.Values.CopyTo(saveData.accountUnit,0);
		
		saveData.iab = new ItemAbility[Pack.Count];
		int index = 0;
		// Only each unit's Ability is written back, in dictionary enumeration order.
		foreach(ItemUnit iu in Pack.Values)
		{
			saveData.iab[index] = iu.Ability;
			index++;
		}
		
		
		saveData.illaSave = new IllaSaves[monsterIlla.Count];
		monsterIlla.Values.CopyTo(saveData.illaSave,0);
		
		saveData.itemRecord = new ItemRecord[_itemRecord.Count];
		_itemRecord.Values.CopyTo(saveData.itemRecord,0);
		
		saveData.habbitSaves = new HabbitSaves[_habbitSaves.Count];
		_habbitSaves.CopyTo(saveData.habbitSaves);
		
		SaveLoadData.SaveDataJ(saveData);
	}
	#endregion
	
	#region UI Member

	public GameObject LoadUIPrefab(string member)
	{
		// Later calls return the same cached instance instead of a new one.
		if(_UIPrefab.ContainsKey(member))
			return _UIPrefab[member];
		
		GameObject go = NGUITools.AddChild(_UIRoot,(GameObject)Resources.Load("UIPrefab/" + member));
		
		go.name = member;
		
		_UIPrefab.Add(member,go);
		
		return _UIPrefab[member];
	}
	
	public void DestroyUI(string member)
	{
		if(_UIPrefab.ContainsKey(member))
		{
			GameObject go = _UIPrefab[member];
			
			// Dropped from the cache so the next LoadUIPrefab makes a fresh copy.
			_UIPrefab.Remove(member);
			
			Destroy(go);
		}
	}
	#endregion
	
	#region DataTables
	void LoadTableFromResources(){
		
		foreach(EnumDataTables eData in Enum.GetValues(typeof(EnumDataTables))){
			// Each table enum value maps to a file under Resources/json, and missing files are
			// skipped without error.
			EnumClassValue eClVal = CommonFunction.RetrieveEnum<EnumClassValue>(eData);
			
			TextAsset textAsset = Resources.Load("json/"+eClVal.FileName,typeof(TextAsset)) as TextAsset;

			if(textAsset != null)
				DataTableManager.Instance.LoadIntoTable(eData,textAsset.text);
		}
	
	}
	#endregion
	
	#region AccountData
	public void AddAccountDatas(AccountUnit au)
	{
		if(_accountDatas.ContainsKey(au.Uid))
		{
			// Replacing an existing Uid does not rerun the reward check; only new entries trigger
			// it.
			_accountDatas[au.Uid] = au;
		}
		else
		{
			_accountDatas.Add(au.Uid,au);
			UI_Main.Inst.CheckAccountReward();
		}
		
	}
	#endregion
	
	#region ViewPort Helper
	public static Vector3 GetUICamClickPos()
	{
		return UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
	}
	
	public static Vector3 GetUICamTouchPos()
	{
		if(Input.touchCount > 0)
		{
			// Uses the touch at the last index when several fingers are down.
			Touch touch = Input.GetTouch(Input.touchCount-1);
			return UICamera.currentCamera.ScreenToWorldPoint(touch.position);
		}
		else
			return UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
	}
	#endregion
	
	#region ItemR
	public ItemRecord GetItemRecord(ushort id)
	{
		if(_itemRecord.ContainsKey(id))
			return _itemRecord[id];
		
		// Looking up an unseen ID adds a blank record, which is then saved with the rest.
		ItemRecord newRecord = new ItemRecord();
		newRecord.ID = id;
		
		_itemRecord.Add(id,newRecord);
		return _itemRecord[id];
	}
	#endregion
	
	#region Others
	public bool AddMonsterIlla(ushort id)
	{
		// Returns true only the first time an ID is seen; later calls just raise k.
		if(monsterIlla.ContainsKey(id))
		{
			monsterIlla[id].k++;
			return false;
		}
		
		IllaSaves iSave = new IllaSaves();
		iSave.ID = id;
		iSave.k = 1;
		
		monsterIlla.Add(id,iSave);
		
		return true;
	}
	#endregion
	
	#region SaveEvent
	void OnApplicationQuit()
	{
		if(saveData != null)
		Save();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Saves on both pause and resume. saveData is null until LoadData sets it.
		if(saveData != null)
		Save();
	}
	#endregion
	
	
	#region Stats 0318
	
	public float GetTotalCost()
	{
		float tc = 0f; 
		foreach(AccountUnit a in _accountDatas.Values)
		{
			tc += a.GetPrice();
		}
		
		return tc;
	}
	
	public float GetMonthCost(int yy ,int mm)
	{
		float totalCost = 0f;
		
		List<AccountUnit> mdata =  _accountDatas.Values.Where(i=>i.MM == mm && i.YY == yy).ToList();
		
		for(int i = 0 ; i < mdata.Count;i++)
		{
			totalCost += mdata[i].GetPrice();
		}
		
		return totalCost;
	}
	
	public static string ParseMoneyStr(float p)
	{
		// For example, 12.5 gives "12.500" and 12 gives "12", both with group separators.
		if(!CommonFunction.IsWholeNumber(p))
			return p.ToString("N3");
		
		return p.ToString("N0");
	}
	
	public UIAtlas LoadAtlasAsset(string path)
	{
		if(_AtlasAsset.ContainsKey(path))
			return _AtlasAsset[path];
			
		UnityEngine.Object objAsset = Resources.Load(path,typeof(UIAtlas));
		// A failed load caches null, so later calls return null without loading again.
		_AtlasAsset.Add(path,(UIAtlas)objAsset);
		return _AtlasAsset[path];
	}
	
	
	public int GetTotalDmg()
	{
		int tdmg = 0;
		// A slot value of 0 means empty, and any other value must be a key in Pack. Unlike the
		// other totals, damage adds no base stat.
		if(saveData.Equip_hand != 0)
			tdmg += Pack[saveData.Equip_hand].GetDmg();
		
		if(saveData.Equip_hat != 0)
			tdmg += Pack[saveData.Equip_hat].GetDmg();
		
		if(saveData.Equip_acc != 0)
			tdmg += Pack[saveData.Equip_acc].GetDmg();
	
		return tdmg;
	}
	
	public int GetTotalStr()
	{
		int total = 0;
		if(saveData.Equip_hand != 0)
			total += Pack[saveData.Equip_hand].GetStr();
		
		if(saveData.Equip_hat != 0)
			total += Pack[saveData.Equip_hat].GetStr();
		
		if(saveData.Equip_acc != 0)
			total += Pack[saveData.Equip_acc].GetStr();
		
		return total + saveData.statu_str;
	}
	
	public int GetTotalCri()
	{
		int total = 0;
		if(saveData.Equip_hand != 0)
			total += Pack[saveData.Equip_hand].GetCri();
		
		if(saveData.Equip_hat != 0)
			total += Pack[saveData.Equip_hat].GetCri();
		
		if(saveData.Equip_acc != 0)
			total += Pack[saveData.Equip_acc].GetCri();
		
		return total + saveData.statu_cri;
	}
	
	public int GetTotalCriRate()
	{
		int total = 0;
		if(saveData.Equip_hand != 0)
		total += Pack[saveData.Equip_hand].GetCriRate();
		
		if(saveData.Equip_hat != 0)
		total += Pack[saveData.Equip_hat].GetCriRate();
		
		if(saveData.Equip_acc != 0)
		total += Pack[saveData.Equip_acc].GetCriRate();
		
		return total + saveData.statu_cridmg;
	}
	
	public static Color GetColorDifine(int lv)
	{
		// Clamped so 0 maps to the first color and 7 to the fifth. Quality_defines needs at least
		// five entries.
		lv = Mathf.Clamp(lv,1,5);
		return Inst.Quality_defines[lv - 1];
	}
	
	#endregion
}
