/*
 * Options panel whose buttons play a click sound and then toggle sound or music, open the store
 * page to rate the app, our games or our Facebook page (in its app when that is installed), open
 * the privacy menu, or load the nickname or tutorial scene. Awake caches Globals, the panel
 * animation and the deep child holding the social button, then hides that button and the privacy
 * button depending on the device language. FadeIn registers the panel with the back manager and
 * OnBackAction unregisters it before fading out, so the two bracket each showing. Enabling the
 * panel hides the ad video icon, and disabling it may show the icon again.
 */
using UnityEngine;
using System;
using CustomAnalytics;

public class OptionsPanelController : MonoBehaviour, IBackAction
{
    /// <summary>
    /// Names of child objects, looked up anywhere under this transform.
    /// </summary>
    string facebookTransformName = "Button_OurFacebook";
    string privacyButtonTransformName = "Button_Privacy";
    private Globals globals;
    private CanvasPanelAnimation panelAnimation;
    private GameObject facebook;
    [SerializeField]
    private GameObject privacyMenuPrefab;

    void Awake()
    {
        // CreateDependecies must run first, since SetPanelAspectForLanguage uses the facebook
        // field it sets.
        CreateDependecies();
        SetPanelAspectForLanguage();
    }

    void Start()
    {
        FadeIn();
    }

    protected void CreateDependecies()
    {
        globals = Globals.instance;
        panelAnimation = GetComponent<CanvasPanelAnimation>();

        facebook = transform.FindDeepChild(facebookTransformName).gameObject;
    }

    protected void SetPanelAspectForLanguage()
    {
        // The button stays visible only when the device language is Polish.
        if (GameLanguage.GetSystemLanguageForDevice() != SystemLanguage.Polish)
        {
            facebook.SetActive(false);
        }

        if (!RODO.IsRODOLanguage())
        {
            try
            {
                // Any exception from the lookup or the activation is swallowed, so a panel without
                // this child still opens.
                transform.FindDeepChild(privacyButtonTransformName).gameObject.SetActive(false);
            }
            catch { }
         }
    }

    private void OnEnable()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();
    }

    private void OnDisable()
    {
        // The video icon comes back only when the main menu exists and its isInCareer flag is set.
        if (MainMenuController._instance != null && MainMenuController._instance.isInCareer)
            MainMenuController._instance.ShowVideoIcon(dalay: 0);
    }

    public void SoundOnOff()
    {
        PlayButtonSound();
        AudioController.instance.EnableDisableAllSounds();
    }

    public void MusicOnOff()
    {
        PlayButtonSound();
        AudioController.instance.EnableDisableMusic();
    }

    public void OnPrivatePolicyButton()
    {
        PlayButtonSound();
        Instantiate(privacyMenuPrefab);
    }

    private static void PlayButtonSound()
    {
        AudioController.instance.Play("snd_button", null, true, false);
    }

    public void OnOurFacebookButton()
    {
        AudioController.instance.Play("snd_button", null, true, false);
        // The page opens in the Facebook app when it is installed, else in the browser.
        if (Application.platform == RuntimePlatform.Android && checkPackageAppIsPresent("com.facebook.katana"))
            Application.OpenURL(globals.fbFanpageApplication);
        else
            Application.OpenURL(globals.fbFanpageLink);
    }

    public void OnRateAppButton()
    {
        PlayButtonSound();
        if (Application.platform == RuntimePlatform.Android)
            Application.OpenURL(globals.rateAppLink_Android);
        else if (Application.platform == RuntimePlatform.WindowsEditor)
            Application.OpenURL(globals.rateAppLink_Android);
        else
            Application.OpenURL(globals.rateAppLink_iOS);
    }   

    public void OurGamesButton()
    {
        PlayButtonSound();
        Application.OpenURL(globals.ourGamesLink);
    }

    public void OnChangeNickButton()
    {
        PlayButtonSound();
        LoadingCanvasController.LoadScene("SelectAvatarAndNicknameScene");
    }

    public void OnTutorialButton()
    {
        PlayButtonSound();
        // Set on the shared Globals instance before leaving the scene.
        globals.tutorialFromOptionsButton = true;
        AnalyticsController.OnStartTutorial(TutorialType.TutorialFromOptions);
        LoadingCanvasController.LoadScene("TutorialBasics");

        

    }

    /// <summary>
    /// Walks the installed-package list through Android Java calls and returns true at the first
    /// packageName that compares equal to package. It returns false when none matches or the list
    /// is empty. It relies on Android Java classes.
    /// </summary>
    private bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = appList.Call<int>("size");

        for (int i = 0; i < size; ++i)
        {
            AndroidJavaObject appName = appList.Call<AndroidJavaObject>("get", i);
            string name = appName.Get<string>("packageName");

            if (name.CompareTo(package) == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads the versionCode of the package named in the call; any failure, such as the package not
    /// being installed, is logged and returned as -1.
    /// </summary>
    private int GetFacebookApplicationVersion()
    {
        try
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject appInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", "com.facebook.katana", 0);

            return appInfo.Get<int>("versionCode");
        }
        catch (Exception e)
        {
            Debug.Log("InvalidFBVersionCode");
            return -1;
        }
    }

    public void OnBackAction()
    {
        AudioController.instance.Play("snd_button");
        // Unregistered before fading out, so the back manager no longer holds this panel; FadeIn
        // registers it again.
        globals.backManager.UnregisterObject(this);
        panelAnimation.FadeOut();
    }

    public void FadeIn()
    {
        globals.backManager.RegisterObject(this);
        panelAnimation.FadeIn();
    }
}
