/*
 * Shows one month of entries split by type. Show filters GameMain's account data to that month and
 * sorts it by Ticks, then buckets it into _allDatas, keeping a running sum per type in DaySums and
 * the month total in MonthSum. Type 5 is treated as income: it is summed separately, and its type
 * row shows that income against the month total. The list below is filled from a pool of
 * AncyItems, either for the selected type (ShowWithType) or for all types merged (ShowAll).
 * Buckets and sums only grow inside Show, so ResetValue must run before another month is shown, as
 * ClickArrow and Close do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;



public class UI_Ancy : UISingleton<UI_Ancy>
{
    List<AncyItems> _items = new List<AncyItems>();
    
    int selType = 1;
    int month;
    int year;
    public UIGrid _grid;
    public UIScrollView _scrollView;
    AncyTypeItem[] _typeItem;
    public Transform _typeGrid;
    public UILabel _monthTotal;
    public UILabel _dayTotal;
    public UILabel _date;

    public float income = 0f;

    public float MonthSum = 0f;

    public UISprite _curTypePic;
    public UILabel _receive;

    /// <summary>
    /// Months between the shown month and the current one: 0 for the current month and negative for
    /// earlier months. ClickArrow moves this value and rebuilds the date from it.
    /// </summary>
    int SelMonthes = 0;
    public UILabel _totalAncyLabel;

    public override void Wake()
    {
        // The grid's first child is the template for the item pool.
        _items.Add(_grid.transform.GetChild(0).GetComponent<AncyItems>());

        _typeItem = new AncyTypeItem[_typeGrid.childCount];
        for (int i = 0; i < _typeItem.Length; i++)
        {
            _typeItem[i] = _typeGrid.GetChild(i).GetComponent<AncyTypeItem>();
            _typeItem[i].SetPic((i + 1));
            _typeItem[i].SetArrow(false);

            // One bucket and one running sum per type row, so _allDatas[i] and DaySums[i] hold
            // type i + 1.
            _allDatas.Add(new List<AccountUnit>());
            DaySums.Add(0f);
        } 
    }

    List<List<AccountUnit>> _allDatas = new List<List<AccountUnit>>();
    public List<float> DaySums = new List<float>();

    void ResetValue()
    {
        MonthSum = 0;
        for (int i = 0; i < _typeItem.Length; i++)
        {
            DaySums[i] = 0;
            _allDatas[i].Clear();
        }
    }

    public void Show(int m, int y)
    {
        ADManager.Inst.ActiveTheBanner(false);
        _totalAncyLabel.text = DataTableManager.GetTableString(115);

        month = m;
        year = y;
        // For example, showing month 1 when the current month is 3 of the same year gives 0 * 12 +
        // 1 - 3 = -2.
        SelMonthes = (y - DateTime.Now.Year) * 12 + m - DateTime.Now.Month;
        _date.text = y + "/" + m;
        List<AccountUnit> ads = GameMain.Inst._accountDatas.Values.Where(i => i.YY == y && i.MM == m).OrderBy(k => k.Ticks).ToList();

        income = 0;
        for (int i = 0, iMax = ads.Count; i < iMax; i++)
        {
            int index = ads[i].t - 1;
            _allDatas[index].Add(ads[i]);

            // MonthSum and DaySums add GetPrice, while the income total below adds the raw Price.
            MonthSum += ads[i].GetPrice();

            DaySums[index] = DaySums[index] + ads[i].GetPrice();

            if(ads[i].t == 5)
            {
                income += ads[i].Price;
            }

        }

        _receive.text = DataTableManager.GetTableString(205) + ":" + GameMain.ParseMoneyStr(income);
        _monthTotal.text = DataTableManager.GetTableString(112) + ":" + GameMain.ParseMoneyStr(MonthSum);

        for (int i = 0; i < _typeItem.Length; i++)
        {
            if (MonthSum == 0)
            {
                _typeItem[i].SetProgress(0);
            }
            else
            {
                // Each row's bar is its share of the month total, so 30 out of a MonthSum of 120
                // gives 0.25; a zero total sets every bar to 0 instead of dividing by zero.
                float f = 1f / MonthSum * DaySums[i];
                _typeItem[i].SetProgress(f);
            }

            _typeItem[i].SetSum(DaySums[i]);
        }

        // Row index 4, which is type 5, is overwritten after the loop with the income total, the
        // income share and the income colour.
        _typeItem[4].SetSum(income);
        float pl = 0;
        if (income > 0f)
        {
            pl = 1f / MonthSum * income;

        }
        _typeItem[4].SetProgress(pl);
        _typeItem[4]._progressSp.color = _typeItem[4]._income;
        ShowWithType(selType);
        MonoBehaviourUtil.SetActive(this, true);
    }

    public void ShowAll(GameObject br)
    {
        TransformUtil.PlayerTweenScale(br.transform);
        List<AccountUnit> allDatas = new List<AccountUnit>();
        for (int i = 0; i < _allDatas.Count; i++)
        {
            var l = _allDatas[i];
            for (int x= 0; x < l.Count; x++)
            {
                allDatas.Add(l[x]);
            }
        }

        // Buckets are kept per type, so merging them needs a fresh sort by Ticks to restore date
        // order.
        allDatas = allDatas.OrderBy(k => k.Ticks).ToList();
        
        int count = allDatas.Count;
        CommonFunction.CommonInitSize(count, _items, _grid);
        for (int i = 0; i < _items.Count; i++)
        {
            if(i < count)
            {

                // index is the 1-based row number shown in the list; pooled items beyond count
                // stay in the pool but are hidden.
                _items[i].index = (i + 1);
                _items[i].Init(allDatas[i]);
            }
            else
            {
                MonoBehaviourUtil.SetActive(_items[i], false);
            }
        }

        _grid.Reposition();
        _scrollView.ResetPosition();
        _dayTotal.text = "(" + DataTableManager.GetTableString(113) + ")  " + DataTableManager.GetTableString(114) + ":" + GameMain.ParseMoneyStr(MonthSum);

        _curTypePic.spriteName = "Illu";
    }

    public void ShowWithType(int tp)
    {
        int ind = (tp - 1);
        _dayTotal.text = "(" + DataTableManager.GetTableString((uint)(201 + ind)) + ")  " + DataTableManager.GetTableString(114) + ":" + GameMain.ParseMoneyStr(DaySums[ind]);
        _curTypePic.spriteName = "t" + tp;
        selType = tp;

        // Only sets the new arrow; clearing the previous one is left to ClickTypePanel.
        _typeItem[ind].SetArrow(true);

        List<AccountUnit> allDatas = _allDatas[ind];

        int count = allDatas.Count;
        CommonFunction.CommonInitSize(count, _items, _grid);
        for (int i = 0; i < _items.Count; i++)
        {
            if (i < count)
            {

                _items[i].index = (i + 1);
                _items[i].Init(allDatas[i]);
            }
            else
            {
                MonoBehaviourUtil.SetActive(_items[i], false);
            }
        }

        _grid.Reposition();
        _scrollView.ResetPosition();
    }


    public void ClickTypePanel()
    {

        float posX = GameMain.GetUICamClickPos().x;

        for (int i = 0; i < _typeItem.Length; i++)
        {
            // The hit test is horizontal only, within 0.06 units of each row, and the old arrow is
            // cleared through selType before selType changes.
            if (MonoBehaviourUtil.CheckHorizon(_typeItem[i], posX, 0.06f))
            {
                _typeItem[selType - 1].SetArrow(false);

                _typeItem[i].SetArrow(true);
                selType = i + 1;
                ShowWithType((selType));

                break;
            }
        }
    }

    public void Close()
    {
        MonoBehaviourUtil.SetActive(this, false);
        ResetValue();

        ADManager.Inst.ActiveTheBanner(true);
    }

    public void ClickArrow(GameObject bt)
    {
        TransformUtil.PlayerTweenScale(bt.transform);
        if(bt.name == "Left")
        {
            SelMonthes--;
        }
        else
        {
            // Right moves forward only while the shown month is before the current one, so the
            // view never goes past this month.
            if (SelMonthes < 0)
                SelMonthes++;
        }
        // Buckets and sums are cleared before Show refills them for the new month.
        ResetValue();
        DateTime dat = System.DateTime.Now.AddMonths(SelMonthes);
        Show(dat.Month, dat.Year);
    }

    public void ClickTotalAncy()
    {
        // UI_AncyTotal's Close reactivates this panel.
        MonoBehaviourUtil.SetActive(this, false);
        UISingleton<UI_AncyTotal>.Inst.Show();
    }
}
