/*
 * Lists forge recipes from effect group 10 as ForgeItem rows. A click is mapped by its vertical
 * position to a row. ClickEvent counts that row's materials into cache_mats and checks them
 * against holdings. ConfirmForge then creates the result, spends those counts, rebuilds the list
 * and saves. rItem and cache_mats carry state between the two, so ConfirmForge relies on the
 * ClickEvent just before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForgeManager : MonoBehaviour {

	public UIGrid _grid;
	public UIScrollView _scrollView;
	
	List<ForgeItem> _items = new List<ForgeItem>();
	List<EffectData> _forgeDatas = new List<EffectData>();
	
	
	ItemData rItem;
	
	Dictionary<ushort,int> cache_mats = new Dictionary<ushort, int>();
	
	// Use this for initialization
	
	public void Wake () 
	{
		// The first grid child serves as the template row.
		_items.Add(_grid.transform.GetChild(0).GetComponent<ForgeItem>());
		_forgeDatas = DataTableManager.GetEffectGroup(10);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void Show()
	{
		MonoBehaviourUtil.SetActive(this,true);
		
		CommonFunction.CommonInitSize<ForgeItem>(_forgeDatas.Count,_items,_grid);
		
		// Rows are filled by index into _forgeDatas, so this relies on CommonInitSize leaving no
		// more rows than recipes.
		for(int i = 0;i<_items.Count;i++)
		{
			_items[i].Init(_forgeDatas[i]);
		}
		
		_grid.Reposition();
		_scrollView.ResetPosition();
	}
	
	public void Close()
	{
		MonoBehaviourUtil.SetActive(this,false);
	}
	
	public void ClickPanel()
	{
		float y = GameMain.GetUICamClickPos().y;
		
		for(int i = 0 ;i < _items.Count;i++)
		{
			// Acts on the first row whose vertical check passes with tolerance 0.1, then stops.
			if(MonoBehaviourUtil.CheckVertical(_items[i],y,0.1f))
			{
				TransformUtil.PlayerTweenScale(_items[i].transform);
				ClickEvent(_items[i]);
				break;
			}
		}
	}
	
	void ClickEvent(ForgeItem item)
	{
		rItem = DataTableManager.GetItemData(item.effectData.ParmA);
		
		string matstr = rItem.GetName() + " = ";
		
		cache_mats.Clear();
		
		for(int i = 0 ; i < item.matList.Count ; i++)
		{
			ushort mid = item.matList[i];
			
			ItemData iData = DataTableManager.GetItemData(mid);
			
			if(i < item.matList.Count - 1)
				matstr += iData.GetName() + " + ";
			else
				matstr += iData.GetName();
			
			// Repeated materials are counted, so a list of 5, 5, 7 needs item 5 twice and item 7
			// once.
			if(cache_mats.ContainsKey(mid))
				cache_mats[mid] ++;
			else
				cache_mats.Add(mid,1);
		}
		
		bool has_materail = true;
		
		foreach(KeyValuePair<ushort,int> pair in cache_mats)
		{
			
			int count = ItemManager.GetItemTotaly(pair.Key,true);
			
			// Any single shortfall blocks forging, and the hint then shows the formula without the
			// confirm prompt.
			if(count < pair.Value)
				has_materail = false;
		}
		
		if(has_materail)
			UI_Common.Inst.ShowConfirmWindow(matstr + "\n\n[FFF396]※" + DataTableManager.GetTableString(147) + "[-]" + "\n\n" + DataTableManager.GetTableString(153).Replace("%a",rItem.GetName()),ConfirmForge);
		else
			UI_Common.Inst.ShowCommonHint(matstr + "\n\n[FFF396]※" + DataTableManager.GetTableString(147));
	}
	
	void ConfirmForge()
	{
		ItemUnit iu = ItemManager.CreateItem(rItem.ID,1);
		ItemManager.AddItem(iu);
		
		UI_Common.Inst.ShowGetItemHint(iu);
		
		//扣材料
		foreach(KeyValuePair<ushort,int> pair in cache_mats)
		{
			ItemManager.UseItemTotaly(pair.Key,pair.Value,true);
			
			print("--use item ID:" + pair.Key + "  amount:" + pair.Value);
			SideHintManager.Inst.AddPost(DataTableManager.GetTableString(155) + " " + DataTableManager.GetItemData(pair.Key).GetName() + " x" + pair.Value); 
		}
		
		// Rebuilds the rows so the material counts show what was spent.
		Show();
		SoundManager.Inst.PlaySound("forge");
		GameMain.Inst.Save();
	}
}
