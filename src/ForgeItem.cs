/*
 * Draws one forge recipe row. Init takes an EffectData whose ParmA is the result item and whose
 * ParmB to ParmD are up to three material IDs, and it draws their icons and held counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForgeItem : MonoBehaviour {

	public UISprite _pic,_pic_mask;
	public GameObject[] _mat;
	
	public UISprite[] _mat_pic;
	public UILabel[] _mat_am;
	
	public EffectData effectData;
	
	public List<ushort> matList = new List<ushort>();
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void Init(EffectData edata)
	{
		effectData = edata;
		
		ItemData iData = DataTableManager.GetItemData(edata.ParmA);
		
		_pic.spriteName = iData.Art2D;
		_pic_mask.spriteName = iData.Art2D;
		_pic.transform.localEulerAngles = Vector3.forward * iData.PicAngle;
		
		// Cleared on each Init, so matList holds only this recipe's nonzero materials in slot
		// order, repeats included, for ForgeManager to count.
		matList.Clear();
		
		putMat(0,edata.ParmB);
		putMat(1,edata.ParmC);
		putMat(2,(ushort)edata.ParmD);

		
		MonoBehaviourUtil.SetActive(this,true);
	}
	
	void putMat(int index,ushort mid)
	{
		// ID 0 marks an unused slot: it is hidden and not added to matList.
		if(mid == 0)
			_mat[index].SetActive(false);
		else
		{
			_mat[index].SetActive(true);
			
			ItemData iData = DataTableManager.GetItemData(mid);
			
			_mat_pic[index].spriteName = iData.Art2D;
			_mat_pic[index].transform.localEulerAngles = Vector3.forward * iData.PicAngle;
            
			
			int count = ItemManager.GetItemTotaly(mid,true);
			
			// Shows the total held in green, or 0 in red.
			if(count != 0)
				_mat_am[index].text = "[00FF00]" + count + "[-]";
			else
				_mat_am[index].text = "[FF0000]" + 0 + "[-]";
			
			matList.Add(mid);
		}
	}
}
