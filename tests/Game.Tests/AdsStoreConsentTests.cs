// The vendor SDK's rewarded video and full-screen ad, the store, the consent panels (withdrawn from
// the options' privacy menu), the location permission, the AATKit placements and analytics, driven
// through the game's own classes.
using System;
using System.IO;
using System.Linq;
using CustomAnalytics;
using StandIn.Android;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class AdsStoreConsentTests : GameTest
{
	/// <summary>
	/// Registered under the SDK's Java class name in the constructor, so the game's calls to that
	/// class land here; tests poll its VideoIconShown flag to know when the video icon is up.
	/// </summary>
	readonly AdApi adApi = new AdApi();

	public AdsStoreConsentTests() : base("MainMenu")
	{
		// Registration happens before any scene loads, so the very first SDK call the main menu
		// makes already reaches adApi and is logged in JavaRegistry.Calls.
		JavaRegistry.Register("com.adunion.sdk.AdApi", adApi);
		MainMenuController.isOpenBox = false;
		MainMenuController.isGuide = false;
		AATKitBinding.Configurations.Clear();
		AATKitBinding.Placements.Clear();
		AATKitBinding.AutoReloading.Clear();
		AATKitBinding.Shown.Clear();
		// These fields are private, so they are reset by reflection; each test then starts with
		// CluifyManager not marked initialized and with no store controller held from an earlier
		// test.
		SetStatic(typeof(CluifyManager), "isInitialized", false);
		SetStatic(typeof(IAPController), "m_StoreController", null);
	}

	/// <summary>The main menu, as its scene loads.</summary>
	static MainMenuController OpenMainMenu()
	{
		LoadScene("MainMenu");
		return Find<MainMenuController>();
	}

	/// <summary>
	/// True if any logged Java call on any class has this method name; GameTest's constructor
	/// empties the log, and some tests clear it again midway.
	/// </summary>
	static bool Called(string method)
	{
		return JavaRegistry.Calls.Any(c => c.Method == method);
	}

	/// <summary>
	/// A touch that begins, is held for exactly one frame and is then lifted, so a handler reacting
	/// to TouchPhase.Began sees it once.
	/// </summary>
	static void Touch(float x, float y)
	{
		Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		Frames();
		Input.SetTouches();
	}

	[Fact]
	public void MainMenuVideoIconPlaysWatchedVideoAndPaysOnce()
	{
		Player.RODOAccepted = true;
		int money = Player.money, gems = Player.gems;
		OpenMainMenu();
		RunUntil(() => adApi.VideoIconShown);

		// A touch in the middle of the screen must not start the video; only the touch at (100,
		// 50) calls showVideo.
		Touch(500, 500);
		Assert.False(Called("showVideo"));
		Touch(100, 50);
		Assert.True(Called("showVideo"));
		// Two frames let the reward and the opened boxes reach the balances before they are read.
		Frames(2);

		// 10000 coins and 10 gems, and two legendary boxes opened at once (their coins and gems on top).
		var prizes = Singleton<LootBoxesManager>.instance.lootBoxToOpen;
		// Expected gain is 10000 coins plus the MONEY values of both queued prizes; if the two
		// boxes rolled 300 and 0 coins, paidMoney would be money + 10300.
		int paidMoney = Player.money, paidGems = Player.gems;
		Assert.Equal(money + 10000 + MenuTest.PrizeValue(prizes, ItemType.MONEY), paidMoney);
		Assert.Equal(gems + 10 + MenuTest.PrizeValue(prizes, ItemType.DIAMONDS), paidGems);
		Assert.False(adApi.VideoIconShown);
		Assert.Equal(2, prizes.Count);
		Assert.True(MainMenuController.isOpenBox);

		// A second result for the same video must change neither balance, so the reward is paid
		// only once.
		Find<AdVedioCallBack>().handleResult("1");
		Assert.Equal(paidMoney, Player.money);
		Assert.Equal(paidGems, Player.gems);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void MainMenuFullScreenAdIsSkippedOnceAdsFree()
	{
		Player.RODOAccepted = true;
		OpenMainMenu();
		Frames();
		// With consent already given, loading the menu makes exactly one showFullAd call whose
		// second argument is "11".
		Assert.Single(JavaRegistry.Calls, c => c.Method == "showFullAd" && (string)c.Args[1] == "11");

		// The log is cleared so that the second load is judged alone; IS_ADS_FREE set to 1 must
		// stop the full-screen ad.
		JavaRegistry.Calls.Clear();
		PlayerPrefs.SetInt("IS_ADS_FREE", 1);
		OpenMainMenu();
		Frames();
		Assert.False(Called("showFullAd"));
	}

	[Fact]
	public void StoreOpensTabsShowsStorePricesAndPaysNothing()
	{
		StartupTests.StartAtMainMenu();
		int money = Player.money, gems = Player.gems;

		// Asking for the panel again with the COIN tab returns the same instance and leaves the
		// GEM tab showing: gems at alpha 1, coins panel inactive.
		var panel = UI_IAPPanel.CrateIAPPanel(UI_IAPPanel.IAPPanelTab.GEM);
		Frames(30);
		Assert.Same(panel, UI_IAPPanel.CrateIAPPanel(UI_IAPPanel.IAPPanelTab.COIN));
		Assert.Equal(1f, panel.GemsPanel.GetComponent<CanvasGroup>().alpha);
		Assert.False(panel.CoinsPanel.gameObject.activeSelf);
		Assert.Equal(1f, panel.NoAdsButton.GetComponent<CanvasGroup>().alpha);
		// The price label must match the store's own price for the product id, not a fixed text.
		Assert.Equal(StandInStore.Price("volleyball_gems2"), panel.transform.FindDeepChild("Gems2").FindDeepChild("Price").GetComponent<Text>().text);
		Assert.Equal("x40", panel.transform.FindDeepChild("Gems2").FindDeepChild("Description").GetComponent<Text>().text);
		Assert.Equal("tab_gems_active", panel.transform.FindDeepChild("Tab_Gems").GetComponent<Image>().sprite.name.Split('/').Last());

		// After 30 frames the VIP tab has faded both the gems panel and the no-ads button to alpha
		// 0.
		Click(panel.gameObject, "Tab_VIP");
		Frames(30);
		Assert.Equal(0f, panel.GemsPanel.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(0f, panel.NoAdsButton.GetComponent<CanvasGroup>().alpha);
		Assert.EndsWith(StandInStore.Price("volleyball_vip"), panel.transform.FindDeepChild("Button_VIP").FindDeepChild("Description").GetComponent<Text>().text);
		Assert.Equal("x70 000", panel.transform.FindDeepChild("Coins").GetComponent<Text>().text);

		// The VIP button only starts a charge through doCharge with 9 and the product id; nothing
		// is granted until the store reports a purchase, so coins, gems, VIP and both ad-free
		// flags stay as they were.
		Click(panel.gameObject, "Button_VIP");
		Frames(3);
		Assert.Single(JavaRegistry.Calls, c => c.Method == "doCharge" && (int)c.Args[0] == 9 && (string)c.Args[1] == "volleyball_vip");
		Assert.Equal(money, Player.money);
		Assert.Equal(gems, Player.gems);
		Assert.False(Player.vip);
		Assert.False(Player.adsDisabled_IAP);
		Assert.Equal(0, PlayerPrefs.GetInt("IS_ADS_FREE", 0));
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void StoreGrantsOnlyKnownProductsTheStoreReportsPaid()
	{
		StartupTests.StartAtMainMenu();
		var store = Find<IAPController>();
		int money = Player.money;

		// An id the game does not know grants nothing, even though the store passes it in as
		// bought.
		store.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("volleyball_unknown", ProductType.Consumable), new ProductMetadata(""))));
		Assert.Equal(money, Player.money);

		store.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("volleyball_coins2", ProductType.Consumable), new ProductMetadata(""))));
		// volleyball_coins2 pays 16000 coins; Saved() reloads the save file, so the grant was also
		// written to disk.
		Assert.Equal(money + 16000, Saved().money);

		// A declined no-ads payment leaves ads on.
		store.OnPurchaseFailed(new Product(new ProductDefinition("volleyball_noads", ProductType.NonConsumable), new ProductMetadata("")), PurchaseFailureReason.PaymentDeclined);
		Assert.False(Player.adsDisabled_IAP);
	}

	[Fact]
	public void ConsentAgreeStartsAdsAndWithdrawingAsksAgain()
	{
		OpenMainMenu();
		Frames();
		var info = Find<RODOInfoPanelController>();
		Assert.NotNull(info);
		// Without stored consent the info panel opens on its only page, and no placement exists
		// before the player agrees.
		Assert.Equal("1 / 1", info.transform.FindDeepChild("Counter").GetComponent<Text>().text);
		Assert.Empty(AATKitBinding.Placements);

		Click(info.gameObject, "AgreeButton");
		Assert.True(Saved().RODOAccepted);
		// The location permission refused (the default): Cluify asks for it (SDK level 28), then
		// starts, and the ads go without the location.
		Assert.Equal(new[] { "requestPermissions", "start" }, CluifyCalls());
		Assert.False(AATKitBinding.Configurations.First().UseGeoLocation);
		// Keys are sorted so the check does not depend on the order in which the placements were
		// created.
		Assert.Equal(new[] { "FullscreenPlacement", "RewardedVideoAd" }, AATKitBinding.Placements.Keys.OrderBy(k => k));
		Assert.Equal(AATKitConfiguration.Consent.OBTAINED, AATKitBinding.Configurations.Last().SimpleConsent);
		// One second lets the info panel close after agreeing.
		StandIn.Host.Run(1f);
		Assert.Null(Find<RODOInfoPanelController>());

		// Withdrawal goes options, then privacy, then cancel consent; the saved flag turns false
		// and the latest configuration says WITHHELD.
		Click(Find<MainMenuController>(), "UI_OptionsButton");
		Frames(30);
		Click(Find<OptionsPanelController>(), "Button_Privacy");
		Click(Find<RODOPrivacyMenu>(), "Button_CancelConsent");
		Frames();
		Assert.False(Saved().RODOAccepted);
		Assert.Equal(AATKitConfiguration.Consent.WITHHELD, AATKitBinding.Configurations.Last().SimpleConsent);
		// The info panel must come back within 2 s; a second later neither the success message nor
		// the privacy menu is left.
		RunUntil(() => Find<RODOInfoPanelController>() != null, 2f);
		StandIn.Host.Run(1f);
		Assert.Null(Find<RODOCancelConsentSucessfully>());
		Assert.Null(Find<RODOPrivacyMenu>());

		// Agreeing on the reopened panel restores OBTAINED in a new configuration.
		Click(Find<RODOInfoPanelController>().gameObject, "AgreeButton");
		Assert.True(Saved().RODOAccepted);
		Assert.Equal(AATKitConfiguration.Consent.OBTAINED, AATKitBinding.Configurations.Last().SimpleConsent);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	/// <summary>Cluify's own calls and the Activity's permission requests, in order.</summary>
	static string[] CluifyCalls()
	{
		// && binds tighter than ||, so this keeps the Activity's requestPermissions calls plus
		// every call on the Cluify class, in log order.
		return JavaRegistry.Calls.Where(c => c.ClassName == "android.app.Activity" && c.Method == "requestPermissions" || c.ClassName == "com.cluify.sdk.Cluify").Select(c => c.Method).ToArray();
	}

	[Fact]
	public void WithTheLocationGrantedAdsUseItAndCluifyStartsWithoutAsking()
	{
		// Reports the location permission as granted; Dispose clears the variable so the other
		// tests run with the refused default.
		Environment.SetEnvironmentVariable("GAME_LOCATION_PERMISSION", "granted");
		Player.RODOAccepted = true;
		OpenMainMenu();
		// Seventy frames give startup time: Cluify starts with no permission request, and the
		// first configuration turns geolocation on.
		Frames(70);
		Assert.Equal(new[] { "start" }, CluifyCalls());
		Assert.True(AATKitBinding.Configurations.First().UseGeoLocation);
	}

	public override void Dispose()
	{
		// Cleared before the base cleanup; tests in this assembly do not run in parallel, so no
		// other test sees the granted value meanwhile.
		Environment.SetEnvironmentVariable("GAME_LOCATION_PERMISSION", null);
		base.Dispose();
	}

	[Fact]
	public void ConsentIsNotAskedAgainOnceGiven()
	{
		Player.RODOAccepted = true;
		OpenMainMenu();
		Frames(70);
		Assert.Null(Find<RODOInfoPanelController>());
		// With consent stored, no info panel appears and the rewarded ad is loaded within 70
		// frames.
		Assert.True(Singleton<AdsController>.instance.RewarededAdLoaded);
	}

	[Fact]
	public void PolishConsentHasTwoStepsAndRefusingQuits()
	{
		// Polish makes consent two pages: the first agree only moves the counter to "2 / 2",
		// saving nothing and creating no placements. The next test's GameTest constructor clears
		// the language again.
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Polish");
		var info = Spawn("RODO_Info");

		Click(info, "AgreeButton");
		Assert.Equal("2 / 2", info.transform.FindDeepChild("Counter").GetComponent<Text>().text);
		Assert.False(Saved().RODOAccepted);
		Assert.Empty(AATKitBinding.Placements);

		// Disagreeing on the second page asks the application to quit and leaves consent unsaved.
		Click(info, "DisagreeButton");
		Assert.True(Application.quitRequested);
		Assert.False(Saved().RODOAccepted);
	}

	[Fact]
	public void AnalyticsCallsReachCustomEventsWithTheListenersValues()
	{
		// Each call should record one named event whose values are prefixed strings; for example,
		// OnLevelUp(7) gives Level = "Level_7".
		AnalyticsController.OnLevelUp(7);
		AnalyticsController.OnChestBuy(LootBoxType.EPIC);
		AnalyticsController.OnEndGameSinglePlayer(GameEndStatus.Lose, 2, 3);
		AnalyticsController.OnEndGameFirstXSinglePlayerGames(GameEndStatus.Win, 10);
		// Six calls but five events: the call with 11 games records nothing, while the one with 10
		// does.
		AnalyticsController.OnEndGameFirstXSinglePlayerGames(GameEndStatus.Win, 11);
		AnalyticsController.OnStartTutorial(TutorialType.TutorialServe);

		var events = UnityEngine.Analytics.Analytics.RecordedEvents;
		Assert.Equal(new[] { "Level up", "Buy chest", "End Game Single Player", "End Game First X Single Player Games", "Start Tutorial" }, events.Select(e => e.Name));
		Assert.Equal("Level_7", events[0].Parameters["Level"]);
		Assert.Equal("Chest_EPIC", events[1].Parameters["ChestType"]);
		// Values are compared in order: status, then world, then level.
		Assert.Equal(new object[] { "GameEndStatus_Lose", "WorldId_2", "LevelId_3" }, events[2].Parameters.Values);
		Assert.Equal("GameEndStatus_Win", events[3].Parameters["GameEndStatus"]);
		Assert.Equal("TutorialType_TutorialServe", events[4].Parameters["TutorialType"]);
	}
}
