/*
 * The serializable save record, written as JSON by SaveLoadData; array fields start empty, so a
 * fresh save has no null arrays.
 */
using System;

[Serializable]
public class PlayerSaveData
{
	public string PlayerName = string.Empty;
	public int LanguageSet;
	public int UID;
	public int UidCounter = 1;
	public ulong ItemUidCounter;
	
	public int Lv = 1;
	public int HighDmg;
	public int Crystal;
	
	public long ticks;
	public int Daily_crystal;
	public bool Daily_bonus;
	public int GoStoreAskCount;
	public bool SoundOn = true;
	
	/// <summary>
	/// 0 means nothing equipped; any other value is an item Uid key into Pack.
	/// </summary>
	public ulong Equip_hand;
	public ulong Equip_hat;
	public ulong Equip_acc;
	
	public int statu_str;
	public int statu_cri;
	public int statu_cridmg;
	
	public long marketTicks;
	public MarketSave[] marketSaves = new MarketSave[0];
	
	public AccountUnit[] accountUnit = new AccountUnit[0];
	public ItemAbility[] iab = new ItemAbility[0];
	public IllaSaves[] illaSave = new IllaSaves[0];
	public ItemRecord[] itemRecord = new ItemRecord[0];
	public HabbitSaves[] habbitSaves = new HabbitSaves[0];
	
	/// <summary>
	/// Pre-increments, so the first uid is 1 and 0 stays free to mean no item.
	/// </summary>
	public ulong GetNewUid()
	{
		ItemUidCounter++;
		return ItemUidCounter;
	}
}
