/*
 * Edits one account entry: Show(AccountUnit) loads an existing entry so it can be changed or
 * deleted, and Show(DateTime) starts a blank entry for that day. The price is typed on an
 * on-screen pad and built up as text in numText. ClickPanel finds the key under the click and
 * passes the key's name to InputNum, while ClickType changes the selected type. On Enter the text
 * becomes an AccountUnit, which is stored through GameMain and saved; the day list is then
 * refreshed and the panel closes. cacheUId is the Uid of the entry being edited, or 0 for a new
 * one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UI_Account : UISingleton<UI_Account>
{
    public Transform _numGrid;
    public Transform _typeGrid;

    public UILabel _inputNum;
    public UIInput _disInput;
    public UILabel _date;
    DateTime cacheDate;
    int cacheUId;
    List<Transform> _numItems = new List<Transform>();
    List<Transform> _types = new List<Transform>();
    string numText = string.Empty;
    int SelType = 1;

    public GameObject _deleteBt;

    public HabbitManager habbitManager;
	public override void Wake()
	{
        var count = _numGrid.childCount;
        for (int i = 0; i < count; i++)
        {
            _numItems.Add(_numGrid.GetChild(i));
        }
        

		// Type buttons are renamed "1", "2", and so on, so ClickType can parse the type back from
		// the name. The icon "t" + n and table string 201 + i give button i its picture and label,
		// so button i stands for type i + 1.
		count = _typeGrid.childCount;
        for (int i = 0; i < count; i++)
        {
            var item = _typeGrid.GetChild(i);
            item.name = (i + 1) + "";
            item.GetComponent<UISprite>().spriteName = "t" + (i + 1);
            item.Find("Text").GetComponent<UILabel>().text = DataTableManager.GetTableString((uint)(201 + i));
            _types.Add(item);
        }


        habbitManager.Wake();
	}

    void Update()
    {

    }

	public void Show(AccountUnit au)
	{
        _deleteBt.SetActive(true);
        cacheUId = au.Uid;
        MonoBehaviourUtil.SetActive(this, true);
        // The selection is shown by alpha alone, 1 for the chosen type and 0.5 for the rest, and
        // ClickType reads that alpha to spot a button that is already selected.
        cacheDate = new DateTime(au.YY, au.MM, au.DD);
        _date.text = au.YY + "/" + au.MM + "/" + au.DD + DataTableManager.GetTableString(108);

        for (int i = 0; i < _types.Count; i++)
        {
            _types[i].GetComponent<UISprite>().alpha = 0.5f;
        }
        // au.t is 1-based, so an entry of type 3 lights _types[2]; t must lie between 1 and the
        // number of type buttons.
        _types[au.t - 1].GetComponent<UISprite>().alpha = 1f;
        SelType = au.t;


        numText = au.Price.ToString(CultureInfo.InvariantCulture);
        _inputNum.text = numText;

        _disInput.value = au.Dis;

        habbitManager.Show(SelType);
	}

    public void Show(DateTime dat)
    {
        _deleteBt.SetActive(false);
        cacheUId = 0;
        cacheDate = dat;
        MonoBehaviourUtil.SetActive(this, true);
        _date.text = dat.Year + "/" + dat.Month + "/" + dat.Day;

        for (int i = 0; i < _types.Count; i++)
        {
            _types[i].GetComponent<UISprite>().alpha = 0.5f;
        }
        _types[0].GetComponent<UISprite>().alpha = 1f;

        SelType = 1;
        numText = string.Empty;
        // numText stays empty while the label shows placeholder text from the table, so pressing
        // Enter still reports that nothing was typed.
        _inputNum.text = DataTableManager.GetTableString(106);

        _disInput.value = _types[0].Find("Text").GetComponent<UILabel>().text;

        habbitManager.Show(SelType);
    }

    public override void Close()
    {
        MonoBehaviourUtil.SetActive(this, false);
        UI_Main.Inst.UpdateStatus();
    }

    public void ClickPanel()
    {
        var mousePos = GameMain.GetUICamClickPos();
        float posX = mousePos.x;
        float posY = mousePos.y;
        for (int i = 0; i < _numItems.Count; i++)
        {
            var pos = _numItems[i].position;
            // A key counts as hit when its world position is within 0.1 units of the click on both
            // axes; the first match wins, and its GameObject name is the value InputNum acts on.
            if(Mathf.Abs(pos.x - posX) < 0.1f && Mathf.Abs(pos.y - posY) < 0.1f)
            {

                TransformUtil.PlayerTweenScale(_numItems[i]);
                InputNum(_numItems[i].name);
                SoundManager.Inst.PlaySound("s_003");
                break;
            }
        }

    }

    public void ClickType(GameObject bt)
    {
        TransformUtil.PlayerTweenScale(bt.transform);
        // Pressing the type that is already highlighted only plays the tween and sound. Otherwise
        // the highlight moves, the description is overwritten with the type's label, and the habit
        // list is shown for the new type.
        if (bt.GetComponent<UISprite>().alpha != 1f)
        {
            for (int i = 0; i < _types.Count; i++)
            {
                _types[i].GetComponent<UISprite>().alpha = 0.5f;
            }
            bt.GetComponent<UISprite>().alpha = 1f;

            _disInput.value = bt.transform.Find("Text").GetComponent<UILabel>().text;
            SelType = int.Parse(bt.name);
            habbitManager.Show(SelType);

        }

        SoundManager.Inst.PlaySound("s_003");
    }

    void InputNum(string text)
    {
        // "N" is accepted and ignored.
        if (text == "N")
        { }
        else if (text == "B")
        {
            if (numText != string.Empty && numText.Length > 0)
            {
                // Drops the last character, so "12.5" becomes "12." and then "12".
                numText = numText.Substring(0, numText.Length - 1);
                SetNumText(numText);
            }

        }
        else if (text == "Enter")
        {
            if(numText == string.Empty)
            {
                
                UI_Common.Inst.ShowCommonHint(107);
                return;
            }

            // Parsing with the invariant culture matches the "." that the pad inserts, whatever
            // the device's locale.
            float price = float.Parse(numText, CultureInfo.InvariantCulture);
            _inputNum.text = price.ToString("N0");
            AccountUnit au = new AccountUnit();
            au.Dis = _disInput.value;


            // An edit keeps its Uid and a new entry takes the current UidCounter; the counter is
            // advanced in both cases.
            au.Uid = cacheUId != 0 ? cacheUId : GameMain.saveData.UidCounter;
            GameMain.saveData.UidCounter++;

            au.t = SelType;
            au.YY = cacheDate.Year;
            au.MM = cacheDate.Month;
            au.DD = cacheDate.Day;

            au.Price = price;
            GameMain.Inst.AddAccountDatas(au);

            // Save runs after the entry is added so that the saved data includes it, and accToday
            // is rebuilt before Close hands control back to the main screen.
            GameMain.Inst.Save();
            UI_Main.Inst.accToday.Init();

            Close();
        }
        else if (text == ".")
        {
            // Only one decimal point is allowed, and a leading point becomes "0." so the text
            // stays parseable; pressing "." then "5" gives "0.5".
            if (!numText.Contains("."))
            {
                if (numText.Length == 0)
                {
                    numText = "0";
                }
                numText += text;
                UI_Common.Inst.ShowNumPad(text);
                SetNumText(numText);
            }
        }
        else
        {
            UI_Common.Inst.ShowNumPad(text);
            numText += text;
            SetNumText(numText);
        }
           
    }

    /// <summary>
    /// Reads the numText field rather than its argument; every caller passes numText, so the two
    /// agree.
    /// </summary>
    void SetNumText(string t)
    {
        if (numText == string.Empty)
        {
            _inputNum.text = string.Empty;
        }
        else
        {
            _inputNum.text = numText;
        }
    }

    public void ClickDelete()
    {
        // ConfirmDelete runs only if the user confirms, and no handler is given for the no button.
        UI_Common.Inst.ShowConfirmWindow(DataTableManager.GetTableString(111), ConfirmDelete, null);

    }

    void ConfirmDelete()
    {
        // Removes by the cacheUId that Show(AccountUnit) set; the delete button is hidden for new
        // entries, where cacheUId is 0.
        GameMain.Inst._accountDatas.Remove(cacheUId);
        GameMain.Inst.Save();
        UI_Main.Inst.accToday.Init();

        Close();
    }

    public void ClickInput()
    {
        _disInput.value = string.Empty;
    }
}
