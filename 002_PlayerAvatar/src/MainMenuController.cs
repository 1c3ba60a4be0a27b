/*
 * Runs the main menu scene. On start it may show a full-screen ad, builds any pending level-up
 * popup, opens either the career or loot-box tab, and starts the super-power tutorial if the
 * player still needs it. The two tabs exclude each other: pressing one animates its button active,
 * instantiates its panel prefab, and hides and drops the other panel. World panels reach the menu
 * through the static _instance. The static flags isOpenBox and isGuide carry state into the next
 * Start and the next career press: they skip one ad after a rewarded box and skip the video icon
 * after a level-up popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour,  IBackAction
{
    [Header("Prefabs")]
    [SerializeField] private UI_StoryModeController storyModeControllerPrefab;
    [SerializeField] private UI_LootboxMenu lootboxMenuController;

    [Header("Content")]
    [SerializeField] private OverlayButtonAnimator careerButton;
    [SerializeField] private OverlayButtonAnimator lootboxesButton;

    private UI_StoryModeController storyModeController;
    private UI_LootboxMenu lootboxMenu;
    private Image tutorialBlocker;
    private Image tutorialButtonHighlight;

    /// <summary>
    /// Assigned in Awake, so it points to the last menu that woke; UI_MainMenuWorldPanel uses it to
    /// clear isInCareer.
    /// </summary>
    public static MainMenuController _instance;
    public bool isInCareer = false;
    /// <summary>
    /// Set true after a rewarded video grants loot boxes, so the next Start skips one full-screen
    /// ad.
    /// </summary>
    public static bool isOpenBox = false;
    /// <summary>
    /// True when Start built a level-up popup; CareerButtonPressed reads it once to skip the video
    /// icon and then resets it.
    /// </summary>
    public static bool isGuide = false;

    void Awake()
    {
        _instance = this;
        // Registered so that the back action reaches OnBackAction, which quits the application.
        Singleton<Globals>.instance.backManager.RegisterObject(this);
    }

    void Start()
    {
        if (!Singleton<UserPreferences>.instance.playerData.adsDisabled_IAP)
        {
            if (!isOpenBox)
            {
                Adunion4Unity.Instance.ShowFullScreenAd("11");
            }
            // The flag is only cleared inside the ads-enabled branch, so with ads disabled it
            // keeps its value.
            isOpenBox = false;
        }

        tutorialBlocker = transform.FindDeepChild("UI_TutorialBlocker").GetComponent<Image>();
        tutorialButtonHighlight = transform.FindDeepChild("UI_TutorialHighlight").GetComponent<Image>();
        // Must run before DecideOnInitialTabOpened, because isGuide has to be set before
        // CareerButtonPressed reads it.
        var newLevelPopUpExists = CreateLevelUpPopUp();
      
        if (newLevelPopUpExists)
        {
            isGuide = true;
        }
        DecideOnInitialTabOpened();

        // Passing the popup result lets the tutorial darken the blocker only when no popup is
        // already covering the screen.
        CreateSuperPowerTutorial(newLevelPopUpExists);
        Singleton<AudioController>.instance.PlayBackgroundsMusicsInLoop(-1);
        RODO.TryOpenRODOPanel();
    }



    private void DecideOnInitialTabOpened()
    {   
        if (Singleton<Globals>.instance.returnedFromOpeningChest)
        {
            // Consumed once, so later visits to the menu default to the career tab.
            Singleton<Globals>.instance.returnedFromOpeningChest = false;
            LootboxesButtonPressed();
        }
        else
            CareerButtonPressed(false);
    }

    public void CareerButtonPressed(bool playSound = true)
    {
        isInCareer = true;

        // After a level-up popup, the icon is skipped for this one press, because isGuide is reset
        // on the next line.
        if (!isGuide)
            ShowVideoIcon(0.5f);
        isGuide = false;

        // State and the icon are updated before this return, so pressing the active tab again
        // re-offers the icon without creating a second panel.
        if (careerButton.IsActive)
            return;

        if (playSound)
            Singleton<AudioController>.instance.Play("snd_button");

        careerButton.AnimateToActive();

        storyModeController = Instantiate(storyModeControllerPrefab);


        lootboxesButton.AnimateToInactive();

        if (lootboxMenu != null)
        {
            lootboxMenu.HidePanel();
            // Dropping the reference means the next loot-box press instantiates a fresh menu.
            lootboxMenu = null;
        }
    }

    public void LootboxesButtonPressed()
    {
        isInCareer = false;
        // The video icon is only offered on the career tab, so it is hidden here and when leaving
        // for the profile scene.
        Adunion4Unity.Instance.HiddenVideoIcon();

        if (lootboxesButton.IsActive)
            return;

        Singleton<AudioController>.instance.Play("snd_button");

        lootboxesButton.AnimateToActive();

        lootboxMenu = Instantiate(lootboxMenuController);


        careerButton.AnimateToInactive();

        if (storyModeController != null)
        {
            storyModeController.HidePanel();
            storyModeController = null;
        }
    }

    public void PlayerProfileButtonPressed()
    {  
        isInCareer = false;
        Adunion4Unity.Instance.HiddenVideoIcon();
        Singleton<AudioController>.instance.Play("snd_button");
        LoadingCanvasController.LoadScene("PlayerDevelopmentScene");
    }

    public bool CreateLevelUpPopUp()
    {
        if (Singleton<Globals>.instance.rewardsLevelUp != null)
        {
            var go = Instantiate(Resources.Load<GameObject>("UI/UI_NextLevelPanel"));
            var newLevelPopUp = go.GetComponent<NewLevelPopUp>();

            newLevelPopUp.SetRewardsLevelUp(Singleton<Globals>.instance.rewardsLevelUp);
            // Cleared so each level-up reward produces exactly one popup.
            Singleton<Globals>.instance.rewardsLevelUp = null;
            return true;
        }
        return false;
    }

    public void CreateSuperPowerTutorial(bool newLevelPopUpExists)
    {
        if(Singleton<UserPreferences>.instance.playerData.showSuperPowerTutorial)
        {
            tutorialBlocker.gameObject.SetActive(true);
            if(!newLevelPopUpExists)
            {
                // With a popup present, the blocker is enabled without changing its alpha.
                UpdateTutorialAlpha(0.8f);
            }
            StartButtonHighlight();
        }
    }

    void UpdateTutorialAlpha(float alpha)
    {
        tutorialBlocker.color = new Color(tutorialBlocker.color.r, tutorialBlocker.color.g, tutorialBlocker.color.b, alpha);
    }

    public void AnimationTutorial()
    {
        // Tweens the blocker alpha from 0 to 0.87, starting after 0.8 s and running 0.4 s; iTween
        // calls UpdateTutorialAlpha by name, so renaming that method stops the fade.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 0.87f, "delay", 0.8f, "time", 0.4f, "onupdate", "UpdateTutorialAlpha", "easetype", iTween.EaseType.easeOutCirc));
    }


    private void StartButtonHighlight()
    {      
        // Ping-pongs a value between -1 and 2 with no end, feeding it each frame to the highlight
        // material through UpdateTutorialButtonHighlight.
        iTween.ValueTo(gameObject, iTween.Hash("from", -1f, "to", 2f, "delay", 0.2f, "time", 1f, "onupdate", "UpdateTutorialButtonHighlight", "looptype", iTween.LoopType.pingPong));
        tutorialButtonHighlight.color = Color.white;
    }
    
    void UpdateTutorialButtonHighlight(float value)
    {
        tutorialButtonHighlight.materialForRendering.SetFloat("_VerticalLighten", value);
    }

    public void OnBackAction()
    {
        Application.Quit();
    }

    /*-----------StartVideo icon-----------------
     
     */
    public void ShowVideoIcon()
    {

    }

    private void Update()
    {
        // Polled every frame; a touch inside the icon area starts the rewarded video.
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("21");
        }
    }

    public void OnWatchVideoSuccess()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();
        PlayerCurrency.AddMoney(10000);
        PlayerCurrency.AddGems(10);
        // Grants two legendary boxes at price 0 and queues them to be opened, replacing any boxes
        // already queued, then fades out to the opening scene.
        var lootlist = Singleton<LootBoxesManager>.instance.BuyBundleLootBoxesAndOpenIt(new List<LootBoxType> { LootBoxType.LEGENDARY, LootBoxType.LEGENDARY }, 0);
        Singleton<LootBoxesManager>.instance.lootBoxToOpen.Clear();
        Singleton<LootBoxesManager>.instance.lootBoxToOpen.AddRange(lootlist);
        isOpenBox = true;
        Instantiate(Resources.Load("LootBoxes/MainMenuToOpeningCrateFadeOut"));
    }
    /*-----------End video icon-----------------
     
     */
    public void ShowVideoIcon(float dalay)
    {
        StartCoroutine(IShowVideoIcon(dalay));
    }

    IEnumerator IShowVideoIcon(float delay)
    {
        // Waits the given delay before placing the icon and registering OnWatchVideoSuccess as the
        // reward callback.
        yield return StartCoroutine(new WaitForUnscaledTime(delay));
        // A tab left during the wait no longer offers the icon.
        if (!isInCareer) yield break;
        Adunion4Unity.Instance.ShowVideoIcon("p21", "21", 40, 2, 200, 100, false);
        AdVedioCallBack.Instance.SetCallback(OnWatchVideoSuccess);
    }
}
