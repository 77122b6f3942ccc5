/*
 * Drives the equipment screen through scripted clicks on a started game and checks the saved
 * slots, item flags, stat labels and sprites. It then covers forging from materials and enhancing
 * or evolving items, including the hint shown when materials or parts are missing. Each test
 * builds a save, starts the game with it, runs UI commands in order, and asserts on the live save
 * and the visible texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GearTests : GameTest
{
	/// <summary>
	/// Reads the item with the given uid from the running game's pack, so checks see changes made
	/// by earlier clicks.
	/// </summary>
	ItemUnit Unit(ulong uid) => GameMain.Inst.Pack[uid];

	[Fact]
	public void TappingAPackItemEquipsOrUnequipsItInItsSlotAndTheStatsFollow()
	{
		// Later asserts show 1001 and 1002 both going to the hand slot and 1101 to the hat; no
		// item here ends up in the accessory slot.
		var save = NewSave(Item(1001, 1), Item(1002, 2), Item(1101, 3), Item(2001, 4, 5));
		save.statu_str = 3;
		save.HighDmg = 1234;
		Start(save);
		Run("click Equip", "click Pack/Grid/Slot");
		Assert.Equal(S(124), Text("UI_Equip/Title"));
		Assert.Equal(1ul, Save.Equip_hand);
		Assert.Equal(Unit(1).Name, Text("Slots/W/Name"));
		Assert.True(Shown("Pack/Grid/Slot/Equ"));
		// Equipping a second hand item replaces the first, so the hand goes from uid 1 to uid 2
		// and uid 1 loses its equipped flag.
		Run("click Slot(Clone)#0", "click Slot(Clone)#1", "click Slot(Clone)#2");
		Assert.Equal((2ul, 3ul, 0ul), (Save.Equip_hand, Save.Equip_hat, Save.Equip_acc));
		Assert.False(Unit(1).Isequiped);
		Assert.True(Unit(2).Isequiped);
		Assert.Equal(S(143) + " 25", Text("St/Dmg"));
		Assert.Equal(S(144) + " 10", Text("St/Str"));
		Assert.Equal(new[] { "wp_1002", "hat_1101" }, new[] { "Hand", "Hat" }.Select(p => Find("UI_Equip/Otter/" + p).GetComponent<UISprite>().spriteName));
		Assert.Equal("hat_1101", Find("UI_Main/Otter/Hat").GetComponent<UISprite>().spriteName);
		// Tapping the equipped item again clears its slot to 0 and hides its sprite on the figure.
		Run("click Slot(Clone)#0");
		Assert.Equal(0ul, Save.Equip_hand);
		Assert.False(Unit(2).Isequiped);
		Assert.False(Shown("UI_Equip/Otter/Hand"));
		Run("click Tabs/1");
		Assert.False(Shown("UI_Equip/Pack"));
		// The status tab prints HighDmg with a thousands separator, so 1234 shows as "1,234".
		Assert.Equal((S(144) + " 3", S(152) + " 1,234"), (Text("Status/Str"), Text("Status/HighDmg")));
	}

	[Fact]
	public void ForgeWithMaterialsMakesTheItemAndUsesThemUp()
	{
		Start(NewSave(Item(2002, 1, 2), Item(2001, 2, 1)));
		Run("click Equip", "click Tabs/2");
		// A held material amount is wrapped in a green tag; after forging it turns red at 0.
		Assert.Equal("[00FF00]2[-]", Text("Forge/Grid/Item/M0/Am"));
		Run("click Forge/Grid/Item", "click ConfirmWindow/Hint/Yes");
		// Forging consumes the material stacks, leaving only the made item in the pack.
		Assert.Equal(1002, Pack.Single().ID);
		Assert.Equal("[FF0000]0[-]", Text("Forge/Grid/Item/M0/Am"));
	}

	[Fact]
	public void ForgeWithoutMaterialsOnlyShowsTheRecipeHint()
	{
		Start(NewSave());
		Run("click Equip", "click Tabs/2", "click Forge/Grid/Item");
		Assert.EndsWith(S(147), Text("CommonHint/Hint/Text"));
		// Without materials no confirm window opens, so nothing can be made.
		Assert.False(Shown("ConfirmWindow"));
		Assert.Empty(Pack);
	}

	[Fact]
	public void EnhanceUsesAPartToRaiseTheItemAndAtPlusTenEvolveRaisesItsQuality()
	{
		var save = NewSave(Item(1001, 1), new ItemAbility { ID = 1002, Uid = 2, AM = 1, Ev = 10 });
		// The record gives two parts for 1001; one enhance leaves Part at 1.
		save.itemRecord = new[] { new ItemRecord { ID = 1001, P = 2 } };
		Start(save);
		Run("click Equip", "click Tabs/3", "click Pack/Grid/Slot");
		Assert.Equal(S(184) + "100.00%", Text("En/P/Rate"));
		Assert.False(Shown("En/P/Evo"));
		// Enhancing spends one part, raises EnhanceValue from 0 to 1 and leaves the hand slot at
		// 0, so enhancing does not equip.
		Run("click En/P/Ehance", "click ConfirmWindow/Hint/Yes");
		Assert.Equal(((byte)1, 1, 0ul), (Unit(1).EnhanceValue, GameMain.Inst.GetItemRecord(1001).Part, Save.Equip_hand));
		Assert.Equal("+1 ", Text("En/P/En"));
		// The second item is already at +10, so Enhance is hidden and Evolve takes its place;
		// evolving raises QulaLv to 2 and resets the enhance level to 0.
		Run("click Slot(Clone)");
		Assert.False(Shown("En/P/Ehance"));
		Run("click En/P/Evo", "click ConfirmWindow/Hint/Yes");
		Assert.Equal((2, (byte)0), (Unit(2).QulaLv, Unit(2).EnhanceValue));
	}

	[Fact]
	public void EnhanceWithNoPartsShowsTheHint()
	{
		Start(NewSave(Item(1001, 1)));
		Run("click Equip", "click Tabs/3", "click Pack/Grid/Slot", "click En/P/Ehance");
		Assert.EndsWith(S(182), Text("CommonHint/Hint/Text"));
		Assert.Equal((byte)0, Unit(1).EnhanceValue);
	}
}
