/*
 * Exercises the settings screen and the shared dialogs: language switching and caption refresh,
 * sound toggling that persists across a restart, clearing records behind a confirm window, opening
 * the fan page, renaming the player with its accept and refuse hints, and the common hint,
 * confirm, item, input, fade, number pad and loading popups. Each test starts a game, clicks
 * through the UI, and checks the save, visible texts and callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	[Fact]
	public void LanguageChangesEveryCaptionAndClosingRefreshesTheMainScreen()
	{
		var save = NewSave();
		save.UID = 42;
		Start(save);
		// Captions are captured in the starting language so the switch can be shown to change
		// them.
		string title = S(163), analysis = S(193);
		Run("click Setting");
		// The UID is zero-padded to ten digits, so 42 shows as 0000000042.
		Assert.Equal((title, "UID:0000000042"), (Text("UI_Settings/Title"), Text("UI_Settings/UId")));
		// Choosing language 3 stores it, moves the marker from button 2 to button 3, and retitles
		// the open window at once.
		Run("click Lan/3");
		Assert.Equal(3, Save.LanguageSet);
		Assert.True(Shown("Lan/3/bt"));
		Assert.False(Shown("Lan/2/bt"));
		Assert.Equal(S(163), Text("UI_Settings/Title"));
		Assert.NotEqual(title, S(163));
		Run("click UI_Settings/Close");
		Assert.False(Shown("UI_Settings"));
		// After closing settings, main screen captions also use the new language.
		Assert.Equal(S(193), Text("Ancy/Text"));
		Assert.NotEqual(analysis, S(193));
		Run("click Setting");
		Assert.Equal(S(163), Text("UI_Settings/Title"));
	}

	[Fact]
	public void SoundOffAndOnSetsBothVolumesAndIsKept()
	{
		Start(NewSave());
		var sources = Find("Main/GameMain").GetComponents<AudioSource>();
		Run("click Setting", "click Snd/0");
		// Every AudioSource on GameMain goes to 0 when sound is off and to 0.5 when it is back on.
		Assert.All(sources, s => Assert.Equal(0f, s.volume));
		Assert.True(Shown("Snd/1"));
		Assert.False(Shown("Snd/0"));
		Run("click Snd/1");
		Assert.All(sources, s => Assert.Equal(0.5f, s.volume));
		Run("click Snd/0");
		host.Quit();
		// Starting without a save loads the one kept from the previous run, so the off state and
		// zero volume carry over.
		Start();
		Assert.False(Save.SoundOn);
		Assert.All(Find("Main/GameMain").GetComponents<AudioSource>(), s => Assert.Equal(0f, s.volume));
	}

	[Fact]
	public void ClearRecordsAsksFirstAndFanPageOpensTheAddress()
	{
		var save = NewSave();
		save.accountUnit = new[] { Entry(1, DateTime.Today, 1, 5) };
		Start(save);
		Run("click Setting", "click UI_Settings/Clear");
		// Clearing first asks; the single record stays until Yes is pressed.
		Assert.Equal(S(167), Text("ConfirmWindow/Hint/Text"));
		Assert.Single(GameMain.Inst._accountDatas);
		Run("click ConfirmWindow/Hint/Yes");
		Assert.Empty(GameMain.Inst._accountDatas);
		Run("click UI_Settings/Fan", "click ConfirmWindow/Hint/Yes");
		// Opening the fan page is seen only in the log as an OpenURL call with an https address.
		Assert.Contains(logs, l => l.StartsWith("OpenURL: https://"));
	}

	[Fact]
	public void ANewNameIsTakenWithSideHint170()
	{
		Start(NewSave());
		Run("click UI_Main/Name");
		Assert.Equal(S(168), Text("InputWindow/Hint/Text"));
		Run("type InputWindow/Hint/Input Bob", "click InputWindow/Hint/Yes");
		Assert.Equal(("Bob", "Bob"), (Save.PlayerName, Text("UI_Main/Name")));
		// The accepted name also posts a yellow side hint.
		Assert.Contains("[FFFF00]" + S(170), SideHints());
		// Submitting again without typing is refused with a hint, and the name stays Bob.
		Run("click UI_Main/Name", "click InputWindow/Hint/Yes");
		Assert.Equal((S(169), "Bob"), (Text("CommonHint/Hint/Text"), Save.PlayerName));
	}

	[Fact]
	public void ANameWithAForbiddenCharacterIsRefusedWithHint169()
	{
		Start(NewSave());
		// A '|' in the name is refused, so the save keeps the default name "Tester".
		Run("click UI_Main/Name", "type InputWindow/Hint/Input a|b", "click InputWindow/Hint/Yes");
		Assert.Equal(S(169), Text("CommonHint/Hint/Text"));
		Assert.Equal("Tester", Save.PlayerName);
	}

	[Fact]
	public void CommonDialogsCallBackAndGoAwayByThemselves()
	{
		Start(NewSave());
		var calls = new List<string>();
		var ui = UI_Common.Inst;
		ui.ShowCommonHint("hi", () => calls.Add("hint"));
		Run("click CommonHint");
		ui.ShowConfirmWindow("sure?", () => calls.Add("yes"), () => calls.Add("no"));
		// Yes and No use the same table strings as elsewhere.
		Assert.Equal((S(109), S(110)), (Text("ConfirmWindow/Hint/Yes/Text"), Text("ConfirmWindow/Hint/No/Text")));
		// No runs the no callback, and the input window's No runs nothing, so "input" never
		// appears in calls.
		Run("click ConfirmWindow/Hint/No");
		var item = ItemManager.CreateItem(1001, 1);
		ui.ShowGetItemHint(item, "c", () => calls.Add("item"));
		Assert.Equal(S(119) + " " + item.Name + " x1", Text("GetItemHint/Hint/Text"));
		Assert.True(Shown("1019(Clone)"));
		Run("click GetItemHint");
		ui.ShowInputWindow("name?", "", t => calls.Add("input"));
		Run("click InputWindow/Hint/No");
		ui.ShowFadingMask(0.1f, 0.2f, () => calls.Add("mid"), () => calls.Add("end"));
		ui.ShowNumPad("7");
		ui.ShowLoadingFlower(true);
		SideHintManager.Inst.AddPost("post");
		Assert.True(Shown("NumPad") && Shown("FadingMask") && Shown("LoadingFlower") && Shown("Logo"));
		// After 3.3 seconds the fade has called mid then end, and the self-closing popups and side
		// hints are gone.
		Run("wait 3.3");
		Assert.Equal(new[] { "hint", "no", "item", "mid", "end" }, calls);
		Assert.False(Shown("NumPad") || Shown("FadingMask") || Shown("Logo") || Shown("CommonHint") || Shown("InputWindow") || Shown("1019(Clone)"));
		Assert.Empty(SideHints());
	}
}
