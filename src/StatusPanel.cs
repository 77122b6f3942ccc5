/*
 * Wake hides the panel; Show opens it and writes four labels, each a table caption, a space and a
 * save value with group separators.
 */
using UnityEngine;

public class StatusPanel : MonoBehaviour
{
	public UILabel _str;
	public UILabel _cri;
	public UILabel _criRate;
	public UILabel _highDmg;
	
	public void Wake()
	{
		MonoBehaviourUtil.SetActive(this, false);
	}
	
	public void Show()
	{
		MonoBehaviourUtil.SetActive(this, true);
		PlayerSaveData s = GameMain.saveData;
		_str.text = DataTableManager.GetTableString(144) + " " + s.statu_str.ToString("N0");
		_cri.text = DataTableManager.GetTableString(145) + " " + s.statu_cri.ToString("N0");
		_criRate.text = DataTableManager.GetTableString(146) + " " + s.statu_cridmg.ToString("N0");
		_highDmg.text = DataTableManager.GetTableString(152) + " " + s.HighDmg.ToString("N0");
	}
}
