/*
 * Static helpers for the inventory held in GameMain.Inst.Pack, a dictionary keyed by item Uid.
 * CreateItem builds a unit from the item table with a fresh Uid. AddItem routes crystal IDs to the
 * save data's Crystal count, merges other items into a partly filled stack or stores them as a new
 * entry. The Use, Delete and Find helpers read or change the same dictionary, removing an entry
 * when its count reaches zero. ItemRecord is a separate serializable pair of ID, part and count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;



public class ItemManager
{

    public ItemManager()
    {


    }

    public static ItemUnit CreateItem(UInt16 ID, Int32 Amount)
    {

        ItemData iData = DataTableManager.GetItemData(ID);

        ItemAbility iAb = ItemAbility.ItemAbilityGerarator(iData);
        ItemUnit IU = new ItemUnit(iAb);
        // Clamps the amount to the table's Stack limit, so with a Stack of 99 a request for 650
        // yields a unit holding 99.
        IU.Ability.AM = Amount <= iData.Stack ? Amount : iData.Stack;

        return IU;

    }


    /// <summary>
    /// Returns true only when the unit ends up in the pack; false covers both a rejected ID 0 and
    /// the special IDs that never enter it.
    /// </summary>
    public static bool AddItem(ItemUnit IU)
    {

        if (IU.ID == 0)
        {
            Debug.LogWarning("ID為0的道具");
            return false;
        }

        // Crystal IDs only add to GameMain.saveData.Crystal and refresh the main status display;
        // no pack entry is made.
        if (IU.ID == 2602 || IU.ID == 2606) //水晶
        {
            GameMain.saveData.Crystal += IU.Amount;
            UI_Main.Inst.UpdateStatus();

            return false;
        }
        else if(IU.ID == 2603 || IU.ID == 2604 || IU.ID == 2605)
        {
            UI_Main.Inst.UpdateStatus();
            return false;
        }


        // Only the first stack that CombineAble accepts is filled. Example with Stack 99: an
        // existing stack of 90 plus 20 incoming becomes 99, Combine returns 11, and the incoming
        // unit is stored with 11 as its own entry.
        foreach (ItemUnit item in GameMain.Inst.Pack.Values)
        {

    
            if (item.CombineAble(IU))
            {
                int i = item.Combine(IU.Amount);
                if (i != 0)
                {
                    IU.Ability.AM = i;
                    GameMain.Inst.Pack.Add(IU.Uid, IU);                  
                }
                return true;
            }

        }




        GameMain.Inst.Pack.Add(IU.Uid, IU);

        return true;

    }

    public static bool DeleteItem(ulong uid)
    {
        if (GameMain.Inst.Pack.ContainsKey(uid))
        {
            GameMain.Inst.Pack.Remove(uid);
            return true;
        }
        Debug.LogWarning("[ERROR]錯誤 UID不存在:"+uid);
        return false;
    }

    public static bool CheckHasItem(ushort id)
    {
        foreach (ItemUnit IU in GameMain.Inst.Pack.Values)
        {
            if (IU.ID == id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// With check set, locked or equipped units are skipped, so the total counts only units free to
    /// consume.
    /// </summary>
    public static int GetItemTotaly(ushort id, bool check = false)
    {
        int total = 0;
        foreach (ItemUnit IU in GameMain.Inst.Pack.Values)
        {
            if (IU.ID == id)
            {
                if (check)
                {
                    if (IU.Isequiped || IU.IsLocked)
                    {
                        Debug.LogWarning("裝備或上鎖 略");
                        continue;
                    }                    
                }
                total += IU.Amount;
            }

        }

        return total;

    }

    /// <summary>
    /// Does nothing if the usable total is below Amount. Uids are collected before any change, so
    /// the pack is not altered while it is being enumerated.
    /// </summary>
    public static void UseItemTotaly(UInt16 ID,Int32 Amount,bool check = false)
    {
        if (GetItemTotaly(ID, check) < Amount)
        {
            Debug.LogWarning("道具數量不足, ID "+ ID + "   數量 " + Amount);
            return;
        }

        List<ulong> UidTemp = new List<ulong>();

        foreach (ItemUnit IU in GameMain.Inst.Pack.Values)
        {
            if (IU.ID == ID)
            {
                if (check)
                {
                   if ( !IU.IsLocked && !IU.Isequiped)
                        UidTemp.Add(IU.Uid);
                }else{
                    UidTemp.Add(IU.Uid);
                }
                   
            }
        }
        int leftNum = Amount;
        // Whole stacks are used up and removed while the remainder covers them; the next stack is
        // then reduced by what is left. Example: Amount 15 with stacks of 10 and 8 removes the
        // first and leaves the second at 3.
        for (int i = 0; i < UidTemp.Count; i++)
        {
            if (leftNum >= GameMain.Inst.Pack[UidTemp[i]].Ability.AM)
            {
                leftNum -= GameMain.Inst.Pack[UidTemp[i]].Ability.AM;
                ItemManager.UseItem(UidTemp[i], GameMain.Inst.Pack[UidTemp[i]].Ability.AM);
            }
            else{
                GameMain.Inst.Pack[UidTemp[i]].Ability.AM -= (UInt16)leftNum;
                break;
            }

        }


    }

    /// <summary>
    /// Takes one from the stack and returns the count left, 0 once the entry is removed, or -1 when
    /// the uid is not in the pack.
    /// </summary>
    public static int UseItem(ulong uid)
    {
        if (GameMain.Inst.Pack.ContainsKey(uid))
        {
            GameMain.Inst.Pack[uid].Ability.AM -= 1;
            if (GameMain.Inst.Pack[uid].Ability.AM == 0)
            {
                GameMain.Inst.Pack.Remove(uid);
                return 0;
            }
            return GameMain.Inst.Pack[uid].Ability.AM;
        }
        Debug.LogError("找不到道具 UID:" + uid);
        return -1;
    }


    /// <summary>
    /// The entry is removed only when the count lands on exactly zero.
    /// </summary>
    public static void UseItem(ulong uid,int Amount)
    {
        if (GameMain.Inst.Pack.ContainsKey(uid))
        {
            GameMain.Inst.Pack[uid].Ability.AM -= Amount;
            if (GameMain.Inst.Pack[uid].Ability.AM == 0)
            {
                GameMain.Inst.Pack.Remove(uid);
            }
            
        }
        else
            Debug.LogError("找不到道具 UID:" + uid);
    }

    /// <summary>
    /// Returns the Uid of the first match with a positive amount, or 0 when none is found.
    /// </summary>
    static public ulong FindItemByID(ushort ID, bool check = false)
    {

        foreach (ItemUnit iUnit in
                                    GameMain.Inst.Pack.Values)
        {
            if (iUnit.ID == ID && iUnit.Amount > 0)
            {
                if (check)
                {
                    if (iUnit.IsLocked || iUnit.Isequiped)
                    {
                        continue;
                    }
                }
                return iUnit.Uid;

            }
        }

        return 0;



    }



}



/// <summary>
/// Serializable record whose Part and Count properties read and write the P and C fields.
/// </summary>
[System.Serializable]
public class ItemRecord
{

    public UInt16 ID;

    public Int32 P;

    public Int32 C;

    public int Part
    {
        get
        {
            return P;
        }
        set
        {
            P = value;
        }
    }
    public int Count
    {
        get
        {
            return C;
        }
        set
        {
            C = value;
        }
    }
}
