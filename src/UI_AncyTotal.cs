/*
 * Builds a month-by-month cost graph over all stored entries. Show groups each AccountUnit into
 * one GraphStruct per year and month, adding type 5 to income and every other type to cost. It
 * also tracks the highest monthly cost and keeps per-type totals in SumAll. The groups are sorted
 * by date, and each pooled GraphItems gets a bar scaled against the costliest month and a percent
 * of the overall cost; DrawLines then joins consecutive items. Close destroys this UI and
 * reactivates UI_Ancy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UI_AncyTotal : UISingleton<UI_AncyTotal>
{
    List<GraphItems> _items = new List<GraphItems>();
    public UIGrid _grid;
    public GameObject _noDatas;
    public UILabel _max;
    public UILabel _avgCost;
    public UILabel _totalCost;
    public UILabel _title;
    public UILabel _titleDate;
    public Transform _typeGrid;

    /// <summary>
    /// Keyed by the year/month string, so each month has exactly one group.
    /// </summary>
    Dictionary<string, GraphStruct> AccuGroups = new Dictionary<string, GraphStruct>();
    public override void Wake()
    {
        _items.Add(_grid.transform.GetChild(0).GetComponent<GraphItems>());
    }

    void Update()
    {

    }

    public override void Show()
    {
        _title.text = DataTableManager.GetTableString(118);
        MonoBehaviourUtil.SetActive(this, true);

        AccuGroups.Clear();
        float max = 0;
        // Eight slots indexed by t - 1, so entry types must run from 1 to 8; type 5 income is
        // summed here as well.
        float[] SumAll = new float[8];
        foreach (var i in GameMain.Inst._accountDatas.Values)
        {
            string date = i.YY + "/" + i.MM;
            SumAll[i.t - 1] += i.Price;
            if (AccuGroups.ContainsKey(date))
            {
                if (i.t == 5)
                {
                    AccuGroups[date].income += i.Price;
                }
                else
                {
                    AccuGroups[date].cost += i.Price;
                    // max is checked after each addition to a month's cost, so it ends as the
                    // highest monthly cost total.
                    if (AccuGroups[date].cost >= max)
                    {
                        max = AccuGroups[date].cost;
                    }
                }

                
            }
            else
            {
                GraphStruct g = new GraphStruct();
                g.date = date;
                g.YY = i.YY;
                g.MM = i.MM;
                AccuGroups.Add(date, g);
                if (i.t == 5)
                {
                    AccuGroups[date].income += i.Price;
                }
                else
                {
                    AccuGroups[date].cost += i.Price;
                    if (AccuGroups[date].cost >= max)
                    {
                        max = AccuGroups[date].cost;
                    }
                }
            }
        }

        _max.text = max.ToString("N0");
        float totalCost = 0f;
        // Sorting by Ticks puts the months in date order, whereas the string keys would sort month
        // 10 before month 2.
        List<GraphStruct> allDatas = AccuGroups.Values.OrderBy(i => i.Ticks).ToList();
        CommonFunction.CommonInitSize(allDatas.Count, _items, _grid);
        for (int i = 0; i < _items.Count; i++)
        {
            if (i < allDatas.Count)
            {
                _items[i].Init(allDatas[i]);

                if(allDatas[i].cost == 0)
                {
                    _items[i].SetProgress(0);
                    _items[i].SetPercent(0);
                }
                else
                {
                    // Bars are relative to the costliest month, so costs of 100 and 300 give max
                    // 300 and bars of about 0.33 and 1.
                    float pl = 1f / max * allDatas[i].cost;
                    _items[i].SetProgress(pl);
                    totalCost += allDatas[i].cost;
                }

            }
            else
            {
                MonoBehaviourUtil.SetActive(_items[i], false);
            }
        }

        for (int i = 0; i < allDatas.Count; i++)
        {
            // Percents need the final totalCost, so they are set in a second pass that overwrites
            // the zeros set above; with the same costs, a totalCost of 400 gives 0.25 and 0.75.
            float pl = totalCost != 0 ? 1f / totalCost * allDatas[i].cost : 0;
            _items[i].SetPercent(pl);
        }

        _totalCost.text = DataTableManager.GetTableString(116) + ":  $" + GameMain.ParseMoneyStr(totalCost);
        if (allDatas.Count > 0)
        {
            // The average divides by every month group, including months that only have income;
            // 400 over two months shows 200.
            _avgCost.text = DataTableManager.GetTableString(117) + ":  $" + (totalCost / allDatas.Count).ToString("N0");
            _titleDate.text = allDatas[0].date + " ~ " + allDatas[allDatas.Count - 1].date;
        }
            
        else
        {
            _avgCost.text = DataTableManager.GetTableString(117) + ":  $0";
            _titleDate.text = "- - -";
        }

            
        _noDatas.SetActive(allDatas.Count == 0);
        _grid.Reposition();
        DrawLines();
        
        float movePl = totalCost != 0 ? 1f / totalCost : 0;
        for (int i = 0; i < SumAll.Length; i++)
        {
            
            var trans = _typeGrid.Find("" + (i + 1));
            trans.Find("Name").GetComponent<UILabel>().text = "(" + DataTableManager.GetTableString((uint)(201 + i)) + ")";
            trans.Find("Cost").GetComponent<UILabel>().text = " $" + GameMain.ParseMoneyStr(SumAll[i]);
            // Each type bar is scaled horizontally to that type's total divided by totalCost, and
            // the scale is 0 when there is no cost.
            trans.Find("Sp").localScale = new Vector3(movePl * SumAll[i], 1f, 1f);
        }
    }

    public override void Close()
    {
        GameMain.Inst.DestroyUI(MemberName);
        MonoBehaviourUtil.SetActive(UI_Ancy.Inst, true);
    }

    void DrawLines()
    {
        int iMax = _items.Count;
        // Runs over every pooled item, hidden ones included: each item draws a line to the next
        // item's cost label, and the last item hides its line.
        for (int i = 0; i < _items.Count; i++)
        {
            if ((i + 1) < iMax)
            {
                Vector3 pos = _items[i + 1]._cost.transform.position;
                _items[i].DrawTo(pos);
            }
            else
            {
                
                TransformUtil.SetActive(_items[i]._line,false);
            }
        }

    }

}

public class GraphStruct
{
    public int YY;
    public int MM;

    public string date;
    public float cost;
    public float income;

    public long Ticks
    {
        get
        {
            // First day of the month as ticks, which gives a date order for sorting.
            return new DateTime(YY, MM, 1).Ticks;
        }
    }
}
