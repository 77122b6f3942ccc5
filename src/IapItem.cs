/*
 * Shows one store row. It displays a placeholder until IapManager reports the store active, then
 * fills the name and localized price from the effect data with this ID.
 */
using UnityEngine;

public class IapItem : MonoBehaviour {

	
	public ushort ID;
	
	public EffectData iapData;
	
	public UILabel _price,_name;
	
	public string key{
		
		get{
			// ID 3 gives "oac_iap_item_3", the key used for both price and purchase.
			return "oac_iap_item_" + ID;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	
	public void Show()
	{
		_name.text = "Store not available";
		
		
		IapManager.Inst.CheckActive(OnCheckIapBack);
	}
	
	void OnCheckIapBack()
	{
		iapData = DataTableManager.GetEffectData(ID);
		
		_name.text = DataTableManager.GetTableString(iapData.Dis);
		_price.text = IapManager.Inst.GetlocalizedPrice(key) ;
		
	}

	
	void OnClick()
	{
		print(key);
		IapManager.Inst.BuyItem(key);
	}
}
