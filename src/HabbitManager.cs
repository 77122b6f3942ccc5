/*
 * Lists the saved description phrases of one group and adds the current description as a new one.
 * Show(t) switches the group and redraws; Wake must run first so that row 0 can be cloned.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HabbitManager : MonoBehaviour
{
	public UIGrid _grid;
	
	List<HabbitItem> _items = new List<HabbitItem>();
	
	int type = 1;
	
	public void Wake()
	{
		_items.Add(_grid.transform.GetChild(0).GetComponent<HabbitItem>());
	}
	
	public void Show(int t)
	{
		type = t;
		Show();
	}
	
	public void Show()
	{
		List<HabbitSaves> list = GameMain.Inst._habbitSaves.Where(i => i.Group == type).ToList();
		
		CommonFunction.CommonInitSize(list.Count, _items, _grid);
		for(int i = 0; i < _items.Count; i++)
		{
			if(i < list.Count)
				_items[i].Init(list[i]);
			else
				MonoBehaviourUtil.SetActive(_items[i], false);
		}
		_grid.Reposition();
	}
	
	//把目前的說明存成習慣
	public void ClickAdd()
	{
		string title = UISingleton<UI_Account>.Inst._disInput.value;
		
		// A title is stored only once per group, but the same title may exist in another group.
		if(!GameMain.Inst._habbitSaves.Exists(i => i.Group == type && i.Title == title))
		{
			HabbitSaves hs = new HabbitSaves();
			hs.Group = type;
			hs.Title = title;
			GameMain.Inst._habbitSaves.Add(hs);
			GameMain.Inst.Save();
		}
		Show();
	}
}
