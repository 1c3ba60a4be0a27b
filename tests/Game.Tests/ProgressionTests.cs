// Meta-progression: experience and level-up, the level-up popup and level label, skills, outfits,
// and the worlds with their saved progress.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressionTests : MenuTest
{
	/// <summary>A new start on the same device: every object goes, the saved files stay.</summary>
	static void Restart(string scene)
	{
		StandIn.Host.Reset(scene);
	}

	/// <summary>
	/// Finds a named child anywhere under root and returns its Text label.
	/// </summary>
	static Text Label(GameObject root, string child)
	{
		return root.transform.FindDeepChild(child).GetComponent<Text>();
	}

	[Fact]
	public void ExperienceCarriesOverLevelsAndPaysEachLevelsRewards()
	{
		// level_2 costs 40 and level_3 70 (PlayerExp): 120 xp passes both and keeps 10.
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(120);

		RewardsLevelUp rewards = Singleton<Globals>.instance.rewardsLevelUp;
		// Both level-ups are reported as one reward, from level 1 to 3, with money, diamonds,
		// chests and powers summed across the two levels.
		Assert.Equal(1, rewards.previousLevel);
		Assert.Equal(3, rewards.currentLevel);
		Assert.Equal(225, rewards.totalMoney);
		Assert.Equal(4, rewards.totalDiamonds);
		Assert.Equal(new[] { LootBoxType.COMMON, LootBoxType.COMMON }, rewards.lootBoxes.Select(x => x.lootBoxType));
		// Every reward chest is marked granted at the moment the experience is added.
		Assert.True(rewards.lootBoxes.All(x => x.granted));
		Assert.Equal(new[] { SuperPowers.SuperPower.FasterMovement, SuperPowers.SuperPower.RestoreStamina }, rewards.unlockedSuperPowers);
		Assert.Equal(CardRewardType.Special, rewards.cardsReward.type);
		Assert.Equal(2, rewards.cardsReward.cardsAmount);

		// Restarting reloads everything from the saved files, so the checks below prove the level,
		// the experience left over and the rewards were written to disk.
		Restart("MainMenu");
		Assert.Equal(3, Player.xp.GetCurrentLevel());
		Assert.Equal(10, Player.xp.GetXp());
		// A new profile starts with 500 money and 5 gems, so these are the start values plus the
		// level-up rewards.
		Assert.Equal(500 + 225, Player.money);
		Assert.Equal(5 + 4, Player.gems);
		Assert.Equal(2, Player.cardsSkinSpecial);
		// The two common chests from the level-ups land in the chest inventory.
		Assert.Equal(2, Player.lootBoxesInInventory.lootBoxes.Count);
	}

	[Fact]
	public void LevelsWithoutTheirOwnSectionUnlockTheirPowersAndAOneLevelSkillGivesItsStartValue()
	{
		// With only a default section costing 100 per level, every level above 1 uses it; the
		// MovementSpeed override gives the skill a single price and a start and end value.
		Override("PlayerExp", "[default]\nexp=100\nloot_boxes_type=1\nloot_boxes_chance=100\n");
		Override("MovementSpeed", "[info]\nprice_1=2\n[groundVelocity]\nstart_value=0.3\nend_value=1.5\n");

		// 300 experience at 100 per level passes levels 2, 3 and 4, leaving level 4 with none
		// over, and the reward lists one power for each of those levels.
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(300);
		Assert.Equal(4, Player.xp.GetCurrentLevel());
		Assert.Equal(new[] { SuperPowers.SuperPower.FasterMovement, SuperPowers.SuperPower.RestoreStamina, SuperPowers.SuperPower.FakeBalls },
			Singleton<Globals>.instance.rewardsLevelUp.unlockedSuperPowers);

		float speedBefore = GroundVelocity();
		Player.playerSkills.SetSkillLevel(SkillTypes.MovementSpeed, 1);
		// Speed is compared as a difference so the base value of the other stats doesn't matter;
		// level 1 of the skill adds its start value of 0.3.
		Assert.Equal(0.3f, GroundVelocity() - speedBefore, 3);
	}

	[Fact]
	public void LevelUpPopupShowsTheRewardsOnTheMenuAndRestoresTheMusicWhenClosed()
	{
		// Four chests are added before the level-up so the level's chest finds no free slot and is
		// shown greyed out below.
		for (int i = 0; i < 4; i++) Singleton<LootBoxesManager>.instance.AddLootBoxToInventory(LootBoxType.COMMON);
		// 40 experience is exactly the level 2 cost, so the player goes from level 1 to 2 with
		// nothing left over.
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(40);

		StartMainMenu();
		NewLevelPopUp popup = Find<NewLevelPopUp>();
		GameObject panel = popup.gameObject;
		// Opening the popup takes the pending rewards, leaving the field null.
		Assert.Null(Singleton<Globals>.instance.rewardsLevelUp);
		// The big label starts at the old level and the small one shows the new level; the big one
		// switches to 2 during the animation awaited below.
		Assert.Equal("1", Label(panel, "BigLevelText").text);
		Assert.Equal("2", Label(panel, "SmallLevelText").text);
		Assert.Equal("+100", Label(panel, "CoinsPrizeText").text);
		Assert.Equal("+2", Label(panel, "GemsPrizeText").text);
		Assert.Equal("+1", Label(panel, "BagsPrizeText").text);
		Image bag = panel.transform.FindDeepChild("BagImage").GetComponent<Image>();
		Assert.Equal("COMMON", bag.sprite.name);
		// The UIGrayScale material marks a chest that couldn't be stored because every slot was
		// full.
		Assert.Equal("UIGrayScale", bag.material.name);
		Assert.True(panel.transform.FindDeepChild("SkillUnlocked").gameObject.activeSelf);
		Assert.Equal("FasterMovement", panel.transform.FindDeepChild("SkillImage").GetComponent<Image>().sprite.name);
		Assert.False(panel.transform.FindDeepChild("CardsReward").gameObject.activeSelf);

		AudioController audio = Singleton<AudioController>.instance;
		// While the popup shows, the background music is lowered to 0.2 and passed through the
		// low-pass filter.
		RunUntil(() => Label(panel, "BigLevelText").text == "2", 2f);
		Assert.Equal(0.2f, audio.background.volume, 3);
		Assert.True(audio.GetComponent<AudioLowPassFilter>().enabled);

		Click(panel, "OkButton");
		// == is used because Unity reports a destroyed component as equal to null.
		RunUntil(() => popup == null, 2f);
		// Half a second more lets the music return to full volume with the filter off after the
		// popup closes.
		StandIn.Host.Run(0.5f);
		Assert.Equal(1f, audio.background.volume, 3);
		Assert.False(audio.GetComponent<AudioLowPassFilter>().enabled);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void LevelUpPopupShowsCardsWhenTheLevelUnlocksNoPowerAndANewChestInColour()
	{
		// Starting at level 6 makes the next level-up one that unlocks no power, so the popup
		// shows a card reward instead of a skill.
		Player.xp.SetCurrentLevel(6);
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(230);

		StartMainMenu();
		GameObject panel = Find<NewLevelPopUp>().gameObject;
		Assert.False(panel.transform.FindDeepChild("SkillUnlocked").gameObject.activeSelf);
		Assert.True(panel.transform.FindDeepChild("CardsReward").gameObject.activeSelf);
		Assert.Contains("1", Label(panel, "CardsRewardText").text);
		Assert.Equal("Legendary", panel.transform.FindDeepChild("CardIcon").GetComponent<Image>().sprite.name);
		// With chest slots free here the chest keeps a colour material; ?. keeps the check from
		// throwing when no material is set.
		Assert.NotEqual("UIGrayScale", panel.transform.FindDeepChild("BagImage").GetComponent<Image>().material?.name);
	}

	[Fact]
	public void PlayerCardShowsLevelProgressToTheNextAndName()
	{
		Player.playerName = "Ada";
		// 40 reaches level 2 and the further 35 fills half of that level's 70-point cost, so the
		// progress slider reads 0.5.
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(40 + 35);
		// Clears the pending level-up rewards that adding the experience stored.
		Singleton<Globals>.instance.rewardsLevelUp = null;

		GameObject menu = StartMainMenu();
		Assert.Equal("2", Label(menu, "PlayerLevelText").text);
		Assert.Equal(0.5f, menu.transform.FindDeepChild("PlayerLevelProgress").GetComponent<Slider>().value, 3);
		Assert.Equal("Ada", Label(menu, "PlayerNameText").text);
	}

	static float GroundVelocity()
	{
		// Builds a throwaway PlayersFactory and reads the base ground velocity it computes from
		// the current skills, so tests can compare before and after an upgrade.
		return new GameObject().AddComponent<PlayersFactory>().LoadPlayerStatistics(Player.playerSkills).groundVelocity.BaseValue;
	}

	[Fact]
	public void SkillUpgradeSpendsGemsRaisesTheLevelAndTheStatUntilTheTopLevel()
	{
		Player.gems = 30;
		Player.playerSkills.SetSkillLevel(SkillTypes.MovementSpeed, 3);
		float speedBefore = GroundVelocity();
		GameObject scene = StartPlayerDevelopment();

		Click(scene, "UI_SkillsButton");
		StandIn.Host.Run(1f);
		GameObject skills = Find<SkillUpgradeBarsController>().gameObject;
		// Ten skill bars are shown, one per skill.
		Assert.Equal(10, skills.GetComponentsInChildren<SkillUpgradeBar>().Length);
		GameObject speed = skills.transform.FindDeepChild("SkillBar_MovementSpeed").gameObject;
		GameObject serve = skills.transform.FindDeepChild("SkillBar_ServePower").gameObject;
		// One upgrade point is shown per skill level, three here, and the next upgrade of
		// MovementSpeed costs 9 gems.
		Assert.Equal(3, speed.transform.FindDeepChild("UpgradePoints").childCount);
		Assert.Equal("9", Label(speed, "GemPrice").text);
		// A skill never upgraded shows no points and the first-level price of 2.
		Assert.Equal(0, serve.transform.FindDeepChild("UpgradePoints").childCount);
		Assert.Equal("2", Label(serve, "GemPrice").text);

		Click(speed, "UpgradeButton");
		Frames(1);
		// 30 gems minus the 9-gem price leaves 21, and the next upgrade to level 5 costs 12.
		Assert.Equal(21, Player.gems);
		Assert.Equal(4, speed.transform.FindDeepChild("UpgradePoints").childCount);
		Assert.Equal("12", Label(speed, "GemPrice").text);
		Click(speed, "UpgradeButton");
		StandIn.Host.Run(0.5f);
		// 21 minus 12 leaves 9 gems; level 5 is the top level, so the button is disabled and faded
		// out.
		Assert.Equal(9, Player.gems);
		Assert.Equal(5, speed.transform.FindDeepChild("UpgradePoints").childCount);
		Assert.False(speed.transform.FindDeepChild("UpgradeButton").GetComponent<Button>().interactable);
		Assert.Equal(0f, speed.transform.FindDeepChild("UpgradeButton").GetComponent<CanvasGroup>().alpha, 2);

		// MovementSpeed moves groundVelocity from 0.3 (level 1) to 1.5 (level 5): 0.9 at level 3.
		Assert.Equal(0.6f, GroundVelocity() - speedBefore, 3);

		// Going back closes the skill panel and shows the player data panel at full alpha again.
		Back();
		Assert.Null(Find<SkillUpgradeBarsController>());
		Assert.Equal(1f, scene.transform.FindDeepChild("UIPlayerDataPanel").GetComponent<CanvasGroup>().alpha);

		Restart("MainMenu");
		// The level and the gems spent are read back from the saved files after the restart.
		Assert.Equal(5, Player.playerSkills.GetSkill(SkillTypes.MovementSpeed).currentLevel);
		Assert.Equal(9, Player.gems);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void SkillUpgradeWithTooFewGemsOpensTheGemShopAndKeepsTheLevel()
	{
		// One gem is below the 2-gem price of a first ServePower upgrade.
		Player.gems = 1;
		GameObject scene = StartPlayerDevelopment();
		Click(scene, "UI_SkillsButton");
		StandIn.Host.Run(1f);

		// The upgrade can't be paid for, so the shop opens on its gems tab and neither the gems
		// nor the skill change.
		Click(Find<SkillUpgradeBarsController>().transform.FindDeepChild("SkillBar_ServePower").gameObject, "UpgradeButton");
		Frames(2);
		UI_IAPPanel shop = Find<UI_IAPPanel>();
		Assert.NotNull(shop);
		Assert.True(shop.GemsPanel.gameObject.activeSelf);
		Assert.False(shop.CoinsPanel.gameObject.activeSelf);
		Assert.Equal(1, Player.gems);
		// GetSkill gives null for a skill that was never upgraded.
		Assert.Null(Player.playerSkills.GetSkill(SkillTypes.ServePower));
	}

	static GameObject Tile(GameObject outfits, string grid, int index)
	{
		return outfits.transform.FindDeepChild(grid).GetChild(index).gameObject;
	}

	static string Background(GameObject tile)
	{
		// Returns null when the tile has no sprite.
		return tile.GetComponent<Image>().sprite?.name;
	}

	[Fact]
	public void OutfitsAreWornBoughtWithCardsOrShowTheMissingCards()
	{
		// A new profile owns skins 2 and 3 and wears 2; normal skins cost 5 cards, special ones 10.
		Player.cardsSkinNormal = 7;
		Player.cardsSkinSpecial = 3;
		GameObject scene = StartPlayerDevelopment();
		Click(scene, "UI_OutfitsButton");
		StandIn.Host.Run(1f);
		GameObject outfits = Find<OutfitsPanel.UI_OutfitsPanel>().gameObject;
		// The three grids hold 8 normal, 6 special and 4 legendary outfit tiles, in that order of
		// skins.
		Assert.Equal(8, outfits.transform.FindDeepChild("NormalOutfitsGrid").childCount);
		Assert.Equal(6, outfits.transform.FindDeepChild("SpecialOutfitsGrid").childCount);
		Assert.Equal(4, outfits.transform.FindDeepChild("LegendaryOutfitsGrid").childCount);
		GameObject skin1 = Tile(outfits, "NormalOutfitsGrid", 0), skin2 = Tile(outfits, "NormalOutfitsGrid", 1), skin3 = Tile(outfits, "NormalOutfitsGrid", 2);
		// tile_on marks the worn skin and tile_owned an owned one; owned tiles hide their price.
		Assert.Equal("tile_on", Background(skin2));
		Assert.Equal("tile_owned", Background(skin3));
		Assert.False(skin3.transform.FindDeepChild("Price").gameObject.activeSelf);
		// Unowned tiles show the cards held over the price, 7 of 5 normal cards and 3 of 10
		// special ones.
		Assert.Equal("7/5", Label(skin1, "PriceText").text);
		Assert.Equal("3/10", Label(Tile(outfits, "SpecialOutfitsGrid", 0), "PriceText").text);

		// The tile's onClick is invoked directly; clicking an owned skin wears it and moves
		// tile_on over to it.
		skin3.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(3, Player.skins.ChoosenSkin);
		Assert.Equal("tile_on", Background(skin3));
		Assert.Equal("tile_owned", Background(skin2));

		// Clicking an unowned skin selects it and shows the buy button with that skin's price.
		skin1.GetComponent<Button>().onClick.Invoke();
		GameObject buy = outfits.transform.FindDeepChild("UI_BuySkinButton").gameObject;
		Assert.True(buy.activeSelf);
		Assert.Equal("5", Label(buy, "PriceText").text);
		buy.GetComponent<Button>().onClick.Invoke();
		Assert.False(buy.activeSelf);
		// Buying costs 5 of the 7 normal cards, leaving 2, and the new skin is owned and worn at
		// once.
		Assert.Equal(2, Player.cardsSkinNormal);
		Assert.True(Player.skins.IsOwned(1));
		Assert.Equal(1, Player.skins.ChoosenSkin);
		Assert.Equal("tile_on", Background(skin1));
		Assert.Equal("tile_owned", Background(skin3));
		// Other unowned normal tiles update to the new card count, here 2 of 5.
		Assert.Equal("2/5", Label(Tile(outfits, "NormalOutfitsGrid", 3), "PriceText").text);

		Tile(outfits, "SpecialOutfitsGrid", 0).GetComponent<Button>().onClick.Invoke();
		Assert.Equal("10", Label(buy, "PriceText").text);
		// Three special cards can't pay for 10, so the lack-of-cards panel for special cards opens
		// and nothing is spent.
		buy.GetComponent<Button>().onClick.Invoke();
		Frames(1);
		UI_LackOfCardsPanel lack = Find<UI_LackOfCardsPanel>();
		Assert.Equal("UI_LackOfCardsPanel_Special(Clone)", lack.name);
		// The panel shows the 7 cards still missing, 10 minus 3.
		Assert.Equal("7", Label(lack.gameObject, "CardsCountText").text);
		Assert.Equal(3, Player.cardsSkinSpecial);
		// The first special tile is skin 9, after the eight normal skins, and stays unowned.
		Assert.False(Player.skins.IsOwned(9));

		// The first Back closes the lack-of-cards panel and the second the outfits panel.
		Back();
		Assert.Null(Find<UI_LackOfCardsPanel>());
		Back();
		Assert.Null(Find<OutfitsPanel.UI_OutfitsPanel>());
		Assert.Equal(1f, scene.transform.FindDeepChild("UIPlayerDataPanel").GetComponent<CanvasGroup>().alpha);
		Assert.Empty(StandIn.Host.Exceptions);

		Restart("MainMenu");
		Assert.True(Player.skins.IsOwned(1));
		Assert.Equal(2, Player.cardsSkinNormal);
	}

	[Fact]
	public void AWornOutfitIsKeptAcrossStarts()
	{
		GameObject scene = StartPlayerDevelopment();
		Click(scene, "UI_OutfitsButton");
		StandIn.Host.Run(1f);
		// Index 2 of the normal grid is skin 3, owned by a new profile.
		Tile(Find<OutfitsPanel.UI_OutfitsPanel>().gameObject, "NormalOutfitsGrid", 2).GetComponent<Button>().onClick.Invoke();

		Restart("MainMenu");
		Assert.Equal(3, Player.skins.ChoosenSkin);
	}

	static GameObject World(int index)
	{
		// Index 0 of the list is the world with id 1.
		return Find<UI_StoryModeController>().transform.FindDeepChild("WorldList").GetChild(index).gameObject;
	}

	[Fact]
	public void WorldListSumsSavedProgressUnlocksByBallsAndAWorldStartsItsNextLevel()
	{
		// Seven won levels of world 1, kept in prg.dat: world 2 needs 6 balls, world 3 14, world 4 24.
		for (int i = 0; i < 7; i++) Singleton<Progress.WorldsProgress>.instance.OnLevelCompleted(1);
		// The saved progress file is checked not to contain the text worldId.
		Assert.DoesNotContain("worldId", System.IO.File.ReadAllText(System.IO.Path.Combine(DataPath, "prg.dat")));
		// Restarting makes the world list load the progress from the saved file rather than from
		// memory.
		Restart("MainMenu");

		StartMainMenu();
		// The total of 7 is summed from the saved progress of every world.
		Assert.Equal("7", Label(Find<UI_StoryModeController>().gameObject, "ProgressText").text);
		Assert.Equal(4, Find<UI_StoryModeController>().transform.FindDeepChild("WorldList").childCount);
		Assert.True(World(0).transform.FindDeepChild("UnlockedWorldPanel").gameObject.activeSelf);
		// Seven of the first world's ten levels are won, giving 7/10 and a slider at 0.7.
		Assert.Equal("7/10", Label(World(0), "WorldProgressText").text);
		Assert.Equal(0.7f, World(0).transform.FindDeepChild("WorldProgressSlider").GetComponent<Slider>().value, 3);
		Assert.Equal("panel_artwork_world_beach", World(0).transform.FindDeepChild("WorldArtwork").GetComponent<Image>().sprite.name);
		// Seven balls pass the 6 needed for world 2, so it is open with no progress, while worlds
		// 3 and 4 stay locked and show their prices.
		Assert.Equal("0/10", Label(World(1), "WorldProgressText").text);
		Assert.False(World(2).transform.FindDeepChild("UnlockedWorldPanel").gameObject.activeSelf);
		Assert.Equal("14", Label(World(2), "WorldUnlockPrice").text);
		Assert.Equal("24", Label(World(3), "WorldUnlockPrice").text);

		Click(World(0), "UnlockedWorldPanel");
		// Starting a world stores its id for the match and shows the versus screen before the
		// match scene loads.
		Assert.Equal(1, Singleton<Globals>.instance.gameDataDTO.worldId);
		Assert.NotNull(Find<VersusCanvasController>());
		RunUntil(() => ActiveScene == "GameRoomSinglePlayer", 4f);
		// Starting the match leaves the saved progress unchanged.
		Assert.Equal(7, Singleton<Progress.WorldsProgress>.instance.GetWorldProgress(1).LevelsCompleted);
	}

	[Fact]
	public void AVipSeesEveryWorldOpen()
	{
		Player.vip = true;
		StartMainMenu();
		// A VIP sees all four worlds open even though no levels are won.
		for (int i = 0; i < 4; i++)
			Assert.True(World(i).transform.FindDeepChild("UnlockedWorldPanel").gameObject.activeSelf);
	}

	[Fact]
	public void WithEveryChestSlotFullTheFullSlotsPanelAsksBeforeTheMatch()
	{
		// Four chests fill every slot before the match is started.
		for (int i = 0; i < 4; i++) Singleton<LootBoxesManager>.instance.AddLootBoxToInventory(LootBoxType.COMMON);
		StartMainMenu();

		Click(World(0), "UnlockedWorldPanel");
		Frames(2);
		// With every slot full, the full-slots panel opens first and the versus screen waits until
		// it is confirmed.
		UI_LootboxSlotsFullPanel full = Find<UI_LootboxSlotsFullPanel>();
		Assert.NotNull(full);
		Assert.Null(Find<VersusCanvasController>());

		// Half a second of time runs before the panel's OK button is pressed.
		StandIn.Host.Run(0.5f);
		Click(full.gameObject, "OkButton");
		Assert.NotNull(Find<VersusCanvasController>());
		RunUntil(() => ActiveScene == "GameRoomSinglePlayer", 4f);
	}
}
