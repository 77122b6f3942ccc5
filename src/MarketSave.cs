/*
 * Saved state of one market slot; V1 counts ad views toward ParmE, and Rate reads the effect's
 * ParmC.
 */
using UnityEngine;


[System.Serializable]
public class MarketSave
{
    public ushort ID;
    public bool Buyed;

    public int V1;

    public ushort Rate
    {
        get
        {
            return DataTableManager.GetEffectData(ID).ParmC;
        }
    }
}
