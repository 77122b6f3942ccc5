/*
 * Rewards the player only when Daily_crystal reaches 8 and Daily_bonus is unset; the flag is set
 * before granting, so later calls return early.
 */
using UnityEngine;

public class SpecialBonus : MonoBehaviour
{
	//每日記帳獎勵領滿後的特別獎勵 一天一次
	public void Check()
	{
		if(GameMain.saveData.Daily_crystal < 8 || GameMain.saveData.Daily_bonus)
			return;
		
		GameMain.saveData.Daily_bonus = true;
		
		ItemUnit iu = ItemManager.CreateItem(2602, 10);
		ItemManager.AddItem(iu);
		UI_Common.Inst.ShowGetItemHint(iu, DataTableManager.GetTableString(121));
		
		GameMain.Inst.Save();
	}
}
