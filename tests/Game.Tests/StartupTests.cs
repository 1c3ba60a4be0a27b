// The start (LoadingSceneController), saved data, localized strings, scene transitions, the
// nickname screen, and the data loaders' validation the start rests on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartupTests : GameTest
{
	/// <summary>Does what Unity does with the first scene: creates its LoadingSceneController.</summary>
	private static void StartGame()
	{
		new GameObject("LoadingSceneController").AddComponent<LoadingSceneController>();
		RunUntil(() => ActiveScene != "LoadingScene");
	}

	/// <summary>Quits and starts again on the same saved data.</summary>
	private static void Restart()
	{
		StandIn.Host.Reset();
		StartGame();
	}

	[Fact]
	public void StartBringsUpEverySingletonOnceAndRoutesByTheSavedPlayer()
	{
		StartGame();
		Assert.Equal("SelectAvatarAndNicknameScene", ActiveScene);
		Frames(60);
		foreach (Type t in new[] { typeof(UserPreferences), typeof(Globals), typeof(LanguageController), typeof(SkinsManager),
			typeof(LootBoxesManager), typeof(SuperPowerDataManager), typeof(PlayerXpManager), typeof(Progress.WorldsProgress),
			typeof(Worlds.WorldsManager), typeof(AudioController), typeof(SkillsInfoManager), typeof(GlobalTimer) })
			Assert.Single(UnityEngine.Object.FindObjectsOfType(t));
		Assert.Equal(1, Player.gameRuns);
		Assert.Empty(StandIn.Host.Exceptions);

		Player.playerName = "ANNA";
		Singleton<UserPreferences>.instance.Save();
		Restart();
		Assert.Equal("TutorialBasics", ActiveScene);

		Player.showBasicTutorial = false;
		Singleton<UserPreferences>.instance.Save();
		Restart();
		Assert.Equal("MainMenu", ActiveScene);
	}

	[Fact]
	public void SaveWritesAnEncryptedFileThatTheNextStartReadsBack()
	{
		StartGame();
		Player.playerName = "KUBA";
		Player.money = 1234;
		Player.gems = 56;
		Player.xp.SetCurrentLevel(4);
		Player.skins.UnlockSkin(7);
		Player.lootBoxesInInventory.lootBoxes.Add(new LootBoxInInventory(2, LootBoxType.EPIC));
		Singleton<UserPreferences>.instance.Save();
		PlayerPrefs.SetInt("IS_ADS_FREE", 1);

		string file = File.ReadAllText(Path.Combine(DataPath, "userPreferences.dat"));
		Assert.DoesNotContain("KUBA", file);

		Restart();
		Assert.Equal("KUBA", Player.playerName);
		Assert.Equal(1234, Player.money);
		Assert.Equal(56, Player.gems);
		Assert.Equal(4, Player.xp.GetCurrentLevel());
		Assert.True(Player.skins.IsOwned(7));
		Assert.Equal(LootBoxType.EPIC, Player.lootBoxesInInventory.lootBoxes.Single().lootBoxType);
		Assert.Equal(1, PlayerPrefs.GetInt("IS_ADS_FREE", 0));
	}

	[Fact]
	public void StringsComeFromTheDeviceLanguageFileWithTheMarkersTurned()
	{
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Polish");
		LanguageController polish = Singleton<LanguageController>.instance;
		Assert.Equal("Gracz", polish.GetString("defaultName"));
		Assert.Equal("", polish.GetString("NoSuchKey"));

		StandIn.Host.Reset();
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "German");
		LanguageController english = Singleton<LanguageController>.instance;
		Assert.Equal(SystemLanguage.English, english.GetSystemLanguage());
		Assert.Equal("Player", english.GetString("defaultName"));
		Assert.Equal("Set ", english.GetStringWithSpaces("GameMessage_Set"));
		Assert.Contains("privacy.\nWe keep", english.GetRichString("RODO_InfoPanel_MainText"));
		Assert.DoesNotContain("^", english.GetStringWithNewLinesAndSpaces("SuperPowerLocked"));
	}

	[Fact]
	public void LoadingCanvasFadesInLoadsTheSceneAndFadesOut()
	{
		StartGame();
		RunUntil(() => !Find<LoadingCanvasController>().isAnimating);
		int ended = 0;
		LoadingCanvasController.OnLoadingAnimationEnd = () => ended++;

		LoadingCanvasController.LoadScene("MainMenu");
		LoadingCanvasController canvas = Find<LoadingCanvasController>();
		Assert.True(canvas.GetComponent<Canvas>().enabled);
		Frames(5);
		Assert.Equal("SelectAvatarAndNicknameScene", ActiveScene);
		RunUntil(() => ActiveScene == "MainMenu");
		RunUntil(() => ended == 1);
		Assert.False(canvas.GetComponent<Canvas>().enabled);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<LoadingCanvasController>());
		LoadingCanvasController.OnLoadingAnimationEnd = null;
	}

	[Fact]
	public void WithoutTheCanvasTheSceneStillLoads()
	{
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(DataPath, "none"));
		try
		{
			LoadingCanvasController.LoadScene("MainMenu");
			Frames(2);
			Assert.Equal("MainMenu", ActiveScene);
			Assert.Null(Find<LoadingCanvasController>());
		}
		finally { Environment.SetEnvironmentVariable("GAME_RESOURCES", null); }
	}

	/// <summary>The start loads the nickname scene; the test then creates the objects its code finds by name.</summary>
	private static PickAvatarAndNicknameSceneController NicknameScene()
	{
		StartGame();
		var input = new GameObject("NicknameInputField").AddComponent<InputField>();
		new GameObject("NicknameMessageBoxText").AddComponent<Text>();
		new GameObject("BlockInputPanel").AddComponent<Image>();
		var grid = new GameObject("PickAvatarPanel");
		grid.AddComponent<ScrollRect>();
		new GameObject("Viewport").transform.SetParent(grid.transform);
		grid.AddComponent<PickAvatarPanelScript>();
		var scene = new GameObject("Canvas");
		scene.AddComponent<Animator>();
		scene.AddComponent<ValidateNickname>();
		var controller = scene.AddComponent<PickAvatarAndNicknameSceneController>();
		controller.pickAvatarAnimator = scene.GetComponent<Animator>();
		Frames(2);
		return controller;
	}

	[Fact]
	public void NicknameScreenRefusesBadNamesAndSavesAGoodOne()
	{
		PickAvatarAndNicknameSceneController controller = NicknameScene();
		InputField input = Find<InputField>();
		Text message = GameObject.Find("NicknameMessageBoxText").GetComponent<Text>();
		Assert.Equal("Player", input.text);
		Assert.Equal(10, GameObject.Find("Viewport").transform.childCount);

		var cases = new[] {
			("", "NicknameValidation_Empty"), ("AB#", "NicknameValidation_InvalidCharactersListing"),
			(" ANNA", "NicknameValidation_SpaceOnBeginning"), ("AN  NA", "NicknameValidation_DoubleSpace"),
			(new string('A', 26), "NicknameValidation_MaxLength_Part_1"), ("A B", "NicknameValidation_MinLength") };
		LanguageController language = Singleton<LanguageController>.instance;
		foreach (var (name, key) in cases)
		{
			input.text = name;
			controller.OnReadyButtonClick();
			Assert.StartsWith(language.GetStringWithNewLinesAndSpaces(key), message.text);
			Assert.Equal("", Player.playerName);
		}

		input.text = "jan kowalski";
		controller.OnInputEnd();
		Assert.Equal("JAN KOWALSKI", input.text);
		controller.OnReadyButtonClick();
		Frames(2);
		RunUntil(() => ActiveScene == "TutorialBasics");
		StandIn.Host.Reset();
		Assert.Equal("JAN KOWALSKI", Player.playerName);
	}

	/// <summary>Puts a data file where the INI parser looks before the shipped one.</summary>
	private string Override(string assetName, string text)
	{
		string path = DataPath + assetName;
		File.WriteAllText(path, text);
		overrides.Add(path);
		return path;
	}

	private readonly System.Collections.Generic.List<string> overrides = new System.Collections.Generic.List<string>();

	public override void Dispose()
	{
		foreach (string path in overrides) File.Delete(path);
		base.Dispose();
	}

	[Fact]
	public void LoadersRefuseBadDataAsTheySay()
	{
		Override("skins",
			"[skin_1]\nid=1\nimage_shop=skin001\nimage_loot_box=skin001\nprice=5\n" +
			"[skin_2]\nid=2\nimage_shop=skin002\nprice=5\n" +
			"[skin_3]\nid=1\nimage_shop=skin003\nimage_loot_box=skin003\nprice=5\n" +
			"[skin_4]\nid=4\nimage_shop=skin004\nimage_loot_box=skin004\nprice=5\n" +
			"[skin_6]\nid=6\nimage_shop=skin006\nimage_loot_box=skin006\nprice=5\n");
		Assert.Equal(new[] { 1, 4 }, Singleton<SkinsManager>.instance.GetAllSkins(false).Select(s => s.id).ToArray());

		Override("PlayerExp", "[default]\nexp=100\nloot_boxes_type=1|2\nloot_boxes_chance=50|40\n");
		var xp = Singleton<PlayerXpManager>.instance;
		Assert.Contains(StandIn.Host.Exceptions, e => e.Message.Contains("NOT Equals 100%"));
	}
}
