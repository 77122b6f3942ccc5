/*
 * Covers the store and monster book: counting known monsters, buying market offers with crystals
 * or a video, renewing offers after ten minutes, weighted gacha draws, the rates panel, and in-app
 * purchases that fail unpaid or bring crystals when processed. Market builds the save most market
 * tests share.
 */
using System;
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>
	/// Offers 30 to 34 with 34 already bought and a current timestamp, so no renewal happens at
	/// start.
	/// </summary>
	static PlayerSaveData Market(int crystal)
	{
		var save = NewSave();
		save.Crystal = crystal;
		save.marketTicks = DateTime.Now.Ticks;
		save.marketSaves = new[] { 30, 31, 32, 33, 34 }.Select(id => new MarketSave { ID = (ushort)id, Buyed = id == 34 }).ToArray();
		return save;
	}

	[Fact]
	public void MonsterBookCountsKnownMonstersAndShowsOnlyTheirCards()
	{
		var save = NewSave();
		save.illaSave = new[] { new IllaSaves { ID = 1, k = 2 } };
		Start(save);
		Run("click Illu");
		// One known monster out of six.
		Assert.Equal("1/6", Text("UI_Illa/Counter"));
		Assert.Equal(new[] { 149, 150, 151 }.Select(i => S((uint)i)), new[] { "l1", "l2", "l3" }.Select(l => Text("T/" + l)));
		Run("click T/lv1/I");
		Assert.Equal((S(3001), S(156) + " 1"), (Text("UI_Illa/Hint/Name"), Text("UI_Illa/Hint/Stage")));
		var pic = Find("Monster/Pic").GetComponent<UISprite>();
		Assert.Equal(("slime1", true), (pic.spriteName, pic.atlas != null));
		Run("click T/lv3/I");
		Assert.Contains("[FFFF00]" + S(157), SideHints());
	}

	[Fact]
	public void MarketBuysWithCrystalsOrVideosAndRefusesTooFewCrystals()
	{
		Start(Market(5));
		Run("click Store", "click Market/Grid/Item", "click ConfirmWindow/Hint/Yes");
		// The first offer costs 4 of the 5 crystals, leaving 1, and gives 5 of item 2001.
		Assert.Equal((1, 2001, 5), (Save.Crystal, Pack[0].ID, Pack[0].Amount));
		Assert.Equal(S(139), Text("Market/Grid/Item/Statu"));
		// With 1 crystal left the next offer is refused with a hint and the pack is unchanged.
		Run("click Market/Grid/Item(Clone)#0", "click ConfirmWindow/Hint/Yes");
		Assert.Contains("[FFFF00]" + S(137), SideHints());
		Assert.Single(Pack);
		// The video path completes after a 1.2 second wait, adds 2003 and marks offer 32 bought.
		Run("click Market/Grid/Item(Clone)#1", "click ConfirmWindow/Hint/Yes", "wait 1.2");
		Assert.Equal(2003, Pack.Last().ID);
		Assert.True(Save.marketSaves.Single(m => m.ID == 32).Buyed);
	}

	[Fact]
	public void MarketRenewsFiveDistinctOffersAfterTenMinutes()
	{
		var save = Market(0);
		// An 11-minute-old timestamp is past the ten minutes, so opening the store renews the
		// offers.
		save.marketTicks = DateTime.Now.AddMinutes(-11).Ticks;
		Start(save);
		Run("click Store");
		Assert.Equal(5, Save.marketSaves.Select(m => m.ID).Distinct().Count());
		Assert.All(Save.marketSaves, m => Assert.Contains(m.ID, DataTableManager.GetMarketGroup().Select(e => e.ID)));
		Assert.DoesNotContain(Save.marketSaves, m => m.Buyed);
		// The countdown right after renewal shows between 09:50 and 10:00.
		Assert.Matches(@"^(09:5\d|10:00) " + S(140), Text("UI_Store/Time"));
	}

	[Fact]
	public void GachaDrawsAWeightedItemOfItsQualityForCrystalsOrAVideo()
	{
		var save = NewSave();
		save.Crystal = 8;
		Start(save);
		Run("click Store", "click Player/Gacha", "click ConfirmWindow/Hint/Yes");
		int drawn = Pack.Sum(i => i.Amount);
		// One draw spends all 8 crystals.
		Assert.Equal(0, Save.Crystal);
		Assert.True(drawn > 0);
		Run("click Player/GachaVideo", "click ConfirmWindow/Hint/Yes", "wait 1.2");
		Assert.True(Pack.Sum(i => i.Amount) > drawn);
		var gacha = DataTableManager.GetEffectGroup(1);
		// Every drawn item matches a row of gacha group 1 by ID and quality.
		Assert.All(Pack, i => Assert.Contains(gacha, e => e.ParmA == i.ID && e.ParmD == i.QulaLv));
		// With 0 crystals the draw is refused with a hint.
		Run("click Player/Gacha", "click ConfirmWindow/Hint/Yes");
		Assert.Contains("[FFFF00]" + S(137), SideHints());
	}

	[Fact]
	public void RatesPanelListsEachGachaItemWithPercentagesAddingUpTo100()
	{
		Start(NewSave());
		Run("click Store", "click UI_Store/Rates");
		// Each line is a percentage; the first is 30 and they sum to 100 within two decimals over
		// six items.
		var rates = Text("RatePanel/Scroll View/Rate").Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(r => float.Parse(r.TrimEnd('%'))).ToList();
		Assert.Equal(30f, rates[0]);
		Assert.Equal(100f, rates.Sum(), 2);
		Assert.Equal(6, Text("RatePanel/Scroll View/Item").Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
		Run("click RatePanel/Back");
		Assert.False(Shown("RatePanel"));
	}

	[Fact]
	public void InAppItemShowsNameAndPriceAndAPurchaseComesBackUnpaid()
	{
		Start(NewSave());
		Run("click Store");
		Assert.Equal((S(4001), "$0.99"), (Text("Iap/Name"), Text("Iap/Price")));
		Run("click UI_Store/Iap");
		// The purchase fails and is logged, the loading flower is hidden, and no crystals are
		// given.
		Assert.Contains(logs, l => l.StartsWith("OnPurchaseFailed"));
		Assert.False(Shown("LoadingFlower"));
		Assert.Equal(0, Save.Crystal);
	}

	[Fact]
	public void APaidPurchaseBrings650Crystals()
	{
		Start(NewSave());
		Run("click Store");
		// Processing this product directly gives 650 crystals and updates the store label.
		IapManager.Inst.ProcessPurchase(new PurchaseEventArgs(new Product("oac_iap_item_20", ProductType.Consumable)));
		Assert.Equal((650, "650"), (Save.Crystal, Text("UI_Store/Cry")));
	}
}
