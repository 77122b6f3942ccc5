/*
 * Settings screen for language, sound, record clearing and UID display, with a spring panel that
 * auto-scrolls every 5 seconds. Language and sound choices come from button names, go into
 * saveData and are saved at once. Close re-runs UI_Main.Init, which re-reads its table strings,
 * then destroys this UI.
 */
using UnityEngine;

public class UI_Settings : UISingleton<UI_Settings>
{
	public UILabel _title;
	public UILabel _clearRecordText;
	public UILabel _lanText;
	public Transform lan;

	public UILabel _UId;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		t += GameMain.CacheDeltaTime;
		if(t > 5){
			t = 0;
			SpringLoop();
		}
	}

	public override void Show (){
		MonoBehaviourUtil.SetActive(this,true);
		_title.text = DataTableManager.GetTableString(163);
		_lanText.text = DataTableManager.GetTableString(164);
		_clearRecordText.text = DataTableManager.GetTableString(165);

		TransformUtil.SetActive(lan.Find("0/bt"),GameMain.saveData.LanguageSet == 0);
		TransformUtil.SetActive(lan.Find("2/bt"),GameMain.saveData.LanguageSet == 2);
		TransformUtil.SetActive(lan.Find("3/bt"),GameMain.saveData.LanguageSet == 3);
		// The UID is zero-padded to ten digits, so 42 shows as UID:0000000042.
		_UId.text = "UID:" + GameMain.saveData.UID.ToString("0000000000");


		snd_bt[0].SetActive(!GameMain.saveData.SoundOn);
		snd_bt[1].SetActive(GameMain.saveData.SoundOn);
	}

	public void ClearRecord(){
		UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(167)
		                                 ,ConfirmClear);
	}
	private void ConfirmClear(){
		// Clears GameMain's account records before saving, so the emptied set is what gets
		// written.
		GameMain.Inst._accountDatas.Clear();
		GameMain.Inst.Save();
		SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(165));
	}

	public void GoFanPage(){
		UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(166)
		                                 ,GoPage);
	}
	private void GoPage(){
		Application.OpenURL("https://www.facebook.com/ExampleStudioPage/");
	}

	public void ChangeLanguage(GameObject bt){
		// Button names are the language numbers; Show only toggles buttons for 0, 2 and 3.
		var n = int.Parse(bt.name);
		GameMain.saveData.LanguageSet = n;
		Show();
		GameMain.Inst.Save();
	}

	public override void Close(){
		UI_Main.Inst.Init();
		GameMain.Inst.DestroyUI(MemberName);
	}




	private int spx = 0;
	public SpringPanel _spanel;

	private float t = 0;
	private void SpringLoop(){
		// Targets cycle -1080, -2160, then 0: the third step reaches -3240, which is below -2160
		// and resets.
		spx-=1080;if(spx < -2160) spx = 0;
		
		_spanel.target = new Vector3(spx,0,0);
		_spanel.enabled = true;
	}

	public GameObject[] snd_bt;

	public void ClickSound(GameObject bt){
		// The button named 0 mutes both channels; any other name turns sound on at 0.5 volume.
		if(bt.name == "0"){
			GameMain.saveData.SoundOn = false;
			SoundManager.Inst.SetBgmVolume(0);
			SoundManager.Inst.SetSoundVolume(0);
		}else{
			GameMain.saveData.SoundOn = true;
			SoundManager.Inst.SetBgmVolume(0.5f);
			SoundManager.Inst.SetSoundVolume(0.5f);
		}
		snd_bt[0].SetActive(!GameMain.saveData.SoundOn);
		snd_bt[1].SetActive(GameMain.saveData.SoundOn);
		GameMain.Inst.Save();
	}

}
