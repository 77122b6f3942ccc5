/*
 * Unit tests for helper code: priority queue order, colour hex tags, transform helpers, language
 * persistence, JSON and XML reading, item stacking and spending, item stats and quality letters,
 * and weighted random picks. Tests that need string tables, singletons or a pack start the game
 * first; the rest run on their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LibraryTests : GameTest
{
	[Fact]
	public void PriorityQueueGivesTheLowestNumberFirstAndEqualOnesFirstInFirstOut()
	{
		var q = new PriorityQueue<string>();
		q.Enqueue("late", 5);
		q.Enqueue("a", 1);
		q.Enqueue("b", 1);
		q.Enqueue("c", 3);
		// Lowest number first; "a" and "b" tie at 1, and "a" wins because it was queued first.
		Assert.Equal("a", q.Front);
		// Reinsert moves "a" to priority 9, after "late" at 5, and Dequeue with an argument
		// removes that item wherever it sits.
		q.Reinsert("a", 9);
		Assert.Equal("c", q.Dequeue("c"));
		// The fourth Dequeue finds the queue empty and returns null instead of throwing.
		Assert.Equal(new[] { "b", "late", "a", null }, Enumerable.Range(0, 4).Select(i => q.Dequeue()));
	}

	[Fact]
	public void ColorUtilWritesATruncatedHexTag()
	{
		// Channels are scaled to 255 and truncated, so 0.5 gives 127.5, written as 127, which is
		// "7f"; the hex is lowercase inside square brackets.
		Assert.Equal("[ff7f00]", new Color(1, 0.5f, 0).ParseToHexStr());
	}

	[Fact]
	public void TransformUtilFindsHidesLabelsAndPlaysTheGlobalPressTween()
	{
		Start(NewSave());
		var parent = new GameObject("p").transform;
		var child = new GameObject("c").AddComponent<UILabel>();
		child.transform.parent = parent;
		Assert.True(parent.HasChild("c"));
		Assert.Same(child, parent.FindChildComponent<UILabel>("c"));
		child.transform.SetNGUILabel((ushort)109);
		Assert.Equal(S(109), child.text);
		// Adds a TweenScale that copies from and duration from the shared global tween and enables
		// it.
		parent.PlayerTweenScale();
		var ts = parent.GetComponent<TweenScale>();
		Assert.Equal((UI_Common.Inst.GlobalTweenScale.from, UI_Common.Inst.GlobalTweenScale.duration), (ts.from, ts.duration));
		Assert.True(ts.enabled);
		parent.HideAllChilds();
		Assert.False(child.gameObject.activeSelf);
	}

	[Fact]
	public void GameSettingKeepsTheLanguageAcrossARestart()
	{
		GameSetting.SetLanguageSetting(3);
		// The language is cached in a private static field; setting it to -1 forces the next read
		// to reload it from storage.
		typeof(GameSetting).GetField("Language", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory().FullName);
		// Pointed at an empty temporary folder, the getter finds no saved setting and returns 0;
		// restoring the real path brings back 3.
		Assert.Equal(0, GameSetting.GetLanguageSetting());
		typeof(GameSetting).GetField("Language", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Assert.Equal(3, GameSetting.GetLanguageSetting());
	}

	/// <summary>
	/// Each call makes a new empty temporary subdirectory.
	/// </summary>
	static System.IO.DirectoryInfo Directory() => System.IO.Directory.CreateTempSubdirectory();

	[Fact]
	public void DataUtilityReadsAJsonListIntoTypedRowsAndXmlIntoAnObject()
	{
		object rows = null;
		// A null entry in Content comes back as an empty string.
		Assert.True(DataUtility.DeserializeObject<StringTableData>("[{\"ID\":7,\"Content\":[\"a\",null,\"c\",\"d\"]}]", ref rows));
		var row = ((List<StringTableData>)rows).Single();
		Assert.Equal((7, "a", "", "d"), (row.ID, row.Content[0], row.Content[1], row.Content[3]));
		// A single JSON object, not a list, gives one EffectData; rows is reused as the output.
		Assert.True(DataUtility.DeserializeObject<EffectData>("{\"ID\":3,\"ParmD\":70000}", ref rows));
		Assert.Equal(70000u, ((EffectData)rows).ParmD);
		var ia = DataUtility.DeserializeObject<ItemAbility>("<ItemAbility><ID>1001</ID><Uid>5</Uid><AM>3</AM></ItemAbility>");
		// Lv is absent from the XML and comes back as 1.
		Assert.Equal((1001, 5ul, 3, 1), (ia.ID, ia.Uid, ia.AM, ia.Lv));
		// Malformed XML returns null rather than throwing.
		Assert.Null(DataUtility.DeserializeObject<ItemAbility>("<ItemAbility>"));
	}

	[Fact]
	public void ItemsStackUpToTheirStackAndAreUsedUpAcrossStacksSkippingLockedOrEquipped()
	{
		Start(NewSave(Item(2001, 1, 90), new ItemAbility { ID = 2001, Uid = 2, AM = 10, IsL = true }, new ItemAbility { ID = 1001, Uid = 3, AM = 1, IsE = true }));
		// A stack caps at 99, so asking for 500 gives 99.
		Assert.Equal(99, ItemManager.CreateItem(2001, 500).Amount);
		Assert.True(ItemManager.AddItem(ItemManager.CreateItem(2001, 20)));
		// Adding 20 to the stack of 90 fills it to 99 and puts the other 11 in a new stack; the
		// locked stack of 10 is not touched.
		Assert.Equal(new[] { 99, 10, 1, 11 }, Pack.Select(i => i.Amount));
		// 99 + 10 + 11 = 120 in all; the true flag leaves out the locked 10, giving 110.
		Assert.Equal((120, 110), (ItemManager.GetItemTotaly(2001), ItemManager.GetItemTotaly(2001, true)));
		ItemManager.UseItemTotaly(2001, 105, true);
		// Using 105 takes 99 from the first stack and 6 from the 11, and the emptied stack leaves
		// the pack.
		Assert.Equal(new[] { 10, 1, 5 }, Pack.Select(i => i.Amount));
		ItemManager.UseItemTotaly(2001, 6, true);
		// Only 5 unlocked remain, so asking for 6 uses nothing and the total stays 10 + 5 = 15.
		Assert.Equal(15, ItemManager.GetItemTotaly(2001));
		// With the flag the equipped 1001 is skipped and 0 means not found.
		Assert.Equal((0ul, 3ul), (ItemManager.FindItemByID(1001, true), ItemManager.FindItemByID(1001)));
		Assert.False(ItemManager.AddItem(ItemManager.CreateItem(2602, 30)));
		// Adding 2602 returns false, but the 30 are counted into Crystal instead of the pack.
		Assert.Equal(30, Save.Crystal);
		// Uses one from the locked stack of 10 and returns the 9 left.
		Assert.Equal(9, ItemManager.UseItem(2));
		Assert.True(ItemManager.DeleteItem(3));
		Assert.False(ItemManager.CheckHasItem(1001));
	}

	[Fact]
	public void ItemUnitStatsGrowWithEnhanceAndQualityAndQualityLettersFollowTheBoundaries()
	{
		Start(NewSave());
		var iu = new ItemUnit(new ItemAbility { ID = 1002, Ev = 5, Lv = 2, AM = 1 });
		// Expected stats for item 1002 at +5 and quality 2.
		Assert.Equal((100, 6, 8, 4), (iu.GetDmg(), iu.GetStr(), iu.GetCri(), iu.GetCriRate()));
		Assert.Equal("+5 " + GameMain.GetColorDifine(2).ParseToHexStr() + S(1002), iu.Name);
		// Each value sits at or just below a quality boundary, so 699 is still E and 700 is
		// already D.
		Assert.Equal(new[] { "E", "D", "C", "B", "A", "S", "SS", "SSS" }, new[] { 699, 700, 800, 1200, 1300, 1400, 1450, 1495 }.Select(ItemUnit.LevelQuality));
	}

	[Fact]
	public void WeightedDrawsNeverPickARowOfWeightZero()
	{
		var rows = new List<EffectData> { new EffectData(), new EffectData { ParmC = 3 }, new EffectData() };
		// Only the middle row has a nonzero ParmC weight, so 50 draws all pick index 1.
		Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(1, CommonFunction.RandEffectIndexParmC(rows)));
	}
}
