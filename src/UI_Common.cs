/*
 * Shared popups on one UI object: a fading mask, a hint, a confirm window, a number-pad popup, an
 * item hint, a loading indicator, a text input window and a logo, each a named child found with
 * transform.Find. Inst is set in Awake, so other code can reach this object through it once it has
 * woken. Each popup keeps at most one pending callback: a new Show replaces it, and the matching
 * close or button handler runs it and then clears it.
 */
using UnityEngine;



public class UI_Common : MonoBehaviour
{
    public static UI_Common Inst;

    public delegate void SimpleDel();
    public delegate void InputDel(string text);

    SimpleDel onFadingMaskMid;
    SimpleDel onFadingMaskFinish;
    SimpleDel onCloseCommonHint;
    SimpleDel onCloseGetItemHint;
    SimpleDel onConfirmYes;
    SimpleDel onConfirmNo;
    InputDel onInputFinished;


    public TweenScale GlobalTweenScale;

    void Awake()
    {
        Inst = this;
    }


    void Update()
    {

    }

    /// <summary>
    /// Fades the mask in over dur. After delay, FadingOutMask starts the fade-out and runs mid at
    /// that point, whatever alpha the fade-in has reached; finish runs when the fade-out ends.
    /// </summary>
    public void ShowFadingMask(float dur,float delay,SimpleDel mid, SimpleDel finish)
    {
        TransformUtil.SetActive(transform.Find("FadingMask"), true);
        var ta = transform.Find("FadingMask").GetChild(0).GetComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.duration = dur;
        ta.ResetToBeginning();
        ta.PlayForward();
        onFadingMaskMid = mid;
        onFadingMaskFinish = finish;
        CorutineInstance.Inst.TimeWaitEvent(FadingOutMask, delay);
    }

    void FadingOutMask()
    {
        var ta = transform.Find("FadingMask").GetChild(0).GetComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        // Added as a one-shot handler so repeated fades don't stack FadingMaskFinish calls; the
        // fade-out reuses the duration set by ShowFadingMask.
        EventDelegate.Add(ta.onFinished, FadingMaskFinish,true);
        ta.ResetToBeginning();
        ta.PlayForward();
        if(onFadingMaskMid!= null)
        onFadingMaskMid();
        onFadingMaskMid = null;
    }

    void FadingMaskFinish()
    {
        TransformUtil.SetActive(transform.Find("FadingMask"), false);
        if (onFadingMaskFinish != null)
        {
            onFadingMaskFinish();
            onFadingMaskFinish = null;
        }
    }

    public void ShowCommonHint(string content, SimpleDel del = null)
    {
        onCloseCommonHint = del;
        var comhint = transform.Find("CommonHint");
        TransformUtil.SetActive(comhint, true);
        TransformUtil.PlayerTweener(comhint.Find("Hint"));
        comhint.Find("Hint/Text").GetComponent<UILabel>().text = content;
    }

    /// <summary>
    /// Looks up the message text by its table id.
    /// </summary>
    public void ShowCommonHint(ushort contentID, SimpleDel del = null)
    {
        ShowCommonHint(DataTableManager.GetTableString(contentID), del);
    }

    public void CloseCommonHint()
    {
        SoundManager.Inst.PlaySound("s_003");
        TransformUtil.SetActive(transform.Find("CommonHint"), false);
        if (onCloseCommonHint != null)
        {
            onCloseCommonHint();
            onCloseCommonHint = null;
        }
    }

    public void ShowConfirmWindow(string content,SimpleDel yes, SimpleDel no = null)
    {
        var cfm = transform.Find("ConfirmWindow");
        TransformUtil.SetActive(cfm, true);
        TransformUtil.PlayerTweener(cfm.Find("Hint"));
        cfm.Find("Hint/Text").GetComponent<UILabel>().text = content;
        // The button captions are reloaded from the table on every show.
        cfm.Find("Hint/Yes/Text").GetComponent<UILabel>().text = DataTableManager.GetTableString(109);
        cfm.Find("Hint/No/Text").GetComponent<UILabel>().text = DataTableManager.GetTableString(110);
        // Both callbacks are replaced on each show, so handlers from an earlier window don't carry
        // over.
        onConfirmYes = yes;
        onConfirmNo = no;
    }

    

    public void ClickYes()
    {
        TransformUtil.SetActive(transform.Find("ConfirmWindow"), false);
        if (onConfirmYes != null)
        {
            onConfirmYes();
            onConfirmYes = null;
        }
    }

    public void ClickNo()
    {
        TransformUtil.SetActive(transform.Find("ConfirmWindow"), false);
        if (onConfirmNo != null)
        {
            onConfirmNo();
            onConfirmNo = null;
        }
    }

    public void ShowNumPad(string text)
    {
        var pad = transform.Find("NumPad");
        // Puts the pressed key's text on the pad popup and plays its tweens; UI_Account calls this
        // for digits and the decimal point.
        pad.Find("Hint/Text").GetComponent<UILabel>().text = text;
        TransformUtil.SetActive(pad, true);
        TransformUtil.PlayerAllTweener(pad.GetChild(0));
    }

    public void DisableSelf(GameObject bt)
    {
        bt.SetActive(false);
    }

    /// <summary>
    /// Called with only an item, or with an item and text, C# picks this overload over the callback
    /// one, and this overload leaves onCloseGetItemHint untouched.
    /// </summary>
    public void ShowGetItemHint(ItemUnit iu, string content = "")
    {
        var comPick = transform.Find("GetItemHint");
        TransformUtil.SetActive(comPick, true);
        TransformUtil.PlayerTweener(comPick.Find("Hint"));
        comPick.Find("Hint/Pic").GetComponent<UISprite>().spriteName = iu.Art;
        comPick.Find("Hint/Text").GetComponent<UILabel>().text = DataTableManager.GetTableString(119) + " " + iu.Name + " x" + iu.Amount;
        comPick.Find("Hint/Content").GetComponent<UILabel>().text = content;
        ParticleManager.Inst.LoadParticle2D(1019, comPick.Find("Hint/Pic").position);
    }

    public void ShowGetItemHint(ItemUnit iu, string content, SimpleDel del = null)
    {
        var comPick = transform.Find("GetItemHint");
        TransformUtil.SetActive(comPick, true);
        TransformUtil.PlayerTweener(comPick.Find("Hint"));
        comPick.Find("Hint/Pic").GetComponent<UISprite>().spriteName = iu.Art;
        comPick.Find("Hint/Text").GetComponent<UILabel>().text = DataTableManager.GetTableString(119) + " " + iu.Name + " x" + iu.Amount;
        comPick.Find("Hint/Content").GetComponent<UILabel>().text = content;
        ParticleManager.Inst.LoadParticle2D(1019, comPick.Find("Hint/Pic").position);

        // The callback runs once, from CloseGetItemHint.
        onCloseGetItemHint = del;
    }

    public void CloseGetItemHint(GameObject bt)
    {
        bt.SetActive(false);
        if (onCloseGetItemHint != null)
        {
            onCloseGetItemHint();
            onCloseGetItemHint = null;
        }
    }

    public void ShowLoadingFlower(bool value)
    {
        TransformUtil.SetActive(transform.Find("LoadingFlower"), value);
        print("LoadingFlower:" + value);
    }

    public void ShowInputWindow(string content,string defaultstr, InputDel del)
    {
        var win = transform.Find("InputWindow");
        TransformUtil.SetActive(win, true);

        TransformUtil.SetNGUILabel(win.Find("Hint/Text"), content);

        TransformUtil.SetNGUILabel(win.Find("Hint/Input/Label"), defaultstr);
        win.Find("Hint/Input").GetComponent<UIInput>().value = defaultstr;


        onInputFinished = del;
    }

    public void OnInputWindowYes()
    {
        TransformUtil.SetActive(transform.Find("InputWindow"), false);
        // Calls onInputFinished with the typed value, so ShowInputWindow must have set it first;
        // the no button only hides the window and leaves the callback in place.
        onInputFinished(transform.Find("InputWindow/Hint/Input").GetComponent<UIInput>().value);
        onInputFinished = null;
    }

    public void OnInputWindowNo()
    {
        TransformUtil.SetActive(transform.Find("InputWindow"), false);
    }


    public void FinishAndDestroy(GameObject bt)
    {
        Destroy(bt.gameObject);
    }

    public void ShowLogo()
    {
        TransformUtil.SetActive(transform.Find("Logo"), true);
    }

}
