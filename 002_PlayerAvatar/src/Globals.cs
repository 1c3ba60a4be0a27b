/*
 * Holds app-wide settings and flags as one Unity component and prepares them at startup. On Awake
 * it first picks the application id from the device language, then sets display options, seeds
 * random numbers, copies the platform's links and purchase flag into shared fields, and adds
 * helper components to its own GameObject. Consent handlers later either start analytics and ads
 * or reconfigure ads with false.
 */
using UnityEngine;

public class Globals : Singleton<Globals>
{
    /// <summary>
    /// Kept for any device language other than English or Polish, since SetApplicationId overwrites
    /// it only for those two.
    /// </summary>
    public int applicationId = 46;
    public string privacyPolicyLink = "http://studio.example/MTMPrivacyPolicy/policy.html";
    public string ourGamesLink_Android = "https://play.google.com/store/apps/developer?id=Example+Studio";
    public string ourGamesLink_IOS = "https://play.google.com/store/apps/developer?id=Example+Studio";
    /// <summary>
    /// Filled during Awake from the Android or iOS field; empty on other platforms.
    /// </summary>
    [HideInInspector]
    public string ourGamesLink = "";
    public string fbFanpageLink = "https://www.facebook.com/ExampleStudio-000000000000000?fref=ts";
    public string fbFanpageApplication = "fb://page/000000000000000";
    public string rateAppLink_iOS = "";
    public string rateAppLink_Android = "https://play.google.com/store/apps/details?id=com.example.app";
    [HideInInspector]
    public string rateAppLink = "";
    [HideInInspector]
    public bool iapEnabled;
    /// <summary>
    /// Only the iOS path sets this, and nothing here resets it to false.
    /// </summary>
    public bool ios;
    public bool googlePlayLoggedIn;
    public BackManager backManager;
    
    public int watchedAdPrize;
    public int rateAppPanelFirstAppearAfterLevel = 5;
    public int rateAppPanelShowFrequency = 5;
    public int showAdsFrequency = 3;
    public int showAdsFirstAppearAfterLevel = 2;

    public bool isUserPrefenecesNetworkSync;
    public bool serverLoggedIn;
    public bool returnedFromOpeningChest;
    public bool returnedFromChangeNameScene;
    public RewardsLevelUp rewardsLevelUp;
    public GameDataDTO gameDataDTO;
    public AISkinsPicker aiSkinsPicker;
    public AINamesController aiNamesController;
    public bool tutorialFromOptionsButton;
    public bool afterLootboxBought;

    private void Awake()
    {
        SetApplicationId();
        InitializeGlobalsVariables();
    }

    private void InitializeGlobalsVariables()
    {
        InitializeDisplaySettings();
        // Seeds Unity's random generator from the system tick count so sequences differ between
        // launches.
        UnityEngine.Random.InitState(System.Environment.TickCount);
        SetPlatformDependecies();
        // Helpers are attached to this same GameObject, so they share its lifetime and are reached
        // through these fields.
        this.backManager = this.gameObject.AddComponent<BackManager>();
        aiSkinsPicker = gameObject.AddComponent<AISkinsPicker>();
        aiNamesController = gameObject.AddComponent<AINamesController>();
    }

    private void InitializeDisplaySettings()
    {
        QualitySettings.vSyncCount = 0; //VSync must be disabled
        Input.multiTouchEnabled = false;
        // Unity honours targetFrameRate only while vSyncCount is 0, which is why the previous line
        // comes first.
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void SetPlatformDependecies()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                SetIOSDependecies();
                break;
            case RuntimePlatform.Android:
                SetAndroidDependecies();
                break;
            
            default:
                SetDefaultPlatformDependecies();
                break;
        }
    }

    private void SetAndroidDependecies()
    {
        rateAppLink = rateAppLink_Android;
        ourGamesLink = ourGamesLink_Android;
        iapEnabled = true;
    }

    private void SetIOSDependecies()
    {
        rateAppLink = rateAppLink_iOS;
        ourGamesLink = ourGamesLink_IOS;
        iapEnabled = true;
        ios = true;
    }

    private void SetDefaultPlatformDependecies()
    {
        rateAppLink = "";
        ourGamesLink = "";
        iapEnabled = false;
    }
    
    public void OnRodoAccepted()
    {
        CluifyManager.InitializeCluify();
        AdsController.instance.InitializeAds();
    }

    public void OnRodoConsentWithhold()
    {
        // Analytics is not started on this path; ads are only reconfigured with false.
        AdsController.instance.Reconfigure(false);
    }

    public void SetApplicationId()
    {
        
        // Example: English sets 72, Polish sets 46, and German leaves the current value unchanged.
        var languageOnDevice = GameLanguage.GetSystemLanguageForDevice();
        if (languageOnDevice == SystemLanguage.English)
            applicationId = 72;
        else if (languageOnDevice == SystemLanguage.Polish)
            applicationId = 46;
    }
}
