// Loot boxes: earning chests into slots, the chest tab's slots and their unlock by server time or
// coins, opening and the prize, the reveal scene, the chest shop, and the drop/info files' checks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LootBoxTests : MenuTest
{

	/// <summary>
	/// Every helper and test reaches the loot boxes through this singleton.
	/// </summary>
	static LootBoxesManager Manager => Singleton<LootBoxesManager>.instance;

	/// <summary>A date as the server sends it, some seconds back from now.</summary>
	static string ServerTime(double secondsAgo = 0)
	{
		// Local time in the server's text form with invariant digits; secondsAgo 100 gives the
		// moment 100 s before now.
		return DateTime.Now.AddSeconds(-secondsAgo).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	/// <summary>A chest an earlier session left in a slot; with startedAgo its unlock timer runs.</summary>
	static LootBoxInInventory Keep(int slotId, LootBoxType type, double? startedAgo = null, bool ready = false, bool fallen = true)
	{
		// With neither startedAgo nor ready the chest stays unstarted; ready with no startedAgo
		// starts its timer at now. The start time and the last known server time are set to the
		// same moment, so the elapsed time reads as startedAgo.
		var chest = new LootBoxInInventory(slotId, type) { isReadyToOpen = ready, chestHaveFallenOnLog = fallen };
		if (startedAgo != null || ready)
		{
			chest.ClickToStartTimerToOpenLootBox(ServerTime(startedAgo ?? 0), 0);
			chest.SetLastKnownServerTime(ServerTime(startedAgo ?? 0));
		}
		Player.lootBoxesInInventory.lootBoxes.Add(chest);
		// Saved so the chest survives the StandIn.Host.Reset reloads the tests use.
		Singleton<UserPreferences>.instance.Save();
		return chest;
	}

	static List<LootBoxInInventory> Chests => Player.lootBoxesInInventory.lootBoxes;

	static void SetMoney(int money)
	{
		// Adding the difference sets the balance exactly; from 500, SetMoney(10) adds -490.
		PlayerCurrency.AddMoney(money - PlayerCurrency.Money);
	}

	/// <summary>The chest tab, opened on the main menu.</summary>
	static GameObject ChestTab()
	{
		// Two frames let the chest tab build its slots before it is looked up.
		Click(StartMainMenu(), "UI_ChestsButton");
		Frames(2);
		return Find<UI_LootboxMenu>().gameObject;
	}

	static LootBoxSlot Slot(int id)
	{
		// Single fails unless exactly one slot on screen has the id.
		return UnityEngine.Object.FindObjectsOfType<LootBoxSlot>().Single(s => s.slotId == id);
	}

	static ChestOnSlot ChestOn(int id)
	{
		return Slot(id).chestSpawnPoint.GetComponentInChildren<ChestOnSlot>();
	}

	static string Label(Component label, string child)
	{
		return label.transform.Find(child).GetComponent<Text>().text;
	}

	static void Press(LootBoxSlot slot)
	{
		// A down and an up with null event data make one press; the chest popup opens on this
		// pair.
		slot.OnPointerDown(null);
		slot.OnPointerUp(null);
	}

	/// <summary>The one action button of the open chest popup.</summary>
	static ChestPopupButton PopupButton => Find<ChestShopPopupController>().GetComponentInChildren<ChestPopupButton>();

	/// <summary>Seeds the roll so that the next chests of these types give prizes the check allows.</summary>
	static void SeedRolls(Func<ItemInfo, bool> allowed, params LootBoxType[] types)
	{
		// Tries seeds 1, 2, 3 and so on. For each, it rolls one item per type in the given order
		// and keeps the first seed where every item passes. It then sets that seed again, so the
		// real opening draws the same sequence and gets the same prizes, provided it rolls the
		// types in that order with no other draw in between.
		for (int seed = 1; ; seed++)
		{
			UnityEngine.Random.InitState(seed);
			if (types.All(t => allowed(Manager.GetRandomItemInLootBox(t))))
			{
				UnityEngine.Random.InitState(seed);
				return;
			}
		}
	}

	/// <summary>Diamonds or cards: a prize that leaves the coins (and the level) as they were.</summary>
	static bool GivesNoCoins(ItemInfo item)
	{
		// && binds before ||, so this means diamonds, or any item type that lies from
		// CARD_SKIN_NORMAL to CARD_SKIN_LEGENDARY in the enum's order.
		return item.itemType == ItemType.DIAMONDS || item.itemType >= ItemType.CARD_SKIN_NORMAL && item.itemType <= ItemType.CARD_SKIN_LEGENDARY;
	}

	[Fact]
	public void EarnedChestTakesFirstFreeSlotAndTheVipSlotOnlyForAVip()
	{
		// Slot 2 is taken, so new chests go to 1, then 3, then 4, and a fifth is refused: a
		// non-VIP has four slots.
		Keep(2, LootBoxType.COMMON);

		Assert.True(Manager.AddLootBoxToInventory(LootBoxType.EPIC));
		Assert.True(Manager.AddLootBoxToInventory(LootBoxType.LEGENDARY));
		Assert.True(Manager.AddLootBoxToInventory(LootBoxType.COMMON));
		Assert.False(Manager.AddLootBoxToInventory(LootBoxType.EPIC));

		StandIn.Host.Reset("MainMenu");
		// The list keeps insertion order, so the kept slot-2 chest comes first.
		Assert.Equal(new[] { (2, LootBoxType.COMMON), (1, LootBoxType.EPIC), (3, LootBoxType.LEGENDARY), (4, LootBoxType.COMMON) },
			Chests.Select(x => (x.slotId, x.lootBoxType)));

		ChestTab();
		Assert.Equal(new[] { 1, 2, 3, 4 }, UnityEngine.Object.FindObjectsOfType<LootBoxSlot>().Select(x => x.slotId).OrderBy(x => x));

		// After VIP is saved and the game reloaded, slot 0 takes one more LEGENDARY, and the next
		// chest is refused.
		Player.vip = true;
		Singleton<UserPreferences>.instance.Save();
		StandIn.Host.Reset("MainMenu");
		Assert.True(Manager.AddLootBoxToInventory(LootBoxType.LEGENDARY));
		Assert.False(Manager.AddLootBoxToInventory(LootBoxType.LEGENDARY));
		Assert.Equal(0, Chests.Last().slotId);
		ChestTab();
		Assert.Equal(LootBoxType.LEGENDARY, ChestOn(0).lootBoxType);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void SlotsShowTheirChestsStateAndANewChestFallsOnce()
	{
		// The using declaration stops the server when the test ends.
		using var server = new GameServer();
		Keep(1, LootBoxType.COMMON, ready: true);
		Keep(2, LootBoxType.EPIC, startedAgo: 100);
		Keep(3, LootBoxType.LEGENDARY, fallen: false);

		ChestTab();
		// A chest kept with fallen false starts above y = 1000 and lands at y = 0; after a reload
		// its flag is saved as true and it sits at 0 at once.
		Assert.True(ChestOn(3).GetComponent<RectTransform>().anchoredPosition.y > 1000, "the new chest falls from above");
		GameServer.FramesUntil(() => Slot(2).state == LootBoxSlot.State.CountingTime);
		StandIn.Host.Run(1.5f);

		Assert.Equal(LootBoxSlot.State.ReadyToOpen, Slot(1).state);
		Assert.True(Slot(1).readyToOpenIndicator.gameObject.activeSelf);
		Assert.Equal(LootBoxType.COMMON, ChestOn(1).lootBoxType);

		// EPIC opens in 1800 s (EPIC_INFO RANGE_1); 100 s have gone.
		Assert.True(Slot(2).lootboxUnlockTimer.gameObject.activeSelf);
		// 1800 − 100 = 1700 s, with slack for the seconds the test has taken so far.
		Assert.InRange(Slot(2).lootboxUnlockTimer.Time, 1690, 1700);
		// About 1700 s is 28 min 20 s, so the label starts with "28:".
		Assert.StartsWith("28:", Label(Slot(2).lootboxUnlockTimer, "Time"));

		// A timer already runs, so the third chest offers opening for coins (LEGENDARY: 120).
		Assert.Equal(LootBoxSlot.State.ToOpenWithMoney, Slot(3).state);
		Assert.Equal("120", Label(Slot(3).unlockLootboxSlotMoney, "Price"));
		Assert.Equal("Unlock chest", Label(Slot(3).unlockLootboxSlotMoney, "Title"));
		Assert.Equal(0f, ChestOn(3).GetComponent<RectTransform>().anchoredPosition.y);
		Assert.True(ChestOn(3).GetComponent<CanvasGroup>().alpha >= 1f);

		Assert.Equal(LootBoxSlot.State.Empty, Slot(4).state);
		Assert.Null(ChestOn(4));
		Assert.False(Slot(4).unlockLootboxSlotTime.gameObject.activeSelf);
		Assert.EndsWith("SlotToOpenWithMoney", Slot(3).bottomIndicator.GetComponent<Image>().sprite.name);

		StandIn.Host.Reset("MainMenu");
		Assert.True(Chests.Single(x => x.slotId == 3).chestHaveFallenOnLog);
		ChestTab();
		Assert.Equal(0f, ChestOn(3).GetComponent<RectTransform>().anchoredPosition.y);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void UnlockButtonStartsOneChestsCountdownFromServerTime()
	{
		using var server = new GameServer();
		Keep(1, LootBoxType.COMMON);
		Keep(2, LootBoxType.EPIC);
		ChestTab();
		Assert.Equal(LootBoxSlot.State.ToOpenWithTime, Slot(1).state);
		// An unstarted COMMON shows its full 300 s as "5min 0s".
		Assert.Equal("5min 0s", Label(Slot(1).unlockLootboxSlotTime, "Time"));

		Press(Slot(1));
		Assert.Equal("5min 0s", PopupButton.timeText.text);
		PopupButton.GetComponent<Button>().onClick.Invoke();
		GameServer.FramesUntil(() => Slot(1).state == LootBoxSlot.State.CountingTime);

		// The countdown is taken from the server's time, so it starts at 298–300 s.
		Assert.InRange(Slot(1).lootboxUnlockTimer.Time, 298, 300);
		Assert.Equal(LootBoxSlot.State.ToOpenWithMoney, Slot(2).state);
		Assert.Equal("60", Label(Slot(2).unlockLootboxSlotMoney, "Price"));
		// A second chest cannot start its timer while one runs, so the call returns false and the
		// chest is offered for coins instead.
		Assert.False(Manager.ClickOnLootBoxToStartTimerToOpenLootBox(2, null, null));

		StandIn.Host.Reset("MainMenu");
		LootBoxInInventory started = Chests.Single(x => x.slotId == 1);
		Assert.True(started.isClickedOnLootBoxToStartTimer);
		// Right after the start, both stored times are the same, and the start lies within 10 s of
		// the local clock.
		Assert.Equal(started.dateTimeStartClickOnLootBox, started.lastKnownServerTime);
		Assert.InRange((DateTime.Now - DateTime.Parse(started.dateTimeStartClickOnLootBox)).TotalSeconds, -1, 10);
		Assert.False(Chests.Single(x => x.slotId == 2).isClickedOnLootBoxToStartTimer);

		// With the server down, asking whether the countdown is over shows the connection problem.
		server.Stop();
		// With the server stopped, the tab's time request fails and the connection-problem panel
		// must appear.
		ChestTab();
		GameServer.FramesUntil(() => Find<NoInternetPanelManager>() != null);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void CountdownEndsWithTheServersTimeAndTheChestBecomesReady()
	{
		using var server = new GameServer();
		// 297 s gone of 300 leaves 1–3 s. The test waits for the shown time to drop, then for the
		// ready state, and then checks that readiness was saved.
		Keep(1, LootBoxType.COMMON, startedAgo: 297);
		ChestTab();
		GameServer.FramesUntil(() => Slot(1).state == LootBoxSlot.State.CountingTime);
		int shown = Slot(1).lootboxUnlockTimer.Time;
		Assert.InRange(shown, 1, 3);

		GameServer.FramesUntil(() => Slot(1).lootboxUnlockTimer.Time < shown);
		GameServer.FramesUntil(() => Slot(1).state == LootBoxSlot.State.ReadyToOpen);
		Assert.True(Slot(1).readyToOpenIndicator.gameObject.activeSelf);
		Assert.Empty(StandIn.Host.Exceptions);

		StandIn.Host.Reset("MainMenu");
		Assert.True(Chests.Single().isReadyToOpen);
	}

	[Fact]
	public void ReadyChestOpensForNoCoinsAndGoesToTheReveal()
	{
		Keep(1, LootBoxType.COMMON, ready: true);
		SetMoney(0);
		ChestTab();
		Press(Slot(1));
		// A ready chest opens for free, shown as "Open", so it works even with zero coins.
		Assert.Equal("Open", PopupButton.priceText.text.Trim());

		// Seeded to roll 50 coins: after the reload the balance is 0 + 50, the chest is gone and
		// one COMMON is counted as opened.
		SeedRolls(item => item.itemType == ItemType.MONEY && item.value == 50, LootBoxType.COMMON);
		PopupButton.GetComponent<Button>().onClick.Invoke();
		LootBoxOpenStatus opened = Manager.lootBoxToOpen.Single();
		Assert.Equal(LootBoxType.COMMON, opened.lootBoxType);
		Assert.Equal(ItemType.MONEY, opened.item.itemType);
		Assert.True(MainMenuController.isOpenBox);
		RunUntil(() => ActiveScene == "OpeningLootBoxes");
		Assert.Empty(StandIn.Host.Exceptions);
		StandIn.Host.Reset("MainMenu");
		Assert.Empty(Chests);
		Assert.Equal(50, Player.money);
		Assert.Equal(1u, Player.howManyTimesOpenedLootBoxTypes.GetHowManyTimesOpened(LootBoxType.COMMON));
	}

	[Fact]
	public void ChestNotReadyOpensForCoinsOrSendsToTheCoinShop()
	{
		using var server = new GameServer();
		// EPIC: 1800 s for 60 coins, half gone, so 30 coins; COMMON not started: 20 coins.
		Keep(1, LootBoxType.EPIC, startedAgo: 900);
		Keep(2, LootBoxType.COMMON);
		ChestTab();
		GameServer.FramesUntil(() => Slot(1).state == LootBoxSlot.State.CountingTime);
		Assert.Equal(LootBoxSlot.State.ToOpenWithMoney, Slot(2).state);

		Press(Slot(2));
		// The balance of 500 − 20 = 480 shows that only the price was taken, since the seeded
		// prize adds no coins.
		Assert.Equal("Buy for 20", PopupButton.priceText.text);
		SeedRolls(GivesNoCoins, LootBoxType.COMMON);
		PopupButton.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(480, Player.money);
		Assert.Equal(1, Chests.Single().slotId);
		RunUntil(() => ActiveScene == "OpeningLootBoxes");

		// OK on the reveal goes back to the chest tab.
		Click(Find<LotteryEndController>(), "OkButton");
		RunUntil(() => Find<UI_LootboxMenu>() != null);
		GameServer.FramesUntil(() => Slot(1).state == LootBoxSlot.State.CountingTime);
		// With 10 coins, which is short of 30, buying opens the coin shop; the balance and the
		// chest stay.
		SetMoney(10);
		Press(Slot(1));
		// Just under 900 s left: the price steps by the minute, so it still shows 30.
		Frames(2);
		Assert.Equal("Buy for 30", PopupButton.priceText.text);
		PopupButton.GetComponent<Button>().onClick.Invoke();
		RunUntil(() => Find<UI_IAPPanel>() != null, 1f);
		Assert.Equal(10, Player.money);
		Assert.Single(Chests);

		// With 500 coins the same chest opens for 30, leaving 470, and the inventory is empty.
		SetMoney(500);
		Frames(30);
		Press(Slot(1));
		SeedRolls(GivesNoCoins, LootBoxType.EPIC);
		PopupButton.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(470, Player.money);
		Assert.Empty(Chests);
		RunUntil(() => ActiveScene == "OpeningLootBoxes");
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void ServerTimeRepliesReachTheirCallerWhenAReplyAsksAgainOrTheChestWasOpenedMeanwhile()
	{
		using var server = new GameServer();
		Keep(1, LootBoxType.COMMON, startedAgo: 100);
		Keep(2, LootBoxType.EPIC, startedAgo: 100);
		List<int> replies = new List<int>();
		// The first reply's callback sends a request for slot 2 from inside itself; both replies
		// must arrive, in the order 1, 2.
		Manager.SendRequestTime(slot => { replies.Add(slot); Manager.SendRequestTime(replies.Add, null, 2); }, null, 1);
		GameServer.FramesUntil(() => replies.Count == 2);

		Manager.SendRequestTime(replies.Add, null, 1);
		// A request for slot 1 still gets its reply although chest 1 is opened before the reply
		// comes back; the request with no slot then replies for slot 2, the only chest left.
		Manager.ClickOnLootBoxToGetPrize(1, true, 0);
		GameServer.FramesUntil(() => replies.Count == 3);
		Manager.SendRequestTime(replies.Add, null);
		GameServer.FramesUntil(() => replies.Count == 4);
		Assert.Equal(new[] { 1, 2, 1, 2 }, replies);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void RollFollowsTheDropTableChances()
	{
		// A fixed seed makes the 20000 rolls repeatable; the bounds allow ±2 % for the 40 % and 30
		// % items and ±1 % for the 5 % item.
		UnityEngine.Random.InitState(7);
		List<ItemInfo> rolls = Enumerable.Range(0, 20000).Select(_ => Manager.GetRandomItemInLootBox(LootBoxType.COMMON)).ToList();

		// COMMON_DROP: MONEY_1 40 %, MONEY_2 30 %, RANDOM_SKIN_NORMAL_1 5 %.
		Assert.InRange(rolls.Count(x => x.itemType == ItemType.MONEY && x.value == 50) / 20000f, 0.38f, 0.42f);
		Assert.InRange(rolls.Count(x => x.itemType == ItemType.MONEY && x.value == 100) / 20000f, 0.28f, 0.32f);
		Assert.InRange(rolls.Count(x => x.itemType == ItemType.RANDOM_SKIN_NORMAL) / 20000f, 0.04f, 0.06f);

		LootBoxInfo common = Manager.GetLootBoxType(LootBoxType.COMMON);
		// Rolls are on a scale of 10000: 4000 is still the first 40 % band (50 coins), 4001
		// already falls in the second (100 coins), and 10000 gives the normal skin.
		Assert.Equal(50, common.GetRandomItemInLootBox(4000).value);
		Assert.Equal(100, common.GetRandomItemInLootBox(4001).value);
		Assert.Equal(ItemType.RANDOM_SKIN_NORMAL, common.GetRandomItemInLootBox(10000).itemType);
	}

	[Fact]
	public void PrizesAreAddedAndAnOwnedSkinPaysItsAlternativeCoins()
	{
		int? skinId = null;
		// Each grant returns true; skinId stays null for prizes that are not skins.
		Assert.True(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.MONEY, 1, 100, 0), ref skinId));
		Assert.True(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.DIAMONDS, 1, 3, 0), ref skinId));
		Assert.True(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.CARD_SKIN_NORMAL, 1, 2, 0), ref skinId));
		Assert.True(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.CARD_SKIN_SPECIAL, 1, 4, 0), ref skinId));
		Assert.True(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.CARD_SKIN_LEGENDARY, 1, 1, 0), ref skinId));
		Assert.True(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.XP, 1, 20, 0), ref skinId));
		Assert.Null(skinId);

		// The first grant of skin 12 returns true and reports 12; the second returns false because
		// the skin is owned, and its 400 alternative coins are paid instead.
		Assert.True(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.CONST_SKIN, 1, 12, 400), ref skinId));
		Assert.Equal(12, skinId);
		Assert.False(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.CONST_SKIN, 1, 12, 400), ref skinId));

		// A random legendary skin reports which skin it picked through skinId.
		Assert.True(Manager.AddPrizeToPlayer(new ItemInfo(ItemType.RANDOM_SKIN_LEGENDARY, 1, 0, 1000), ref skinId));
		int legendary = skinId.Value;
		Assert.Equal(SkinType.LEGENDARY, Singleton<SkinsManager>.instance.GetSkin(legendary).skinType);

		StandIn.Host.Reset("MainMenu");
		// 500 at the start, plus 100 from the prize, plus the duplicate skin's 400; gems are 5 +
		// 3.
		Assert.Equal(500 + 100 + 400, Player.money);
		Assert.Equal(5 + 3, Player.gems);
		Assert.Equal((2, 4, 1), (Player.cardsSkinNormal, Player.cardsSkinSpecial, Player.cardsSkinLegendary));
		Assert.Equal(20, Player.xp.GetXp());
		Assert.True(Player.skins.IsOwned(12));
		Assert.True(Player.skins.IsOwned(legendary));
	}

	static LootBoxOpenStatus Status(ItemType type, int value, bool granted = true, int? skinId = null, int alternative = 0)
	{
		// A queued EPIC result; granted false stands for a skin already owned, whose alternative
		// coins the reveal shows.
		return new LootBoxOpenStatus(LootBoxType.EPIC, new ItemInfo(type, 100, value, alternative), granted, skinId);
	}

	static GameObject RevealPanel()
	{
		// One frame lets the panel show the next prize.
		Frames();
		return Find<LotteryEndController>().gameObject;
	}

	[Fact]
	public void RevealShowsEachQueuedPrizeThenReturnsToTheChestTab()
	{
		// The reveal shows the first prize, removes it from the queue (one is left), sets
		// returnedFromOpeningChest and records "Open chest".
		Manager.lootBoxToOpen.Add(Status(ItemType.MONEY, 50));
		Manager.lootBoxToOpen.Add(Status(ItemType.CONST_SKIN, 12, granted: false, skinId: 12, alternative: 400));
		LoadScene("OpeningLootBoxes");

		GameObject panel = RevealPanel();
		Assert.Equal("50 coins", Label(panel.transform, "Item_Text"));
		Assert.EndsWith("MoneyBar", panel.transform.Find("Stripe").GetComponent<Image>().sprite.name);
		Assert.True(Singleton<Globals>.instance.returnedFromOpeningChest);
		Assert.Single(Manager.lootBoxToOpen);
		Assert.Contains(UnityEngine.Analytics.Analytics.RecordedEvents, e => e.Name == "Open chest");

		Click(panel, "OkButton");
		// After the first OK the scene stays, because a prize is still queued.
		Assert.Equal("OpeningLootBoxes", ActiveScene);

		panel = RevealPanel();
		SkinData skin = Singleton<SkinsManager>.instance.GetSkin(12);
		Assert.Equal("New outfit", Label(panel.transform, "Item_Text"));
		Assert.Equal(skin.GetTranslatedNameTag(), Label(panel.transform, "Item_SecondText"));
		Assert.Equal(skin.lootBoxImage.Split('/').Last(), panel.transform.Find("ItemImage").GetComponent<Image>().sprite.name);
		Assert.True(panel.transform.Find("AlternativePrize").gameObject.activeSelf);
		Assert.Equal("400", Label(panel.transform.Find("AlternativePrize"), "AlternativePrize_Value"));
		// 2.5 s lets the alternative prize fade in to alpha 1, checked to 2 decimal places.
		StandIn.Host.Run(2.5f);
		Assert.Equal(1f, panel.transform.Find("AlternativePrize").GetComponent<CanvasGroup>().alpha, 2);

		Click(panel, "OkButton");
		// OK on the last prize goes back to MainMenu with the chest tab open and the flag cleared.
		RunUntil(() => ActiveScene == "MainMenu");
		Frames(2);
		Assert.NotNull(Find<UI_LootboxMenu>());
		Assert.False(Singleton<Globals>.instance.returnedFromOpeningChest);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void EveryPrizeEachChestCanDropShowsOnTheReveal()
	{
		// Every item of every chest's drop list is granted and queued, so each kind of prize must
		// show a text and a stripe sprite.
		foreach (LootBoxType type in new[] { LootBoxType.COMMON, LootBoxType.EPIC, LootBoxType.LEGENDARY })
			foreach (ItemInfo item in Manager.GetLootBoxType(type).itemsInfo)
			{
				int? skinId = null;
				bool? granted = Manager.AddPrizeToPlayer(item, ref skinId);
				Manager.lootBoxToOpen.Add(new LootBoxOpenStatus(type, item, granted, skinId));
			}
		int prizes = Manager.lootBoxToOpen.Count;
		LoadScene("OpeningLootBoxes");

		for (int shown = 0; shown < prizes; shown++)
		{
			GameObject panel = RevealPanel();
			Assert.False(string.IsNullOrEmpty(Label(panel.transform, "Item_Text")));
			Assert.NotNull(panel.transform.Find("Stripe").GetComponent<Image>().sprite);
			Click(panel, "OkButton");
		}
		RunUntil(() => ActiveScene == "MainMenu");
	}

	[Fact]
	public void ShopBundleIsPaidOnceRolledAndRevealedOrSendsToTheCoinShop()
	{
		GameObject tab = ChestTab();
		Assert.Equal("100", Label(tab.transform.FindDeepChild("CommonChest"), "UI_PriceText"));
		Transform bundle = tab.transform.FindDeepChild("Bundle");
		// With 500 coins the 1000-coin bundle opens the coin shop and queues nothing.
		Assert.Equal("1000", Label(bundle, "UI_PriceText"));

		bundle.GetComponentInChildren<Button>().onClick.Invoke();
		Assert.Equal("Buy for 1000", PopupButton.priceText.text);
		PopupButton.GetComponent<Button>().onClick.Invoke();
		RunUntil(() => Find<UI_IAPPanel>() != null, 1f);
		Assert.Equal(500, Player.money);
		Assert.Empty(Manager.lootBoxToOpen);

		SetMoney(2000);
		Frames(30);
		bundle.GetComponentInChildren<Button>().onClick.Invoke();
		// The bundle rolls COMMON, EPIC and LEGENDARY in that order; seeded for prizes without
		// coins, so 2000 − 1000 leaves 1000.
		SeedRolls(GivesNoCoins, LootBoxType.COMMON, LootBoxType.EPIC, LootBoxType.LEGENDARY);
		PopupButton.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(new[] { LootBoxType.COMMON, LootBoxType.EPIC, LootBoxType.LEGENDARY }, Manager.lootBoxToOpen.Select(x => x.lootBoxType));
		Assert.True(Manager.lootBoxToOpen.All(x => x.grantItem == true));
		RunUntil(() => ActiveScene == "OpeningLootBoxes");
		Assert.Empty(StandIn.Host.Exceptions);
		StandIn.Host.Reset("MainMenu");
		Assert.Equal(1000, Player.money);
	}

	// ---- the loot_boxes files: LootBoxesLoader refuses a bad one as it says

	const string Range1 = "[RANGE_1]\nmin=0\nmax=2\ntime_to_open=300\nmoney_open_price=20\n";

	[Fact]
	public void InfoWithoutBuyPriceOrWithBrokenRangesLeavesThatChestOut()
	{
		// COMMON lacks money_buy_price; EPIC's second range starts at 4 after the first ends at 2,
		// leaving 3 uncovered. Both chests are left out, while LEGENDARY keeps its shipped file.
		Override("COMMON_INFO", "[INFO]\n" + Range1);
		Override("EPIC_INFO", "[INFO]\nmoney_buy_price=100\n" + Range1 + "[RANGE_2]\nmin=4\nmax=9\ntime_to_open=600\nmoney_open_price=40\n");

		Assert.Null(Manager.GetLootBoxType(LootBoxType.COMMON));
		Assert.Null(Manager.GetLootBoxType(LootBoxType.EPIC));
		Assert.NotNull(Manager.GetLootBoxType(LootBoxType.LEGENDARY));
	}

	[Fact]
	public void RangesEndAtTheFirstBadSectionAHalfRangeIsOneCountAndInfoWithoutRangesLeavesThatChestOut()
	{
		// RANGE_2 lacks money_open_price, so COMMON's ranges stop after RANGE_1 even though
		// RANGE_3 is complete; a count of 15 still gets RANGE_1's 300 s and 20 coins.
		Override("COMMON_INFO", "[INFO]\nmoney_buy_price=100\n" + Range1 + "[RANGE_2]\nmin=3\nmax=9\ntime_to_open=600\n"
			+ "[RANGE_3]\nmin=10\nmax=20\ntime_to_open=900\nmoney_open_price=60\n");
		// INFO with no range at all leaves EPIC out.
		Override("EPIC_INFO", "[INFO]\nmoney_buy_price=100\n");
		// RANGE_2 with only min=3 becomes 3..3, and RANGE_3 with only max=4 becomes 4..4, so both
		// stay and 3 opens in 600 s.
		Override("LEGENDARY_INFO", "[INFO]\nmoney_buy_price=100\n" + Range1 + "[RANGE_2]\nmin=3\ntime_to_open=600\nmoney_open_price=40\n"
			+ "[RANGE_3]\nmax=4\ntime_to_open=900\nmoney_open_price=60\n");
		LootBoxInfo common = Manager.GetLootBoxType(LootBoxType.COMMON);
		Assert.Single(common.timeRanges);
		Assert.Equal(300, common.GetTimeToOpenBox(15));
		Assert.Equal(20, common.GetMoneyOpenPrice(15));

		Assert.Null(Manager.GetLootBoxType(LootBoxType.EPIC));
		Assert.Equal(new[] { (0, 2), (3, 3), (4, 4) }, Manager.GetLootBoxType(LootBoxType.LEGENDARY).timeRanges.Select(r => (r.min, r.max)));
		Assert.Equal(600, Manager.GetLootBoxType(LootBoxType.LEGENDARY).GetTimeToOpenBox(3));
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void DropListOfAnItemTypeEndsAtItsFirstBadSection()
	{
		// MONEY_2 lacks alternative_prize, so the money list ends after MONEY_1; the diamond, XP
		// and const-skin sections shown are not kept either. Chances are stored ×100 and cut off:
		// 50 becomes 5000, and 12.345 becomes 1234.
		Override("COMMON_DROP",
			"[MONEY_1]\nchance_to_drop=50\nvalue=10\nalternative_prize=0\n" +
			"[MONEY_2]\nchance_to_drop=20\nvalue=20\n" +
			"[MONEY_3]\nchance_to_drop=20\nvalue=30\nalternative_prize=0\n" +
			"[DIAMONDS_1]\nchance_to_drop=0.004\nvalue=1\nalternative_prize=0\n" +
			"[DIAMONDS_2]\nchance_to_drop=10\nvalue=2\nalternative_prize=0\n" +
			"[XP_1]\nchance_to_drop=10\nvalue=-1\nalternative_prize=0\n" +
			"[CONST_SKIN_1]\nchance_to_drop=10\nvalue=999\nalternative_prize=0\n" +
			"[CARD_SKIN_NORMAL_1]\nchance_to_drop=12.345\nvalue=2\nalternative_prize=0\n");

		LootBoxInfo common = Manager.GetLootBoxType(LootBoxType.COMMON);
		Assert.Equal(new[] { (ItemType.MONEY, 5000, 10), (ItemType.CARD_SKIN_NORMAL, 1234, 2) },
			common.itemsInfo.Select(x => (x.itemType, x.chanceToDrop, x.value)));
		// The chances sum to 62.34 %: a roll past them gives the last item.
		Assert.Equal(ItemType.CARD_SKIN_NORMAL, common.GetRandomItemInLootBox(9000).itemType);
	}
}
