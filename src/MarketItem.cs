/*
 * Drives one market slot for its MarketSave. Effect data gives the reward item (ParmA) and
 * quantity (ParmB). ParmD picks the payment mode: 0 for crystals, 1 for watching reward ads. ParmE
 * is the crystal price or the number of ads needed. A purchase grants the item, marks the slot
 * bought, saves, and calls Init again to redraw.
 */
using UnityEngine;

public class MarketItem : MonoBehaviour
{
    public GameObject _video;
    public GameObject _crystal;
    public UISprite _pic;
    public UILabel _name;
    public UILabel _statu;

    public EffectData effData;
    public MarketSave ms;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(MarketSave mSave)
    {
        ms = mSave;
        effData = DataTableManager.GetEffectData(mSave.ID);

        _video.SetActive(effData.ParmD == 1);
        _crystal.SetActive(effData.ParmD == 0);
        // The video label shows the ads still needed, ParmE minus the views counted in V1.
        TransformUtil.SetNGUILabel(_video.transform.Find("Text"), "x" + (effData.ParmE - ms.V1));
        TransformUtil.SetNGUILabel(_crystal.transform.Find("Text"), "x" + effData.ParmE);


        ItemData iData = DataTableManager.GetItemData(effData.ParmA);
        _pic.spriteName = iData.Art2D;
        _pic.transform.localEulerAngles = Vector3.forward * iData.PicAngle;
        _name.text = iData.GetName() + "x" + effData.ParmB;

        // The status label appears only once the slot is bought.
        MonoBehaviourUtil.SetActive(_statu, mSave.Buyed);

        _statu.text = DataTableManager.GetTableString(139);

    }


    /// <summary>
    /// Bought slots ignore clicks. Otherwise a confirm window opens for the current mode; the video
    /// path also asks ADManager to check its reward ad before the player confirms.
    /// </summary>
    public void CheckBuy()
    {
        if (!ms.Buyed)
        {
            if (effData.ParmD == 0)
            {
                UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(141).Replace("%a", DataTableManager.GetItemData(effData.ParmA).GetName()),
                    ConfirmBuy);

            }
            else
            {
                int time = (int)(effData.ParmE - ms.V1);
                UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(142).Replace("%v", time+""), ConfirmBuyByvideo);
                ADManager.Inst.CheckRewardIsReady();
            }
        }
    }

    void ConfirmBuyByvideo()
    {
        ADManager.Inst.CheckRewardIsReady();
        if (ADManager.Inst.IsAdReady)
        {
            ADManager.Inst.ShowRewardAD(AfterWatchAD);
        }
        else
        {
            SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(136));
        }
    }

    /// <summary>
    /// Each completed ad adds one view; the item is granted and the game saved only when the count
    /// reaches ParmE. Example with ParmE 3: the third view grants it. Init then refreshes the
    /// remaining-count label either way.
    /// </summary>
    void AfterWatchAD()
    {
        ms.V1++;
        if (ms.V1 >= effData.ParmE)
        {
            ItemUnit IU = ItemManager.CreateItem(effData.ParmA, effData.ParmB);
            ItemManager.AddItem(IU);
            UI_Common.Inst.ShowGetItemHint(IU);

            ms.Buyed = true;

            GameMain.Inst.Save();
        }
        Init(ms);

    }

   
    void ConfirmBuy()
    {
   

        int price = (int)effData.ParmE;
        // With too few crystals only a hint is posted; otherwise the item is granted before ParmE
        // crystals are deducted and the game is saved.
        if (GameMain.saveData.Crystal < price)
        {
            SideHintManager.Inst.AddPost("[FFFF00]" + DataTableManager.GetTableString(137));
        }
        else
        {
            ItemUnit IU = ItemManager.CreateItem(effData.ParmA, effData.ParmB);
            ItemManager.AddItem(IU);
            UI_Common.Inst.ShowGetItemHint(IU);

            ms.Buyed = true;

            GameMain.saveData.Crystal -= (int)effData.ParmE;
            GameMain.Inst.Save();
            UISingleton<UI_Store>.Inst.UpdateCrystal();
            Init(ms);
        }

    }


}
