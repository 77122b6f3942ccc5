/*
 * Drives the item enhancement panel. Show opens the item pack and routes its clicks to
 * OnClickItem, which caches the chosen item and fills the detail panel. The enhance and evolve
 * buttons go through a confirm window to ConfirmEnhance or ConfirmEvo. Each of these changes the
 * item in GameMain.Inst.Pack, redraws the panel from cacheItem and saves. The success chance comes
 * from GetSuccedRate as a per-mille value indexed by enhance level.
 */
using UnityEngine;

public class EnhanceManager : MonoBehaviour {

	public Transform _enPanel;
	
	public ItemUnit cacheItem;
	
	// Use this for initialization
	public void Wake () 
	{
		MonoBehaviourUtil.SetActive(this,false);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void Show()
	{
		MonoBehaviourUtil.SetActive(this,true);
		ItemPack.Inst.Show();
		ItemPack.Inst.onClickItem = OnClickItem;
		// The detail panel stays hidden until an item is clicked, so cacheItem is set before its
		// buttons can be used.
		CloseEnPanel();
	}
	
	void OnClickItem(ItemUnit iu)
	{
		cacheItem = iu;
		TransformUtil.SetActive(_enPanel,true);
		_enPanel.Find("Pic").GetComponent<UISprite>().spriteName = iu.Art;
		_enPanel.Find("Pic/Pic").GetComponent<UISprite>().spriteName = iu.Art;
		_enPanel.Find("Pic").localEulerAngles = Vector3.forward * iu.IData.PicAngle;
		_enPanel.Find("Name").GetComponent<UILabel>().text = iu.Name;
		_enPanel.Find("En").GetComponent<UILabel>().text = iu.EnhanceStr();
		
		string str = string.Empty;
		// Each nonzero stat adds one line and zero stats are left out. Only crit rate gets a
		// percent sign.
		if(iu.GetDmg() != 0)	str = str + DataTableManager.GetTableString(143) + " " + iu.GetDmg().ToString("N0") + "\n" ;	
		if(iu.GetStr() != 0)	str = str + DataTableManager.GetTableString(144) + " " + iu.GetStr().ToString("N0") + "\n";
		if(iu.GetCri() != 0)	str = str + DataTableManager.GetTableString(145) + " " + iu.GetCri().ToString("N0") + "\n";
		if(iu.GetCriRate() != 0)	str = str + DataTableManager.GetTableString(146) + " " + iu.GetCriRate().ToString("N0") + "%\n";
		
		TransformUtil.SetNGUILabel(_enPanel.Find("Stu"),str);
		TransformUtil.SetNGUILabel(_enPanel.Find("MatText"),181);
		_enPanel.Find("Mat").GetComponent<UILabel>().text = iu.NameNoEn  + DataTableManager.GetTableString(174) + " x" + GameMain.Inst.GetItemRecord(iu.ID).Part.ToString("N0");
		
		// Enhance shows below level 10 with quality under 5. Evolve shows only at level 10 with
		// quality other than 4, so level 10 at quality 3 shows evolve alone.
		TransformUtil.SetActive(_enPanel.Find("Ehance"),iu.EnhanceValue < 10 && iu.QulaLv < 5);
		TransformUtil.SetActive(_enPanel.Find("Evo"),iu.EnhanceValue == 10 && iu.QulaLv != 4);
		
		TransformUtil.SetNGUILabel(_enPanel.Find("Ehance/Text"),128);
		TransformUtil.SetNGUILabel(_enPanel.Find("Evo/Text"),183);
		
		// The rate is stored per mille, so 800 is shown as 80.00%.
		_enPanel.Find("Rate").GetComponent<UILabel>().text = DataTableManager.GetTableString(184) + (GetSuccedRate(iu.EnhanceValue)/10).ToString("0.00") + "%";
		
		_enPanel.Find("Color").GetComponent<UISprite>().color = iu.QuaColor;
	}
	
	public void CloseEnPanel()
	{
		TransformUtil.SetActive(_enPanel,false);
	}
	
	public void Close()
	{
		MonoBehaviourUtil.SetActive(this,false);
	}
	
	public void ClickEnhance()
	{
		// GetItemRecord adds a blank record for an unseen ID, so this check can create one with
		// Part 0.
		if(GameMain.Inst.GetItemRecord(cacheItem.ID).Part > 0)
			UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(186).Replace("%a",(GetSuccedRate(cacheItem.EnhanceValue)/10).ToString()),ConfirmEnhance);
		else
			UI_Common.Inst.ShowCommonHint(cacheItem.Name +DataTableManager.GetTableString(174) + " " + DataTableManager.GetTableString(182));
		
		
	}
	
	void ConfirmEnhance()
	{
		float rate = GetSuccedRate(cacheItem.EnhanceValue);
		
		// Range(0,1000) yields 0 to 999, so a rate of 800 succeeds on 800 of 1000 values. A rate
		// of 1000 always succeeds and 0 never does.
		if(Random.Range(0,1000) < rate)
		{
			SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(187));
			GameMain.Inst.Pack[cacheItem.Uid].Ability.Ev ++;
			ParticleManager.Inst.LoadParticle2D(1019,_enPanel.Find("Pic").position);
			SoundManager.Inst.PlaySound("forge");
		}
		else
			SideHintManager.Inst.AddPost("[FF0000]" + DataTableManager.GetTableString(188));
		
		// One part is spent on both success and failure.
		GameMain.Inst.GetItemRecord(cacheItem.ID).Part -= 1;
		OnClickItem(cacheItem);
		GameMain.Inst.Save();
	}
	
	public void ClickEvo()
	{
		if(cacheItem.QulaLv < 4)
			UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(189),ConfirmEvo);
	}
	
	void ConfirmEvo()
	{
		SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(190));
		GameMain.Inst.Pack[cacheItem.Uid].Ability.Lv ++;
		// Evolving raises quality and resets enhancement to 0, and it spends no parts.
		GameMain.Inst.Pack[cacheItem.Uid].Ability.Ev = 0;
		
		OnClickItem(cacheItem);
		GameMain.Inst.Save();
	}
	
	public float GetSuccedRate(byte en)
	{
		// en must be 0 to 10, because any other index falls outside this array.
		float[] tlb = new float[]{1000,1000,800,700,600,500,400,300,200,80,0};//10失敗機率
		
		return tlb[en];
	}
}
