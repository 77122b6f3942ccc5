/*
 * Lists the data tables. Each member's attribute pairs its row class with a short table name, and
 * None has no class.
 */
using UnityEngine;

public enum EnumDataTables
{
	[EnumClassValue(null,"")]
	None,
	[EnumClassValue(typeof(ItemData),"item")]
	ItemData,
	[EnumClassValue(typeof(StringTableData),"string")]
	StringData,

	[EnumClassValue(typeof(DialogueData),"dialogue")]
	DialogueData,

	[EnumClassValue(typeof(NpcData),"npc")]
	NpcData,

	[EnumClassValue(typeof(EffectData),"effects")]
	EffectData,

}
