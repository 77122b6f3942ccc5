/*
 * Covers startup: a first run in the system language with a generated name and a UID fetched from
 * the server, the daily counter reset when a day has passed, a full round trip of the save through
 * quit and restart, and the data tables' load state and lookups. Each test sets the save or
 * culture before Start and checks the save and the main screen.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void NewPlayerBootsTheMainScreenInTheSystemLanguageAndGetsAUidFromTheServer()
	{
		// With a zh-TW UI culture a new player gets language 0.
		CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
		Start();
		// A new player gets "Otter" plus six digits.
		Assert.Matches(@"^Otter\d{6}$", Save.PlayerName);
		Assert.Equal(0, Save.LanguageSet);
		Assert.Equal(Save.PlayerName, Text("UI_Main/Name"));
		Assert.Equal(S(158).Replace("%a", "1"), Text("UI_Main/Lv"));
		Assert.Equal("x0", Text("UI_Main/Cry"));
		// The date is shown as yyyy/M/d.
		Assert.Equal(DateTime.Today.ToString("yyyy/M/d"), Text("UI_Main/Date"));
		Assert.Equal(new[] { 193, 212, 215, 211, 214, 213 }.Select(i => S((uint)i)), new[] { "Ancy", "Equip", "Store", "Illu", "Setting", "Rank" }.Select(b => Text(b + "/Text")));
		Assert.True(Shown("Logo"));
		var music = Find("Main/GameMain").GetComponent<AudioSource>();
		Assert.Equal(("Op_008", true, 0.5f), (music.clip.name, music.isPlaying, music.volume));
		// The save records today's midnight ticks to detect a new day.
		Assert.Equal(DateTime.Today.Ticks, Save.ticks);
		// The UID comes from the server asynchronously, so the test waits for it.
		WaitFor(() => Save.UID != 0);
	}

	[Fact]
	public void DailyCountersResetAfterADayOnly()
	{
		var save = NewSave();
		save.Daily_crystal = 8;
		save.Daily_bonus = true;
		Start(save);
		Assert.Equal(8, Save.Daily_crystal);
		host.Quit();
		// Moving the stored day back by one makes the next start reset the daily crystal count and
		// the bonus flag; the same day keeps 8.
		save.ticks = DateTime.Today.AddDays(-1).Ticks;
		Start(save);
		Assert.Equal(0, Save.Daily_crystal);
		Assert.False(Save.Daily_bonus);
	}

	[Fact]
	public void EverythingTheSaveHoldsComesBackAfterQuitAndStart()
	{
		Start();
		WaitFor(() => Save.UID != 0);
		Run("click Add", "type UI_Account/Dis Lunch", "click AddHabbit", "click Pad/7", "click Enter", "click GetItemHint");
		ItemManager.AddItem(ItemManager.CreateItem(1001, 1));
		host.Quit();
		// The whole save is compared as JSON before and after the restart.
		string before = JsonUtility.ToJson(Save);
		Start();
		Assert.Equal(before, JsonUtility.ToJson(Save));
		Assert.Equal("1.Lunch", Text("List/Grid/Row/Name"));
		Assert.Equal(1001, Pack.Single().ID);
	}

	[Fact]
	public void DataTablesLoadAndAnswerQueriesInTheChosenLanguage()
	{
		Start(NewSave());
		var dm = DataTableManager.Instance;
		Assert.True(dm.AllLoaded);
		Assert.Equal(0, dm.RestUnloadTable);
		Assert.Equal(1f, dm.GetLoadingProgress());
		// Marking one table as loading drops AllLoaded, counts one table left and keeps progress
		// below 1; a load error of type None marks it done again.
		dm.SetFileState(EnumDataTables.NpcData, ReadDataState.Loading);
		Assert.False(dm.AllLoaded);
		Assert.Equal(1, dm.RestUnloadTable);
		Assert.True(dm.GetLoadingProgress() < 1f);
		dm.LoadTableError(EnumDataTables.NpcData, WWWErrorType.None);
		Assert.True(dm.AllLoaded);

		Assert.Contains("Tester", S(5002));
		// Placeholders are filled in order, 2 then 8.
		Assert.Equal("Each entry earns 2 crystals, up to 8 times a day.", DataTableManager.GetTableString(5003, "2", "8"));
		// An unknown id gives an empty string.
		Assert.Equal(string.Empty, S(9999));
		Save.LanguageSet = 3;
		// With LanguageSet changed, the debug lookup and S no longer return the same text.
		Assert.NotEqual(S(109), DataTableManager.GetTableStringDebug(109));

		Assert.Equal(new ushort[] { 1001, 1002, 1003 }, DataTableManager.GetItemByType(1).Select(i => i.ID));
		Assert.Equal(3, DataTableManager.GetAllNpcByLevel(30).Count);
		Assert.Equal(2, DataTableManager.GetDialogueGroup(2).Count);
		Assert.All(DataTableManager.GetMarketGroup(), e => Assert.True(e.Def == 3 && e.ParmF <= 1));
		Assert.Equal(10, DataTableManager.GetEffectData(100).Def);
	}
}
