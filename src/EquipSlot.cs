/*
 * Shows the equipped item in one slot, or blanks the slot when the ID is 0.
 */
using UnityEngine;

public class EquipSlot : MonoBehaviour {

	public UILabel _name,_part,_en;
	public UISprite _pic,_picMask;
	
	public ushort titleID;
	
	// Use this for initialization
	void Start () 
	{
		_part.text = DataTableManager.GetTableString(titleID);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void Init(ulong id)
	{
		// The title is set here as well as in Start, so it is right even if Init runs first.
		_part.text = DataTableManager.GetTableString(titleID);
		
		if(id == 0)
		{
			_name.text = string.Empty;
			_pic.spriteName = string.Empty;
			_picMask.spriteName = string.Empty;
			_en.text = string.Empty;
		}
		else
		{
			// A nonzero ID must be a key in Pack.
			ItemUnit iu = GameMain.Inst.Pack[id];
            _name.text = iu.Name;
            _pic.spriteName = iu.Art;
            _picMask.spriteName = iu.Art;
            _en.text = iu.EnhanceStr();

            _pic.transform.localEulerAngles = Vector3.forward * iu.IData.PicAngle;
		}
	}
}
