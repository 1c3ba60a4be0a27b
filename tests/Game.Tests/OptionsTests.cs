// The options panel (opened by the main menu's UI_OptionsButton) and its privacy menu, the sound and
// music switches there and on the pause panel, and the rate-app panel.
using System;
using StandIn.Android;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : MenuTest
{
	/// <summary>The main menu's options button, pressed.</summary>
	static GameObject OpenOptions()
	{
		// Each call starts a fresh main menu before pressing its options button, so a test that
		// opens options twice gets a new panel each time.
		Click(StartMainMenu(), "UI_OptionsButton");
		// Thirty frames let the panel finish opening, so the alpha check below sees it fully
		// shown.
		Frames(30);
		return Find<OptionsPanelController>().gameObject;
	}

	/// <summary>
	/// Reads the sprite of the Switch image under the named button; tests check the on/off state by
	/// the sprite name's suffix.
	/// </summary>
	static string SpriteName(GameObject panel, string child)
	{
		return panel.transform.FindDeepChild(child).FindDeepChild("Switch").GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void OptionsSwitchesFlipSaveAndAudioFollows()
	{
		var panel = OpenOptions();
		Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
		Assert.EndsWith("sound_on", SpriteName(panel, "Button_Sound"));

		Click(panel, "Button_Sound");
		Assert.False(Saved().sound);
		Assert.EndsWith("sound_off", SpriteName(panel, "Button_Sound"));
		// With sound off, Play returns null for the button sound, so no sound is made.
		Assert.Null(Singleton<AudioController>.instance.Play("snd_button"));

		Click(panel, "Button_Music");
		Assert.False(Saved().music);
		// Turning music off shows up as a muted background source.
		Assert.True(Singleton<AudioController>.instance.background.mute);

		// Pressing both switches again turns each back on, and the saved flags and the audio
		// follow in that direction too.
		Click(panel, "Button_Sound");
		Click(panel, "Button_Music");
		Assert.True(Saved().sound && Saved().music);
		Assert.NotNull(Singleton<AudioController>.instance.Play("snd_button"));
		Assert.False(Singleton<AudioController>.instance.background.mute);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void OptionsLinksOpenTheirPages()
	{
		// The fan-page button is shown only under Polish, so the language is set before the menu
		// starts; the next test checks that it is hidden otherwise.
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Polish");
		var panel = OpenOptions();
		var globals = Globals.instance;
		Assert.True(panel.transform.FindDeepChild("Button_OurFacebook").gameObject.activeSelf);

		Click(panel, "Button_RateApp");
		Click(panel, "Button_OurGames");
		Click(panel, "Button_OurFacebook");
		// With this package registered as installed, the second press opens the application link
		// instead of the page, as the expected list shows.
		PackageManager.InstalledPackages.Add("com.facebook.katana");
		try
		{
			Click(panel, "Button_OurFacebook");
		}
		finally
		{
			// The installed-package list is a static member, so the entry is removed even if the
			// click throws, keeping it out of other tests.
			PackageManager.InstalledPackages.Remove("com.facebook.katana");
		}

		// Four presses give four URLs in press order, with the page link before the application
		// link.
		Assert.Equal(new[] { globals.rateAppLink_Android, globals.ourGamesLink_Android, globals.fbFanpageLink, globals.fbFanpageApplication }, Application.openedUrls);
	}

	[Fact]
	public void OptionsPrivacyOpensThePrivacyMenuWhosePolicyButtonOpensThePolicyPage()
	{
		Click(OpenOptions(), "Button_Privacy");
		Frames();
		RODOPrivacyMenu privacy = Find<RODOPrivacyMenu>();
		Assert.NotNull(privacy);
		// Opening the privacy menu opens no page by itself; only the menu's own Button_Privacy
		// does.
		Assert.Empty(Application.openedUrls);

		Click(privacy, "Button_Privacy");
		Assert.Equal(new[] { Globals.instance.privacyPolicyLink }, Application.openedUrls);
	}

	[Fact]
	public void OptionsFacebookButtonIsHiddenOutsidePolish()
	{
		var panel = OpenOptions();
		Assert.False(panel.transform.FindDeepChild("Button_OurFacebook").gameObject.activeSelf);
	}

	[Fact]
	public void OptionsChangeNickAndTutorialLoadTheirScenesAndBackCloses()
	{
		Click(OpenOptions(), "Button_ChangeNick");
		RunUntil(() => ActiveScene == "SelectAvatarAndNicknameScene");

		Click(OpenOptions(), "Button_Tutorial");
		// The flag and the recorded analytics event are checked right after the press, before the
		// tutorial scene loads.
		Assert.True(Globals.instance.tutorialFromOptionsButton);
		Assert.Contains(UnityEngine.Analytics.Analytics.RecordedEvents, e => e.Name == "Start Tutorial" && (string)e.Parameters["TutorialType"] == "TutorialType_TutorialFromOptions");
		RunUntil(() => ActiveScene == "TutorialBasics");

		Click(OpenOptions(), "Button_Back");
		Frames(30);
		Assert.Null(Find<OptionsPanelController>());
	}

	static void Press(GameObject panel, string button)
	{
		// The rate-app buttons are driven by a pointer-down followed by a pointer-up rather than
		// by onClick, and both are called with null event data.
		var rateButton = panel.transform.FindDeepChild(button).GetComponent<RateAppButton>();
		rateButton.OnPointerDown(null);
		rateButton.OnPointerUp(null);
	}

	[Fact]
	public void RateAppPanelRatesOrCancels()
	{
		var panel = Spawn("RateAppPanel");
		Frames(30);
		Press(panel, "Button_Cancel");
		Frames(30);
		// Unity's == reports a destroyed object as null while the C# reference is still set, so
		// Assert.Null would not see the panel close.
		Assert.True(panel == null);
		Assert.False(Saved().gameRated);
		Assert.Empty(Application.openedUrls);

		panel = Spawn("RateAppPanel");
		Frames(30);
		Press(panel, "Button_RateUs");
		// The rated flag is saved at the press, before the panel's closing frames have run.
		Assert.True(Saved().gameRated);
		Assert.Equal(new[] { Globals.instance.rateAppLink_Android }, Application.openedUrls);
		Frames(30);
		Assert.True(panel == null);
	}
}
