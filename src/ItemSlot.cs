/*
 * Displays one inventory slot: Init copies the unit's art, rotation, amount, enhancement text,
 * lock and equipped markers and quality colour, then shows the slot.
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour {

    public int index;


    public ulong uid;

    public UISprite _pic;

    public UISprite _pic_mask;

    public UILabel _Amount;

    public UILabel _En;

    public GameObject _lock;
    public GameObject _equ;

    public ItemUnit iUnit;

    public UISprite _colorSp;


    void Start () {
    
	}
	


	// Update is called once per frame
	void Update () {
	
	}

    public void Init(ItemUnit iu) {
        iUnit = iu;
        uid = iu.Uid;

        _pic.spriteName = iu.Art;
        _pic_mask.spriteName = iu.Art;
        _pic.transform.localEulerAngles = Vector3.forward * iu.IData.PicAngle;
        _Amount.text = "x" + iu.Amount;
        _En.text = iu.EnhanceStr();
        _lock.SetActive(iu.IsLocked);

        MonoBehaviourUtil.SetActive(this, true);


        _equ.SetActive(iu.Isequiped);
        _colorSp.color = iu.QuaColor;
    }

    /// <summary>
    /// Clears uid, sprite and amount text before hiding the slot; iUnit and the other widgets keep
    /// their last values.
    /// </summary>
    public void SetEmpty()
    {
        uid = 0;
        _pic.spriteName = string.Empty;
        _Amount.text = string.Empty;
        MonoBehaviourUtil.SetActive(this, false);

    }

   
}
