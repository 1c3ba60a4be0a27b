// The main menu: its tabs, the player card and the development hub, back, the video reward, the
// chest badge and the currency buttons.
using System.Linq;
using StandIn.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Tests that start on the main menu, with a player who has given the data consent (its panel stays away).</summary>
public abstract class MenuTest : GameTest
{
	protected MenuTest() : base("MainMenu")
	{
		// Static fields keep their values between tests in the same process, so these flags are
		// reset here, before the base constructor's scene is used by any test.
		MainMenuController.isOpenBox = false;
		MainMenuController.isGuide = false;
		Player.RODOAccepted = true;
	}

	/// <summary>Loads a scene as the game does and lets it settle; the root object holding T.</summary>
	protected static GameObject StartScene<T>(string scene, float seconds = 0.5f) where T : Component
	{
		// The wait lets the scene's start-up run before the lookup; the root of T's object is
		// returned so the tests' FindDeepChild lookups can reach every element under it.
		LoadScene(scene);
		StandIn.Host.Run(seconds);
		return Find<T>().transform.root.gameObject;
	}

	/// <summary>
	/// The main menu's root is the object that holds MainMenuController.
	/// </summary>
	protected static GameObject StartMainMenu() => StartScene<MainMenuController>("MainMenu");

	/// <summary>
	/// The development hub's root is the object that holds UITitlePanel.
	/// </summary>
	protected static GameObject StartPlayerDevelopment() => StartScene<UITitlePanel>("PlayerDevelopmentScene");

	/// <summary>The coins (MONEY) or gems (DIAMONDS) the queued chest prizes paid.</summary>
	internal static int PrizeValue(System.Collections.Generic.List<LootBoxOpenStatus> prizes, ItemType type)
	{
		// Only prizes of the given item type are summed; an empty list or no match gives 0. For
		// example, MONEY prizes of 300 and 200 with one DIAMONDS prize give 500 for MONEY.
		return prizes.FindAll(x => x.item.itemType == type).Sum(x => x.item.value);
	}

	/// <summary>The device's back key, pressed and released.</summary>
	protected static void Back()
	{
		Input.PressKey(KeyCode.Escape);
		// The key is held for one frame so a per-frame input check sees it down before it is
		// released; the half second after lets the resulting transition finish.
		Frames(1);
		Input.ReleaseKey(KeyCode.Escape);
		StandIn.Host.Run(0.5f);
	}
}

public class MainMenuTests : MenuTest
{

	static Text Label(GameObject root, string child)
	{
		// The child is found by name at any depth below the root, and its Text is returned.
		return root.transform.FindDeepChild(child).GetComponent<Text>();
	}

	static OverlayButtonAnimator Tab(GameObject menu, string name)
	{
		return menu.transform.FindDeepChild(name).GetComponent<OverlayButtonAnimator>();
	}

	[Fact]
	public void TabsSwitchBetweenTheWorldsAndTheChests()
	{
		GameObject menu = StartMainMenu();
		// The menu opens on the career tab, showing the story mode and no chest menu.
		Assert.True(Tab(menu, "UI_CareerButton").IsActive);
		Assert.NotNull(Find<UI_StoryModeController>());
		Assert.Null(Find<UI_LootboxMenu>());

		// Each tab switch replaces the other tab's content, so the two panels are never found at
		// once.
		Click(menu, "UI_ChestsButton");
		StandIn.Host.Run(0.5f);
		Assert.True(Tab(menu, "UI_ChestsButton").IsActive);
		Assert.False(Tab(menu, "UI_CareerButton").IsActive);
		Assert.NotNull(Find<UI_LootboxMenu>());
		Assert.Null(Find<UI_StoryModeController>());

		Click(menu, "UI_CareerButton");
		StandIn.Host.Run(0.5f);
		Assert.True(Tab(menu, "UI_CareerButton").IsActive);
		Assert.NotNull(Find<UI_StoryModeController>());
		Assert.Null(Find<UI_LootboxMenu>());
	}

	[Fact]
	public void PlayerCardOpensTheDevelopmentSceneWhoseBackReturnsAndBackOnTheMenuQuits()
	{
		GameObject menu = StartMainMenu();
		Click(menu, "UI_PlayerCard");
		// Both the scene name and the hub's title panel must be present before the back button can
		// be clicked.
		RunUntil(() => ActiveScene == "PlayerDevelopmentScene" && Find<UITitlePanel>() != null, 3f);

		Click(Find<UITitlePanel>().transform.root.gameObject, "UI_BackButton");
		RunUntil(() => ActiveScene == "MainMenu" && Find<MainMenuController>() != null, 3f);
		StandIn.Host.Run(0.5f);
		// The quit flag is checked before the back key so the later true comes from that key on
		// the main menu alone.
		Assert.False(Application.quitRequested);
		Back();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void VideoIconRewardGivesCoinsGemsAndTwoLegendaryChestsAndTheMenuReopensOnTheChestTab()
	{
		StartMainMenu();
		StandIn.Host.Run(1f);
		// The ad SDK object is looked up in JavaRegistry by its Java class name; its icon must be
		// shown after a second on the menu.
		AdApi ads = (AdApi)JavaRegistry.Find("com.adunion.sdk.AdApi");
		Assert.True(ads.VideoIconShown);

		// The touch lands one unit inside the icon's reported corner, and clearing touches on the
		// next frame makes it a single tap.
		Input.SetTouches(new Touch { position = new Vector2(ads.IconX + 1, ads.IconY + 1), phase = TouchPhase.Began });
		Frames(1);
		Input.SetTouches();
		// The list is the manager's own queue, so the wait below sees chests as the reward adds
		// them.
		var prizes = Singleton<LootBoxesManager>.instance.lootBoxToOpen;
		RunUntil(() => prizes.Count == 2, 3f);
		// The chests' own prizes are granted too.
		Assert.Equal(new[] { LootBoxType.LEGENDARY, LootBoxType.LEGENDARY }, prizes.ConvertAll(x => x.lootBoxType));
		// The player starts with 500 coins and 5 gems; the reward adds 10000 and 10, plus whatever
		// the two chests paid. If the chests paid 300 coins, 10800 is expected.
		Assert.Equal(500 + 10000 + PrizeValue(prizes, ItemType.MONEY), Player.money);
		Assert.Equal(5 + 10 + PrizeValue(prizes, ItemType.DIAMONDS), Player.gems);

		RunUntil(() => ActiveScene == "OpeningLootBoxes", 3f);
		// Each of the two chests gets 2 seconds to reveal before its OK button is pressed.
		for (int reveal = 0; reveal < 2; reveal++)
		{
			StandIn.Host.Run(2f);
			Click(Find<LotteryEndController>(), "OkButton");
			Frames(2);
		}
		RunUntil(() => ActiveScene == "MainMenu" && Find<MainMenuController>() != null, 3f);
		Frames(2);

		GameObject menu = Find<MainMenuController>().gameObject;
		Assert.True(Tab(menu, "UI_ChestsButton").IsActive);
		Assert.NotNull(Find<UI_LootboxMenu>());
		// The flag set for the return from opening chests must be cleared once the menu has
		// reopened on the chest tab.
		Assert.False(Singleton<Globals>.instance.returnedFromOpeningChest);
	}

	[Fact]
	public void ChestBadgeCountsTheChestsAndClearsSavedWhenTheTabIsOpened()
	{
		// The chests are added before the menu loads, so its badge starts with a count of 2.
		Singleton<LootBoxesManager>.instance.AddLootBoxToInventory(LootBoxType.COMMON);
		Singleton<LootBoxesManager>.instance.AddLootBoxToInventory(LootBoxType.EPIC);
		GameObject menu = StartMainMenu();
		StandIn.Host.Run(1f);
		Transform badge = menu.transform.FindDeepChild("UI_ChestsButton").FindDeepChild("NotificationObject(Clone)");
		Assert.Equal("2", Label(badge.gameObject, "NotificationPanelText").text);
		// A shown badge sits at y 82, checked to one decimal; after the tab opens it moves to 0 or
		// below.
		Assert.Equal(82f, badge.GetComponent<RectTransform>().anchoredPosition.y, 1);
		Assert.Equal(2, Player.chestsButtonNotifications);

		Click(menu, "UI_ChestsButton");
		StandIn.Host.Run(1f);
		Assert.True(badge.GetComponent<RectTransform>().anchoredPosition.y <= 0f);
		// Reading the count after the host's reset checks that the clearing remains, not only the
		// badge's movement.
		StandIn.Host.Reset("MainMenu");
		Assert.Equal(0, Player.chestsButtonNotifications);
	}

	[Fact]
	public void CurrencyButtonFollowsEveryChangeAndOpensTheCoinShop()
	{
		GameObject menu = StartMainMenu();
		// The labels start from the player's 500 coins and 5 gems.
		Assert.Equal("500", Label(menu, "CoinsValueText").text);
		Assert.Equal("5", Label(menu, "GemsValueText").text);

		PlayerCurrency.AddMoney(250);
		PlayerCurrency.ConsumeGems(2);
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(40);
		// 850 is 100 above 500 + 250, and the gems stay at 5 although 2 were consumed, so the
		// labels are expected to reflect the experience call as well as the two direct changes.
		Assert.Equal("850", Label(menu, "CoinsValueText").text);
		Assert.Equal("5", Label(menu, "GemsValueText").text);

		Click(menu, "UI_CurrencyButton");
		Frames(2);
		UI_IAPPanel shop = Find<UI_IAPPanel>();
		// The currency button opens the shop on its coins panel, not its gems panel.
		Assert.True(shop.CoinsPanel.gameObject.activeSelf);
		Assert.False(shop.GemsPanel.gameObject.activeSelf);
	}

	[Fact]
	public void HubShowsTheNameAndOpensSkillsOutfitsAndSuperPowers()
	{
		// The name is set before the scene loads, so the title shows it from the start.
		Player.playerName = "Ada";
		GameObject scene = StartPlayerDevelopment();
		Text title = Label(scene, "UI_TitlePanel");
		Assert.Equal("Ada", title.text);

		Click(scene, "UI_OutfitsButton");
		StandIn.Host.Run(1f);
		Assert.NotNull(Find<OutfitsPanel.UI_OutfitsPanel>());
		// While a section is open, the title shows the section's name and the player data panel is
		// hidden by alpha 0.
		Assert.Equal("Outfits", title.text);
		Assert.Equal(0f, scene.transform.FindDeepChild("UIPlayerDataPanel").GetComponent<CanvasGroup>().alpha);
		// The back key closes the section and gives the title back the player's name.
		Back();
		StandIn.Host.Run(1f);
		Assert.Equal("Ada", title.text);

		Click(scene, "UI_SkillsButton");
		StandIn.Host.Run(1f);
		Assert.NotNull(Find<SkillUpgradeBarsController>());
		Assert.Equal("Skills", title.text);
		Back();

		Click(scene, "UI_SuperPowersButton");
		StandIn.Host.Run(1f);
		Assert.NotNull(Find<UI_SuperPowersPanel>());
		// Any exception raised by the host during the whole walk through the hub fails the test
		// here.
		Assert.Empty(StandIn.Host.Exceptions);
	}
}
