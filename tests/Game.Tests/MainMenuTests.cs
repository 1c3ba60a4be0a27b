// The main menu: its tabs, the player card and the development hub, back, the video reward, the
// chest badge and the currency buttons.
using StandIn.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Tests that start on the main menu, with a player who has given the data consent (its panel stays away).</summary>
public abstract class MenuTest : GameTest
{
	protected MenuTest() : base("MainMenu")
	{
		MainMenuController.isOpenBox = false;
		MainMenuController.isGuide = false;
		Player.RODOAccepted = true;
	}

	/// <summary>The device's back key, pressed and released.</summary>
	protected static void Back()
	{
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		Input.ReleaseKey(KeyCode.Escape);
		StandIn.Host.Run(0.5f);
	}
}

public class MainMenuTests : MenuTest
{

	static GameObject StartScene(string prefab)
	{
		GameObject scene = Spawn(prefab);
		StandIn.Host.Run(0.5f);
		return scene;
	}

	static GameObject StartMainMenu()
	{
		return StartScene("Scenes/MainMenu/MainMenu");
	}

	static void Click(GameObject root, string child)
	{
		root.transform.FindDeepChild(child).GetComponent<Button>().onClick.Invoke();
	}

	static Text Label(GameObject root, string child)
	{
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
		Assert.True(Tab(menu, "UI_CareerButton").IsActive);
		Assert.NotNull(Find<UI_StoryModeController>());
		Assert.Null(Find<UI_LootboxMenu>());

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
		RunUntil(() => ActiveScene == "PlayerDevelopmentScene", 3f);

		GameObject scene = StartScene("Scenes/PlayerDevelopmentScene/PlayerDevelopment");
		Click(scene, "UI_BackButton");
		RunUntil(() => ActiveScene == "MainMenu", 3f);

		StartMainMenu();
		Assert.False(Application.quitRequested);
		Back();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void VideoIconRewardGivesCoinsGemsAndTwoLegendaryChestsAndTheMenuReopensOnTheChestTab()
	{
		StartMainMenu();
		StandIn.Host.Run(1f);
		AdApi ads = (AdApi)JavaRegistry.Find("com.adunion.sdk.AdApi");
		Assert.True(ads.VideoIconShown);

		Input.SetTouches(new Touch { position = new Vector2(ads.IconX + 1, ads.IconY + 1), phase = TouchPhase.Began });
		Frames(1);
		Input.SetTouches();
		RunUntil(() => ActiveScene == "OpeningLootBoxes", 3f);
		// The chests' own prizes are granted too.
		Assert.True(Player.money >= 500 + 10000);
		Assert.True(Player.gems >= 5 + 10);
		Assert.Equal(new[] { LootBoxType.LEGENDARY, LootBoxType.LEGENDARY },
			Singleton<LootBoxesManager>.instance.lootBoxToOpen.ConvertAll(x => x.lootBoxType));

		for (int reveal = 0; reveal < 2; reveal++)
		{
			string opened = ActiveScene;
			GameObject panel = StartScene("Scenes/OpeningLootBoxes/LotteryEndPanel");
			StandIn.Host.Run(2f);
			Click(panel, "OkButton");
			Frames(2);
		}
		RunUntil(() => ActiveScene == "MainMenu", 3f);

		StandIn.Host.Run(0.5f);
		GameObject menu = Find<MainMenuController>().gameObject;
		Assert.True(Tab(menu, "UI_ChestsButton").IsActive);
		Assert.NotNull(Find<UI_LootboxMenu>());
		Assert.False(Singleton<Globals>.instance.returnedFromOpeningChest);
	}

	[Fact]
	public void ChestBadgeCountsTheChestsAndClearsSavedWhenTheTabIsOpened()
	{
		Singleton<LootBoxesManager>.instance.AddLootBoxToInventory(LootBoxType.COMMON);
		Singleton<LootBoxesManager>.instance.AddLootBoxToInventory(LootBoxType.EPIC);
		GameObject menu = StartMainMenu();
		StandIn.Host.Run(1f);
		Transform badge = menu.transform.FindDeepChild("UI_ChestsButton").FindDeepChild("NotificationObject(Clone)");
		Assert.Equal("2", Label(badge.gameObject, "NotificationPanelText").text);
		Assert.Equal(82f, badge.GetComponent<RectTransform>().anchoredPosition.y, 1);
		Assert.Equal(2, Player.chestsButtonNotifications);

		Click(menu, "UI_ChestsButton");
		StandIn.Host.Run(1f);
		Assert.True(badge.GetComponent<RectTransform>().anchoredPosition.y <= 0f);
		StandIn.Host.Reset("MainMenu");
		Assert.Equal(0, Player.chestsButtonNotifications);
	}

	[Fact]
	public void CurrencyButtonFollowsEveryChangeAndOpensTheCoinShop()
	{
		GameObject menu = StartMainMenu();
		Assert.Equal("500", Label(menu, "CoinsValueText").text);
		Assert.Equal("5", Label(menu, "GemsValueText").text);

		PlayerCurrency.AddMoney(250);
		PlayerCurrency.ConsumeGems(2);
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(40);
		Assert.Equal("850", Label(menu, "CoinsValueText").text);
		Assert.Equal("5", Label(menu, "GemsValueText").text);

		Click(menu, "UI_CurrencyButton");
		Frames(2);
		UI_IAPPanel shop = Find<UI_IAPPanel>();
		Assert.True(shop.CoinsPanel.gameObject.activeSelf);
		Assert.False(shop.GemsPanel.gameObject.activeSelf);
	}

	[Fact]
	public void HubShowsTheNameAndOpensSkillsOutfitsAndSuperPowers()
	{
		Player.playerName = "Ada";
		GameObject scene = StartScene("Scenes/PlayerDevelopmentScene/PlayerDevelopment");
		Text title = Label(scene, "UI_TitlePanel");
		Assert.Equal("Ada", title.text);

		Click(scene, "UI_OutfitsButton");
		StandIn.Host.Run(1f);
		Assert.NotNull(Find<OutfitsPanel.UI_OutfitsPanel>());
		Assert.Equal("Outfits", title.text);
		Assert.Equal(0f, scene.transform.FindDeepChild("UIPlayerDataPanel").GetComponent<CanvasGroup>().alpha);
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
		Assert.Empty(StandIn.Host.Exceptions);
	}
}
