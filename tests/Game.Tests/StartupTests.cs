// The start (LoadingScene and what it starts: the store), saved data, localized strings, scene
// transitions, the nickname screen, and the data loaders' validation the start rests on.
using System;
using System.IO;
using System.Linq;
using StandIn.Android;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game from its first scene through the start's routing, saving, localization, the
/// loading canvas and the nickname screen, and checks each against what a player would see.
/// StartGame is the entry the other helpers build on: StartAtMainMenu writes a returning player's
/// save before starting, and Restart resets the host so the next start has only what was saved.
/// Some tests steer the game through environment variables (language, resources folder), and only
/// the resources one is put back afterwards. Most tests end by asserting that the host recorded no
/// exceptions.
/// </summary>
public class StartupTests : GameTest
{
	/// <summary>Starts the game as Unity does: loads the first scene and runs until the game leaves it.</summary>
	internal static void StartGame()
	{
		LoadScene("LoadingScene");
		// Waits for any scene other than LoadingScene, so the caller sees wherever the start
		// routed: nickname screen, tutorial or main menu, as the first test checks.
		RunUntil(() => ActiveScene != "LoadingScene");
	}

	/// <summary>Starts the game for a returning player who has a name, has seen the tutorial and given the data consent.</summary>
	internal static void StartAtMainMenu()
	{
		// These three fields route a start past the nickname screen and the tutorial. They are
		// saved first because the Reset below leaves only the saved data for the start to read.
		Player.playerName = "ANNA";
		Player.showBasicTutorial = false;
		Player.RODOAccepted = true;
		Singleton<UserPreferences>.instance.Save();
		StandIn.Host.Reset();
		// Both static flags are cleared so the main menu is reached with neither set, whatever an
		// earlier test left in them.
		MainMenuController.isOpenBox = false;
		MainMenuController.isGuide = false;
		StartGame();
		// StartGame returns as soon as LoadingScene is left, so this waits for MainMenu itself.
		RunUntil(() => ActiveScene == "MainMenu");
	}

	/// <summary>Quits and starts again on the same saved data.</summary>
	private static void Restart()
	{
		// Reset comes first so nothing from the running game carries over. Only the save file and
		// PlayerPrefs reach the next start, which the save test relies on.
		StandIn.Host.Reset();
		StartGame();
	}

	[Fact]
	public void StartBringsUpEverySingletonOnceAndRoutesByTheSavedPlayer()
	{
		// With no saved name, a fresh start lands on the nickname screen.
		StartGame();
		Assert.Equal("SelectAvatarAndNicknameScene", ActiveScene);
		// Sixty frames give late-starting objects time to appear, so a duplicate singleton is
		// caught by the Single checks below.
		Frames(60);
		foreach (Type t in new[] { typeof(UserPreferences), typeof(Globals), typeof(LanguageController), typeof(SkinsManager),
			typeof(LootBoxesManager), typeof(SuperPowerDataManager), typeof(PlayerXpManager), typeof(Progress.WorldsProgress),
			typeof(Worlds.WorldsManager), typeof(AudioController), typeof(SkillsInfoManager), typeof(GlobalTimer) })
			Assert.Single(UnityEngine.Object.FindObjectsOfType(t));
		// The first start counts one run and writes a non-empty user id into the save.
		Assert.Equal(1, Player.gameRuns);
		string userId = Saved().userId;
		Assert.NotEqual("", userId);
		Assert.Empty(StandIn.Host.Exceptions);

		// With only a name saved, the next start goes to the basic tutorial and keeps the same
		// user id instead of making a new one.
		Player.playerName = "ANNA";
		Singleton<UserPreferences>.instance.Save();
		Restart();
		Assert.Equal("TutorialBasics", ActiveScene);
		Assert.Equal(userId, Player.userId);

		// Turning the tutorial off as well routes the start to MainMenu.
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
		// The flag goes to PlayerPrefs, not to the save, and is set after Save, yet the restart
		// must still read it back.
		PlayerPrefs.SetInt("IS_ADS_FREE", 1);

		// The name must not appear in the file as plain text, which is how the test tells that the
		// save is encrypted.
		string file = File.ReadAllText(Path.Combine(DataPath, "userPreferences.dat"));
		Assert.DoesNotContain("KUBA", file);

		// After the restart, every field set above comes back from the file: the level, the owned
		// skin and the single epic loot box.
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
		// An unknown key gives an empty string rather than an error.
		Assert.Equal("", polish.GetString("NoSuchKey"));

		StandIn.Host.Reset();
		// German is expected to fall back to English, so GetSystemLanguage reports English and the
		// strings come from the English file.
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "German");
		LanguageController english = Singleton<LanguageController>.instance;
		Assert.Equal(SystemLanguage.English, english.GetSystemLanguage());
		Assert.Equal("Player", english.GetString("defaultName"));
		// Each getter turns the markers differently. One leaves a trailing space after "Set", one
		// puts a newline between the two sentences, and one leaves no caret.
		Assert.Equal("Set ", english.GetStringWithSpaces("GameMessage_Set"));
		Assert.Contains("privacy.\nWe keep", english.GetRichString("RODO_InfoPanel_MainText"));
		Assert.DoesNotContain("^", english.GetStringWithNewLinesAndSpaces("SuperPowerLocked"));
	}

	[Fact]
	public void LoadingCanvasFadesInLoadsTheSceneAndFadesOut()
	{
		StartGame();
		// Waits for the start's own fade to finish, so the counter below sees only the animation
		// started by this LoadScene.
		RunUntil(() => !Find<LoadingCanvasController>().isAnimating);
		int ended = 0;
		LoadingCanvasController.OnLoadingAnimationEnd = () => ended++;

		LoadingCanvasController.LoadScene("MainMenu");
		LoadingCanvasController canvas = Find<LoadingCanvasController>();
		// The canvas is enabled at once, and five frames later the old scene is still active, so
		// the switch waits for the fade-in.
		Assert.True(canvas.GetComponent<Canvas>().enabled);
		Frames(5);
		Assert.Equal("SelectAvatarAndNicknameScene", ActiveScene);
		RunUntil(() => ActiveScene == "MainMenu");
		// The end callback fires once after the fade-out, the canvas is hidden again, and the
		// scene change has not added a second controller.
		RunUntil(() => ended == 1);
		Assert.False(canvas.GetComponent<Canvas>().enabled);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<LoadingCanvasController>());
		// The callback is static, so it is cleared to keep the counter out of other tests.
		LoadingCanvasController.OnLoadingAnimationEnd = null;
	}

	[Fact]
	public void WithoutTheCanvasTheSceneStillLoads()
	{
		// Points resources at a folder named none. With no canvas found there, LoadScene must
		// still switch the scene within two frames.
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

	/// <summary>Types a name into the field and ends the edit, as the on-screen keyboard does.</summary>
	private static void Type(InputField field, string text)
	{
		field.text = text;
		// Setting the text alone is not how the keyboard ends an edit, so onEndEdit is raised too.
		// The upper-casing checked later happens within these two steps.
		field.onEndEdit.Invoke(text);
	}

	[Fact]
	public void NicknameScreenRefusesBadNamesAndSavesAGoodOneThenGoesToTheTutorial()
	{
		StartGame();
		Frames(2);
		InputField input = GameObject.Find("NicknameInputField").GetComponent<InputField>();
		Text message = GameObject.Find("NicknameMessageBoxText").GetComponent<Text>();
		var screen = Find<PickAvatarAndNicknameSceneController>();
		Animator animator = screen.GetComponent<Animator>();
		// The field starts with the localized default name, the avatar list has ten entries, and
		// the logo carries no Image.
		Assert.Equal("Player", input.text);
		Assert.Equal(10, GameObject.Find("Viewport/Content").transform.childCount);
		Assert.Null(screen.transform.FindDeepChild("Logo").GetComponent<Image>());

		// Each refused name is paired with the message key it must show. The 26-letter name counts
		// as too long, and "A B" counts as too short.
		var cases = new[] {
			("", "NicknameValidation_Empty"), ("AB#", "NicknameValidation_InvalidCharactersListing"),
			(" ANNA", "NicknameValidation_SpaceOnBeginning"), ("AN  NA", "NicknameValidation_DoubleSpace"),
			(new string('A', 26), "NicknameValidation_MaxLength_Part_1"), ("A B", "NicknameValidation_MinLength") };
		LanguageController language = Singleton<LanguageController>.instance;
		foreach (var (name, key) in cases)
		{
			Type(input, name);
			Click(screen, "ReadyButton");
			// The message must start with the localized text and the box animation must show it,
			// with nothing saved. A click on the field then hides the box before the next case.
			Assert.StartsWith(language.GetStringWithNewLinesAndSpaces(key), message.text);
			Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("ShowMessageBox"));
			Assert.Equal("", Saved().playerName);
			input.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData(null));
			Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("HideMessageBox"));
		}

		// A good lower-case name is upper-cased in the field, then saved once the tutorial scene
		// is reached.
		Type(input, "jan kowalski");
		Assert.Equal("JAN KOWALSKI", input.text);
		Click(screen, "ReadyButton");
		RunUntil(() => ActiveScene == "TutorialBasics");
		Assert.Equal("JAN KOWALSKI", Saved().playerName);
		// The tutorial's first step: the ball hangs where the ground hit is taught.
		var tutorial = Find<BasicTutorialGameController>();
		// Waits for the tutorial's single ball, which must sit exactly on the ground-hit marker.
		RunUntil(() => tutorial.BallsManager.GetAllBallsInScene().Count == 1);
		Assert.Equal(tutorial.references.groundHitBallPosition.position, tutorial.BallsManager.GetAllBallsInScene()[0].Transform.position);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void LoadersRefuseBadDataAsTheySay()
	{
		// Only ids 1 and 4 are expected to survive. skin_2 lacks image_loot_box and skin_3 repeats
		// id 1, while skin_4's type 7 is kept but read as NORMAL.
		Override("skins",
			"[skin_1]\nid=1\nimage_shop=skin001\nimage_loot_box=skin001\nprice=5\n" +
			"[skin_2]\nid=2\nimage_shop=skin002\nprice=5\n" +
			"[skin_3]\nid=1\nimage_shop=skin003\nimage_loot_box=skin003\nprice=5\n" +
			"[skin_4]\nid=4\nimage_shop=skin004\nimage_loot_box=skin004\nprice=5\ntype=7\n" +
			"[skin_6]\nid=6\nimage_shop=skin006\nimage_loot_box=skin006\nprice=5\n");
		Assert.Equal(new[] { 1, 4 }, Singleton<SkinsManager>.instance.GetAllSkins(false).Select(s => s.id).ToArray());
		Assert.Equal(SkinType.NORMAL, Singleton<SkinsManager>.instance.GetSkin(4).skinType);

		// The chances 50 and 40 sum to 90, so creating the manager records an exception whose
		// message says the total is not 100%.
		Override("PlayerExp", "[default]\nexp=100\nloot_boxes_type=1|2\nloot_boxes_chance=50|40\n");
		var xp = Singleton<PlayerXpManager>.instance;
		Assert.Contains(StandIn.Host.Exceptions, e => e.Message.Contains("NOT Equals 100%"));
	}
}
