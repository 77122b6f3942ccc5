/*
 * A month calendar for picking a date. Show opens it on a year and month, and PutCalender lays out
 * that month's days in a fixed grid of labels. A tap on a valid day passes the full date to
 * onSelectDate and closes the calendar. Days after today in the current month are dimmed and can't
 * be picked. The arrows move cacheDate by one month, but never past the current month.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Calender : UISingleton<UI_Calender>
{
    int Year;
    int Month;
    public Transform _daysGrid;
    public UILabel _dateText;
    List<UILabel> _days = new List<UILabel>();
    DateTime cacheDate;
    public Transform _today;


    /// <summary>
    /// Set by the caller before showing; while it is null, tapping a day does nothing.
    /// </summary>
    public OnSelDate onSelectDate;
    public override void Wake()
    {
        for (int i = 0; i < _daysGrid.childCount; i++)
        {
            _days.Add(_daysGrid.GetChild(i).GetComponent<UILabel>());
        }
    }
    
    void Update()
    {
        
    }

    public void Show(int Y, int M)
    {
        MonoBehaviourUtil.SetActive(this, true);
        cacheDate = new DateTime(Y, M, 1);
        // Month holds the current month, not M, and ClickArrow compares against it.
        Month = DateTime.Now.Month;
        PutCalender(Y,M);
    }

    public void PutCalender(int y, int m)
    {
        _dateText.text = y + "/" + m;
        DateTime curDate = DateTime.Now;
        int daysInMonth = DateTime.DaysInMonth(y, m);
        // Index of the grid cell for day 1; cells before it and cells after the last day show "-".
        int week = DayOfWeek(y, m, 1);
        int day = 1;

        TransformUtil.SetActive(_today, false);

        for (int i = 0; i < _days.Count; i++)
        {
            if(i < week || day > daysInMonth)
            {
                _days[i].text = "-";
            }
            else
            {
                if(curDate.Year == y && curDate.Month == m && day == curDate.Day)
                {
                    _today.parent = _days[i].transform;
                    _today.localPosition = Vector3.zero;
                    TransformUtil.SetActive(_today, true);
                }
                // Future days of the current month get alpha 0.5, and ClickPanel refuses any cell
                // whose alpha is not 1.
                float l = (curDate.Year == y && curDate.Month == m && day > curDate.Day) ? 0.5f : 1f;
                _days[i].text = day + "";
                _days[i].alpha = l;
                day++;
            }
            
        }
    }

    public void ClickPanel()
    {
        var mousePos = GameMain.GetUICamClickPos();
        float posX = mousePos.x;
        float posY = mousePos.y;
        for (int i = 0; i < _days.Count; i++)
        {
            if(MonoBehaviourUtil.CheckHV(_days[i], posX, posY,0.05f))
            {
                TransformUtil.PlayerTweenScale(_days[i].transform);
                if (_days[i].text != "-" && _days[i].alpha == 1f && onSelectDate != null)
                {
                    onSelectDate(new DateTime(cacheDate.Year, cacheDate.Month, int.Parse(_days[i].text)));
                    Close();
                }

                
                break;
            }
        }

    }
    public delegate void OnSelDate(DateTime d);

    public void ClickArrow(GameObject bt)
    {
        TransformUtil.PlayerTweenScale(bt.transform);
        if (bt.name == "Left")
        {
            cacheDate = cacheDate.AddMonths(-1);
        }
        else
        {
            // Forward moves only while cacheDate is in an earlier year than now, or in an earlier
            // month than Month.
            if (cacheDate.Year < DateTime.Now.Year || cacheDate.Month < Month)
                cacheDate = cacheDate.AddMonths(1);
        }

        PutCalender(cacheDate.Year, cacheDate.Month);
    }

    int DayOfWeek(int Y, int M, int D)
    {

        // January and February count as months 11 and 12 of the previous year: M = 1 gives a = 1
        // and M = 11, while M = 3 becomes 1. The sum mod 7 yields 0 for Sunday through 6 for
        // Saturday, which is the grid column of day D.
        int a = (14 - M) / 12; 
        Y -= a; 
        M = M + 12 * a - 2;
        return (Y + Y / 4 - Y / 100 + Y / 400 + 31 * M / 12 + D) % 7;
    }

    public void Close()
    {
        MonoBehaviourUtil.SetActive(this,false);
        
    }
}
