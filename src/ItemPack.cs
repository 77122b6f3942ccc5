/*
 * Shows every item of GameMain.Inst.Pack in a grid and handles taps on it. Show clones slots as
 * needed, empties the extra ones and sets the tap handler to EquipItem. EquipItem equips or
 * unequips by item kind, refreshes the equipment view and the otter, then saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ItemPack : MonoBehaviour
{
	public static ItemPack Inst;
	
	public UIGrid _grid;
	public UIScrollView _scrollView;
	
	public delegate void ClickItemDel(ItemUnit iu);
	public ClickItemDel onClickItem;
	
	List<ItemSlot> _slots = new List<ItemSlot>();
	
	public void Wake()
	{
		Inst = this;
		_slots.Add(_grid.transform.GetChild(0).GetComponent<ItemSlot>());
	}
	
	public void Show()
	{
		MonoBehaviourUtil.SetActive(this, true);
		// Any other onClickItem must be assigned after Show, because Show overwrites it.
		onClickItem = EquipItem;
		
		List<ItemUnit> items = GameMain.Inst.Pack.Values.ToList();
		CommonFunction.CommonInitSize(items.Count, _slots, _grid);
		for(int i = 0; i < _slots.Count; i++)
		{
			if(i < items.Count)
			{
				_slots[i].index = i;
				_slots[i].Init(items[i]);
			}
			else
				_slots[i].SetEmpty();
		}
		_grid.Reposition();
		_scrollView.ResetPosition();
	}
	
	public void ClickPanel()
	{
		Vector3 pos = GameMain.GetUICamClickPos();
		
		for(int i = 0; i < _slots.Count; i++)
		{
			// A uid of 0 marks an empty slot; the tap must fall within 0.1 on both axes.
			if(_slots[i].uid != 0 && MonoBehaviourUtil.CheckHV(_slots[i], pos.x, pos.y, 0.1f))
			{
				TransformUtil.PlayerTweenScale(_slots[i].transform);
				onClickItem(_slots[i].iUnit);
				break;
			}
		}
	}
	
	//裝備或卸下
	void EquipItem(ItemUnit iu)
	{
		PlayerSaveData s = GameMain.saveData;
		// Kinds other than 1, 2 and 3 return without refreshing or saving.
		if(iu.Kind == 1)
			s.Equip_hand = Equip(s.Equip_hand, iu);
		else if(iu.Kind == 2)
			s.Equip_hat = Equip(s.Equip_hat, iu);
		else if(iu.Kind == 3)
			s.Equip_acc = Equip(s.Equip_acc, iu);
		else
			return;
		
		UISingleton<UI_Equip>.Inst.Show();
		UI_Main.Inst.otter.LoadAllEquip();
		GameMain.Inst.Save();
	}
	
	/// <summary>
	/// Toggles the slot. With current 5 and item 5, item 5 is unequipped and 0 is returned. With
	/// current 5 and item 7, item 5 is unequipped, item 7 is equipped and 7 is returned.
	/// </summary>
	ulong Equip(ulong current, ItemUnit iu)
	{
		if(current != 0)
			GameMain.Inst.Pack[current].Isequiped = false;
		
		if(current == iu.Uid)
			return 0;
		
		iu.Isequiped = true;
		return iu.Uid;
	}
}
