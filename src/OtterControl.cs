/*
 * Dresses the otter's three equipment sprites from the save: a slot uid of 0 hides its sprite, and
 * any other uid shows that Pack item's Art3D.
 */
using UnityEngine;

public class OtterControl : MonoBehaviour
{
	public UISprite _hand;
	public UISprite _hat;
	public UISprite _acc;
	
	public void LoadAllEquip()
	{
		Wear(_hand, GameMain.saveData.Equip_hand);
		Wear(_hat, GameMain.saveData.Equip_hat);
		Wear(_acc, GameMain.saveData.Equip_acc);
	}
	
	void Wear(UISprite sp, ulong uid)
	{
		sp.spriteName = uid != 0 ? GameMain.Inst.Pack[uid].Art3D : string.Empty;
		MonoBehaviourUtil.SetActive(sp, uid != 0);
	}
}
