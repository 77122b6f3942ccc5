/*
 * ItemUnit wraps a serializable ItemAbility, which holds the per-item state: Uid, count, level,
 * enhancement and the equipped and locked flags. Its properties read that state or look up static
 * data through DataTableManager on every access. They also derive display text, stacking checks
 * and stats scaled by enhancement. ItemAbilityGerarator creates the ability with a new Uid taken
 * from the save data.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ItemUnit
{

    public ItemAbility Ability;

    public ItemUnit()
    {
    }

    public ItemUnit(ItemAbility iab)
    {
        Ability = iab;
    }


    /// <summary>
    /// Reads through to Ability.ID; assigning to this property leaves Ability unchanged.
    /// </summary>
    public ushort ID
    {
        get
        {
            return Ability.ID;
        }
        set
        {


        }
    }
    public ulong Uid
    {
        get
        {
            return Ability.Uid;
        }
        set
        {

        }
    }

    /// <summary>
    /// Looks the item table up on each access rather than caching it.
    /// </summary>
    public ItemData IData
    {
        get
        {
            return DataTableManager.GetItemData(ID);

        }
        set
        {

        }
    }

    public byte Kind
    {
        get
        {
            return IData.Kind;
        }

    }


    public int QulaLv
    {
        get
        {
            return Ability.Lv;
        }
    }


    /// <summary>
    /// Builds the enhancement prefix, then the quality colour tag, then the localized name.
    /// </summary>
    public string Name
    {
        get
        {
            return EnhanceStr() + ColorUtil.ParseToHexStr(QuaColor) + IData.GetName();
        }
    }

    public string NameNoEn
    {
        get
        {
            return ColorUtil.ParseToHexStr(QuaColor) + IData.GetName();
        }
    }

    public string Discript
    {
        get
        {
            return IData.GetDiscript();

        }
    }

    public string Art
    {
        get
        {
            return IData.Art2D;

        }
    }
    public string Art3D
    {
        get
        {
            return IData.Art3D;

        }
    }

    public Color QuaColor
    {
        get
        {
            return GameMain.GetColorDifine(Ability.Lv);
        }
    }

    public int Amount
    {
        get
        {
            return Ability.AM;
        }
    }

    public byte EnhanceValue
    {
        get
        {
            return Ability.Ev;
        }
    }

    public bool Isequiped
    {
        get
        {
            return Ability.IsE;
        }
        set
        {
            Ability.IsE = value;
        }
    }

    public bool IsLocked
    {
        get
        {
            return Ability.IsL;
        }
        set
        {
            Ability.IsL = value;
        }
    }

    /// <summary>
    /// True when the IDs match and this stack is still below the table's Stack limit.
    /// </summary>
    public bool CombineAble(ItemUnit compare)
    {

        if (compare.ID == this.ID && Ability.AM < DataTableManager.GetItemData(ID).Stack)
            return true;
        else return false;

    }

    /// <summary>
    /// Returns the overflow. Example with Stack 99 and AM 95: adding 3 leaves 98 and returns 0,
    /// while adding 10 fills to 99 and returns 6.
    /// </summary>
    public int Combine(int value)
    {

        int Available = IData.Stack - Ability.AM;
        if (value <= Available)
        {
            Ability.AM += value;
            return 0;
        }
        else
        {
            Ability.AM = IData.Stack;
            return value - Available;
        }
    }



    public string EnhanceStr()
    {
        return EnhanceValue > 0 ? ("+" + EnhanceValue + " ") : string.Empty;
    }





    /// <summary>
    /// Subtracts 500, then checks thresholds from the highest down; for example, v = 1460 gives l =
    /// 960, which is "SS".
    /// </summary>
    static public string LevelQuality(int v)
    {
        int l = v - 500;
        if (l >= 995)
        {
            return "SSS";
        }
        else if (l >= 950)
        {
            return "SS";
        }
        else if (l >= 900)
        {
            return "S";
        }
        else if (l >= 800)
        {
            return "A";
        }
        else if (l >= 700)
        {
            return "B";
        }
        else if (l >= 300)
        {
            return "C";
        }
        else if (l >= 200)
        {
            return "D";
        }
        else return "E";


    }

    /// <summary>
    /// Each enhancement level adds 20 percent, then level multiplies and the result truncates.
    /// Example: Dmg 10, Ev 5, Lv 3 gives 10 × 2.0 × 3 = 60.
    /// </summary>
    public int GetDmg()
    {
        return (int)(IData.Dmg * (1 + EnhanceValue * 0.2f) * Ability.Lv);
    }


    public int GetStr()
    {
        return (int)(IData.Str * (1 + EnhanceValue * 0.2f));
    }

    public int GetCri()
    {
        return (int)(IData.Cri * (1 + EnhanceValue * 0.2f));
    }

    public int GetCriRate()
    {
        return (int)(IData.CriRate * (1 + EnhanceValue * 0.2f));
    }

}


[Serializable]
public class ItemAbility
{
    public UInt16 ID;

    public ulong Uid;

    public byte Ev;

    public bool IsE;

    public bool IsL;

    public int AM;

    /// <summary>
    /// Level starts at 1, which GetDmg multiplies by and which picks the quality colour.
    /// </summary>
    public int Lv = 1;


    public UInt16 H1;
    public UInt16 H2;
    public UInt16 H3;
    public UInt16 H4;

    /// <summary>
    /// Only Uid and ID are set here; AM stays 0 until the caller assigns it, as CreateItem does.
    /// </summary>
    static public ItemAbility ItemAbilityGerarator(ItemData ida)
    {
        ItemAbility ia = new ItemAbility();
        ia.Uid = GameMain.saveData.GetNewUid();
        ia.ID = ida.ID;
        return ia;
    }
}
