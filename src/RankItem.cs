/*
 * Fills one leaderboard row from a RankData, which splits a row string into uid, name, level and
 * high damage.
 */
using UnityEngine;

public class RankItem : MonoBehaviour
{
	public UILabel _no;
	public UILabel _name;
	public UILabel _level;
	public UILabel _dmg;
	
	public void Init(RankData data)
	{
		_name.text = data.Name;
		_level.text = DataTableManager.GetTableString(158, data.Level + string.Empty);
		// N0 adds group separators, for example 1234567 becomes 1,234,567 in an English culture.
		_dmg.text = data.HighDmg.ToString("N0");
		MonoBehaviourUtil.SetActive(this, true);
	}
	
	public void SetNo(int no)
	{
		_no.text = no + string.Empty;
	}
}

//排行榜一列 欄位以|分隔 順序同ServerPlayerData.TransToStr
public class RankData
{
	public int Uid;
	public string Name;
	public int Level;
	public int HighDmg;
	
	public RankData(string row)
	{
		string[] s = row.Split('|');
		// A non-numeric field, or fewer than four fields, throws.
		Uid = int.Parse(s[0]);
		Name = s[1];
		Level = int.Parse(s[2]);
		HighDmg = int.Parse(s[3]);
	}
}
