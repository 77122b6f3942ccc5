/*
 * These tests start the game from a prepared save, drive it with the same text commands a player's
 * taps would give (click, type, press, wait, release), and then read the scene's labels and the
 * game's in-memory data. Entries made through the pad earn crystals by the daily rules, and those
 * rules are checked against the crystal and daily counters in the save. Analysis tests share one
 * fixed two-month data set, so their expected totals and shares can be worked out by hand.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class BookkeepingTests : GameTest
{
	/// <summary>
	/// Read once when the class loads; AddMonths keeps the day where it can and clamps it
	/// otherwise, so the 31st of a month can become the 30th, 29th or 28th of the month before.
	/// </summary>
	static readonly DateTime today = DateTime.Today, last = DateTime.Today.AddMonths(-1);

	/// <summary>
	/// Leaves the entry type at whatever the entry screen starts with and taps each character on
	/// its own, so "12.5" becomes Pad/1, Pad/2, Pad/. and Pad/5.
	/// </summary>
	void AddEntry(string digits)
	{
		Run("click Add");
		foreach (char c in digits)
			Run("click Pad/" + c);
		Run("click Enter");
	}

	/// <summary>
	/// This month holds 40 of type 1, 60 of type 3 and 100 of type 5, and last month holds 20 of
	/// type 2; the analysis tests treat types 1 to 3 as spending and type 5 as income.
	/// </summary>
	static PlayerSaveData TwoMonths()
	{
		var save = NewSave();
		save.accountUnit = new[] { Entry(1, today, 1, 40), Entry(2, today, 3, 60), Entry(3, today, 5, 100), Entry(4, last, 2, 20) };
		return save;
	}

	/// <summary>
	/// Calendar cells are numbered from 0, with Sunday first, so the cell index is the weekday of
	/// the month's first day plus the day minus one. For example, in a month that starts on a
	/// Wednesday (3), day 10 is d12.
	/// </summary>
	static string Day(DateTime d) => "Days/d" + ((int)new DateTime(d.Year, d.Month, 1).DayOfWeek + d.Day - 1);

	[Fact]
	public void NewEntryIsSavedListedAndEarnsTwoCrystalsWithTheHint()
	{
		Start(NewSave());
		Run("click Add", "click Types/3", "click Pad/1", "click Pad/2", "click Pad/.", "click Pad/5", "click Enter");
		var au = GameMain.Inst._accountDatas.Values.Single();
		// No description was typed, so the entry takes string 203 as its text. The price comes
		// from the pad taps 1, 2, ., 5.
		Assert.Equal((3, 12.5f, S(203), today), (au.t, au.Price, au.Dis, new DateTime(au.YY, au.MM, au.DD)));
		Assert.False(Shown("UI_Account"));
		Assert.Equal("1." + S(203), Text("List/Grid/Row/Name"));
		Assert.Equal("$12.500", Text("List/Grid/Row/Price"));
		Assert.Equal("12.500", Text("UI_Main/Total"));
		// The first reward of the day gives 2 crystals and raises the daily count to 1 out of the
		// cap of 8 shown in the hint.
		Assert.Equal((2, 1), (Save.Crystal, Save.Daily_crystal));
		Assert.Equal(S(120) + " 1/8", Text("GetItemHint/Hint/Content"));
		Assert.Equal("x2", Text("UI_Main/Cry"));
	}

	[Fact]
	public void EnterWithNoAmountShowsHint107AndRecordsNothing()
	{
		Start(NewSave());
		Run("click Add", "click Enter");
		Assert.Equal(S(107), Text("CommonHint/Hint/Text"));
		Assert.Empty(GameMain.Inst._accountDatas);
	}

	[Fact]
	public void EntryRewardStopsAtEightADay()
	{
		var save = NewSave();
		// The cap of 8 has been reached and the bonus already taken, so this entry earns nothing
		// and shows no hint.
		save.Daily_crystal = 8;
		save.Daily_bonus = true;
		Start(save);
		AddEntry("5");
		Assert.Equal((0, 8), (Save.Crystal, Save.Daily_crystal));
		Assert.False(Shown("GetItemHint"));
	}

	[Fact]
	public void GoToStoreIsAskedOnceWhenCrystalsReachEight()
	{
		var save = NewSave();
		// 6 crystals plus the 2 from the entry reach 8, which brings up the store question. The
		// next entry reaches 10 without asking again.
		save.Crystal = 6;
		Start(save);
		AddEntry("5");
		Run("click GetItemHint");
		Assert.Equal(S(154), Text("ConfirmWindow/Hint/Text"));
		Run("click ConfirmWindow/Hint/Yes");
		Assert.True(Shown("UI_Store"));
		Run("click UI_Store/Close");
		AddEntry("5");
		Run("click GetItemHint");
		Assert.False(Shown("ConfirmWindow"));
	}

	[Fact]
	public void SpecialBonusComesWithTheEighthRewardOnceADay()
	{
		var save = NewSave();
		// Count 7 makes this entry the eighth reward: 2 crystals plus the bonus give 12. The ninth
		// entry adds none, and after the restart the saved total is still 12.
		save.Daily_crystal = 7;
		Start(save);
		AddEntry("5");
		Assert.Equal((12, 8, true), (Save.Crystal, Save.Daily_crystal, Save.Daily_bonus));
		Assert.Equal(S(121), Text("GetItemHint/Hint/Content"));
		Run("click GetItemHint");
		AddEntry("5");
		host.Quit();
		Start();
		Assert.Equal(12, Save.Crystal);
	}

	[Fact]
	public void TappingARowEditsItUnderItsIdAndDeleteRemovesItAfterAsking()
	{
		var save = NewSave();
		save.accountUnit = new[] { Entry(5, today, 1, 30, "Tea") };
		// The counter is above the existing id 5, so an edit that kept the id but still used the
		// counter would not go unnoticed. An edit earns no crystals.
		save.UidCounter = 6;
		Start(save);
		Run("click List/Grid/Row");
		Assert.Equal(today.ToString("yyyy/M/d") + S(108), Text("UI_Account/Date"));
		Assert.Equal("30", Text("UI_Account/Num"));
		// Pad/B drops the last digit, so 30 becomes 3 and then 35.
		Run("click Pad/B", "click Pad/5", "click Enter");
		var au = GameMain.Inst._accountDatas.Values.Single();
		Assert.Equal((5, 35f, "Tea", 0), (au.Uid, au.Price, au.Dis, Save.Crystal));
		Assert.Equal("$35", Text("List/Grid/Row/Price"));
		Run("click List/Grid/Row", "click UI_Account/Delete");
		Assert.Equal(S(111), Text("ConfirmWindow/Hint/Text"));
		Run("click ConfirmWindow/Hint/Yes");
		Assert.Empty(GameMain.Inst._accountDatas);
		Assert.False(Shown("List/Grid/Row"));
	}

	[Fact]
	public void ADecimalPointAmountKeepsItsValueUnderACommaLocaleAlsoWhenEdited()
	{
		// German uses a comma as the decimal separator. The point typed on the pad must still read
		// as 12.5, be shown back with a point, and take a further digit to become 12.55.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Start(NewSave());
		AddEntry("12.5");
		Assert.Equal(12.5f, GameMain.Inst._accountDatas.Values.Single().Price);
		Run("click List/Grid/Row");
		Assert.Equal("12.5", Text("UI_Account/Num"));
		Run("click Pad/5", "click Enter");
		Assert.Equal(12.55f, GameMain.Inst._accountDatas.Values.Single().Price);
	}

	[Fact]
	public void CalendarPicksAPastDayForNewEntriesButNoFutureDayOrMonth()
	{
		Start(NewSave());
		Run("click UI_Main/Date", "click UI_Calender/Right");
		Assert.Equal(today.Year + "/" + today.Month, Text("UI_Calender/Date"));
		// A next day exists in this month only when today is not its last day. A future day is
		// dimmed to alpha 0.5 and clicking it leaves the calendar open. Right from the current
		// month stays on it.
		if (today.Day < DateTime.DaysInMonth(today.Year, today.Month))
		{
			Run("click " + Day(today.AddDays(1)));
			Assert.Equal(0.5f, Find(Day(today.AddDays(1))).GetComponent<UILabel>().alpha);
			Assert.True(Shown("UI_Calender"));
		}
		Run("click UI_Calender/Left", "click " + Day(new DateTime(last.Year, last.Month, 10)));
		Assert.False(Shown("UI_Calender"));
		Assert.Equal(last.Year + "/" + last.Month + "/10", Text("UI_Main/Date"));
		AddEntry("9");
		var au = GameMain.Inst._accountDatas.Values.Single();
		Assert.Equal(new DateTime(last.Year, last.Month, 10), new DateTime(au.YY, au.MM, au.DD));
		// The month label now shows the 9 entered for the picked month.
		Assert.Equal(S(113) + ":9", Text("UI_Main/Month"));
	}

	[Fact]
	public void HabitsAreAddedOncePerTypeFillTheDescriptionAndAreDeletedAfterAHold()
	{
		Start(NewSave());
		// The second AddHabbit with the same text in the same type adds nothing.
		Run("click Add", "type UI_Account/Dis Lunch", "click AddHabbit", "click AddHabbit");
		var h = GameMain.Inst._habbitSaves.Single();
		Assert.Equal((1, "Lunch"), (h.Group, h.Title));
		Assert.Equal("Lunch", Text("Habbit/Grid/Item/Label"));
		Run("click Types/2");
		Assert.False(Shown("Habbit/Grid/Item"));
		Run("click Types/1", "click Clear", "click Habbit/Grid/Item");
		Assert.Equal("Lunch", Find("UI_Account/Dis").GetComponent<UIInput>().value);
		// A hold of 1.2 seconds, not a click, asks before deleting the habit.
		Run("press Habbit/Grid/Item", "wait 1.2", "release Habbit/Grid/Item");
		Assert.Equal(S(176) + "\nLunch", Text("ConfirmWindow/Hint/Text"));
		Run("click ConfirmWindow/Hint/Yes");
		Assert.Empty(GameMain.Inst._habbitSaves);
		Assert.False(Shown("Habbit/Grid/Item"));
	}

	[Fact]
	public void MonthAnalysisSumsEachTypeWithItsShareAndIncome()
	{
		Start(TwoMonths());
		Run("click Ancy");
		Assert.Equal(S(112) + ":100", Text("UI_Ancy/Month"));
		Assert.Equal(S(205) + ":100", Text("UI_Ancy/Rec"));
		// Spending shares are 40/100 and 60/100, with type 2 at 0 this month. Income type 5 is 100
		// of 100.
		Assert.Equal(new[] { "40.00%", "0.00%", "60.00%", "100.00%" }, new[] { 1, 2, 3, 5 }.Select(t => Text("T/" + t + "/Pct")));
		Assert.Equal(new[] { "$40", "$100" }, new[] { 1, 5 }.Select(t => Text("T/" + t + "/Sum")));
		Assert.Equal("(" + S(201) + ")  " + S(114) + ":40", Text("UI_Ancy/Day"));
		Assert.Single(SceneRunner.FindAll("UI_Ancy/List/Grid/Row"));
		Run("click UI_Ancy/All");
		Assert.Equal(2, SceneRunner.FindAll("UI_Ancy/List/Grid/Row(Clone)").Count);
		Run("click UI_Ancy/Left");
		Assert.Equal(S(112) + ":20", Text("UI_Ancy/Month"));
		Run("click UI_Ancy/Right");
		Assert.Equal(S(112) + ":100", Text("UI_Ancy/Month"));
		// After closing and reopening, Left lands on last month again, so reopening starts from
		// the current month.
		Run("click UI_Ancy/Left", "click UI_Ancy/Close", "click Ancy", "click UI_Ancy/Left");
		Assert.Equal((last.Year + "/" + last.Month, S(112) + ":20"), (Text("UI_Ancy/Date"), Text("UI_Ancy/Month")));
	}

	[Fact]
	public void OverallAnalysisDrawsABarPerMonthJoinedByLines()
	{
		Start(TwoMonths());
		Run("click Ancy", "click UI_Ancy/Total");
		// Last month's 20 and this month's 100 out of 120 give 16.7% and 83.3%.
		Assert.Equal(new[] { "16.7%", "83.3%" }, new[] { "Bar", "Bar(Clone)" }.Select(b => Text("UI_AncyTotal/Grid/" + b + "/Pct")));
		Assert.Equal("100", Text("UI_AncyTotal/Max"));
		// The spending of both months totals 120, and the average over the two months is 60.
		Assert.Equal(S(116) + ":  $120", Text("UI_AncyTotal/Sum"));
		Assert.Equal(S(117) + ":  $60", Text("UI_AncyTotal/Avg"));
		Assert.Equal(last.Year + "/" + last.Month + " ~ " + today.Year + "/" + today.Month, Text("UI_AncyTotal/Range"));
		Assert.Equal(" $100", Text("Sums/5/Cost"));
		// The first bar's line ends at the second bar's cost label, and the last bar draws no
		// line.
		Assert.True(Vector3.Distance(Find("Bar(Clone)/Cost").transform.position, Find("Grid/Bar/L/d").transform.position) < 1e-4f);
		Assert.False(Shown("Bar(Clone)/L"));
		Assert.False(Shown("UI_AncyTotal/NoData"));
	}

	[Fact]
	public void OverallAnalysisWithNoDataShowsTheNoDataState()
	{
		Start(NewSave());
		Run("click Ancy", "click UI_Ancy/Total");
		Assert.True(Shown("UI_AncyTotal/NoData"));
		Assert.Equal("- - -", Text("UI_AncyTotal/Range"));
		Assert.Equal(S(117) + ":  $0", Text("UI_AncyTotal/Avg"));
	}
}
