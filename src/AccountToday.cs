/*
 * Lists the account entries of one day in a scrolling grid and sends taps on it to the entry
 * editor or the calendar. Wake seeds the row list with the grid's first child and sets the day to
 * today. Init keeps entries whose YY, MM and DD match that day, clones rows until there are
 * enough, fills the first ones and hides the rest. Wake must run before Init, because cloning
 * copies row 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class AccountToday : MonoBehaviour
{
	public DateTime nowDate;
	
	public UIGrid _grid;
	public UIScrollView _scrollView;
	public UILabel _date;
	
	List<AccountTodayItem> _items = new List<AccountTodayItem>();
	
	public void Wake()
	{
		nowDate = DateTime.Today;
		_items.Add(_grid.transform.GetChild(0).GetComponent<AccountTodayItem>());
	}
	
	public void Init()
	{
		_date.text = nowDate.Year + "/" + nowDate.Month + "/" + nowDate.Day;
		
		List<AccountUnit> datas = GameMain.Inst._accountDatas.Values.Where(i => i.YY == nowDate.Year && i.MM == nowDate.Month && i.DD == nowDate.Day).ToList();
		
		CommonFunction.CommonInitSize(datas.Count, _items, _grid);
		for(int i = 0; i < _items.Count; i++)
		{
			if(i < datas.Count)
			{
				// Row index counts from 1, not 0.
				_items[i].index = i + 1;
				_items[i].Init(datas[i]);
			}
			else
				MonoBehaviourUtil.SetActive(_items[i], false);
		}
		_grid.Reposition();
		_scrollView.ResetPosition();
	}
	
	public void ClickPanel()
	{
		float y = GameMain.GetUICamClickPos().y;
		
		for(int i = 0; i < _items.Count; i++)
		{
			// Only the vertical distance is tested, so the first active row within 0.1 of the
			// tap's y wins.
			if(_items[i].IsActive && MonoBehaviourUtil.CheckVertical(_items[i], y, 0.1f))
			{
				TransformUtil.PlayerTweenScale(_items[i].transform);
				UISingleton<UI_Account>.Inst.Show(_items[i].cacheAu);
				break;
			}
		}
	}
	
	public void ClickAdd()
	{
		UISingleton<UI_Account>.Inst.Show(nowDate);
	}
	
	public void ClickDate()
	{
		UISingleton<UI_Calender>.Inst.onSelectDate = OnSelectDate;
		UISingleton<UI_Calender>.Inst.Show(nowDate.Year, nowDate.Month);
	}
	
	void OnSelectDate(DateTime d)
	{
		nowDate = d;
		Init();
		UI_Main.Inst.UpdateStatus();
	}
}
