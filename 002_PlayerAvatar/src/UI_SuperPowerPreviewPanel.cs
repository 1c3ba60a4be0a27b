/*
 * Shows one super power's details: texts, preview image, level progress, parameter rows with the
 * next level's change, an upgrade button, and a use button or an in-use label. Awake caches
 * singletons and the list panel and registers for back actions. Initialize fills the data right
 * after instantiation, and Start fades the panel in. Upgrading spends the next level's price,
 * raises and saves the stored level, then refreshes the list and this panel; using the power sets
 * and saves the power in use. TutorialModeOn leaves the back manager, swaps the background for a
 * blocker, and makes Start run the highlight animations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_SuperPowerPreviewPanel : MonoBehaviour, IBackAction
{

    [SerializeField] private Text _panelTitle;
    [SerializeField] private Image _superPowerIcon;
    [SerializeField] private Text _superPowerDescription;
    [SerializeField] private UI_SuperPowersLevelsProgress _superPowersProgress;
    [SerializeField] private UI_SkillParamsList _skillsParamsList;
    [SerializeField] private UI_UpgradeSuperPowerButton _upgradePowerButton;
    [SerializeField] private GameObject selectSuperPowerButton;
    [SerializeField] private GameObject superPowerInUseText;

    private SuperPowers.SuperPower _superPower;

    private UserPreferences userPreferences;
    private SuperPowerDataManager superPowerDataManager;
    private UI_SuperPowersPanel superPowersPanelController;
    private CanvasPanelAnimation _panelAnimation;

    //Tutorial variables
    private bool tutorialMode = false;
    private Image tutorialBlocker;
    private Image tutorialHighlightUpgrade;
    private Image tutorialHighlightUse;

    private void Awake()
    {
        userPreferences = Singleton<UserPreferences>.instance;
        superPowerDataManager = Singleton<SuperPowerDataManager>.instance;
        // Found once here. Upgrading and using the power call its RefreshPanel, and the tutorial
        // animates its object, so a UI_SuperPowersPanel must exist when this panel is created.
        superPowersPanelController = FindObjectOfType<UI_SuperPowersPanel>();

        tutorialBlocker = transform.FindDeepChild("UI_TutorialBlocker").GetComponent<Image>();

        _panelAnimation = GetComponent<CanvasPanelAnimation>();
        // Registered on creation; TutorialModeOn unregisters the panel again.
        Singleton<Globals>.instance.backManager.RegisterObject(this);
    }

    private void Start()
    {
        _panelAnimation.FadeIn();
        // tutorialMode is only seen here if TutorialModeOn ran before Start, as UI_SuperPower does
        // right after instantiating and initializing the panel.
        if (tutorialMode)
        {
            tutorialHighlightUpgrade = transform.FindDeepChild("UI_TutorialHighlightUpgrade").GetComponent<Image>();
            tutorialHighlightUse = transform.FindDeepChild("UI_TutorialHighlightUse").GetComponent<Image>();
            AnimationTutorial();
            StartButtonUpgradeHighlight();
            StartButtonSetHighlight();
        }
    }

    public void Initialize(SuperPowers.SuperPower superPower)
    {
        _superPower = superPower;
        this.SetData();
    }

    public void UseSuperPower()
    {
        userPreferences.playerData.playerSuperPowers.SetInUseSuperPower(_superPower);
        // The choice is saved before the list is refreshed so the list reads the new power in use.
        userPreferences.Save();
        superPowersPanelController.RefreshPanel();

        // Outside the tutorial the panel just fades out; in the tutorial it stays and the usage
        // tutorial scene is loaded instead.
        if (!tutorialMode)
        {
            _panelAnimation.FadeOut();
        }
        else
        {
            OnClickUseTutorialButton();
        }

        Singleton<AudioController>.instance.Play("snd_super_power_use_in_menu");
    }

    public void OnBackAction()
    {
        if (_panelAnimation.Interactable)
        {
            Singleton<AudioController>.instance.Play("snd_button");
            _panelAnimation.FadeOut();
        }
    }

    #region PrivateMethods
    void SetData()
    {
        // The power in use shows a label in place of the use button.
        if (userPreferences.playerData.playerSuperPowers.GetInUseSuperPower() == _superPower)
        {
            selectSuperPowerButton.SetActive(false);
            superPowerInUseText.SetActive(true);
        }
        else
        {
            superPowerInUseText.SetActive(false);
            selectSuperPowerButton.SetActive(true);
        }

        ISuperPowerDataList powerData = superPowerDataManager.GetBaseSuperPowerList(_superPower);
        _superPowerIcon.sprite = powerData.GetPreviewImage();
        _panelTitle.text = powerData.GetTranslatedSuperPowerName();
        _superPowerDescription.text = powerData.GetTranslatedSuperPowerDescription();
        int currentLevel = GetCurrentLevel();
        _superPowersProgress.Initialize(powerData.GetMaxLevel(), currentLevel);
        // At max level the upgrade button is disabled and no next-level price is looked up.
        // Otherwise it shows the price of level currentLevel + 1; for example, level 2 of 5 shows
        // the price of level 3.
        if (currentLevel >= powerData.GetMaxLevel())
        {
            _upgradePowerButton.SetEnable(false);
        }
        else
        {
            _upgradePowerButton.SetPrice(powerData.GetLevel(currentLevel + 1).price);
            _upgradePowerButton.SetEnable(true);
        }
        // Appends rows to the parameter list without clearing it; the caller clears it first when
        // needed.
        this.AddSuperPowerParamaters();
    }

    void RefreshPanel()
    {
        _upgradePowerButton.SetEnable(false);
        selectSuperPowerButton.SetActive(false);
        // Old rows are removed first because SetData appends rows and would otherwise double them.
        _skillsParamsList.ClearList();
        this.SetData();
    }

    public void BuyUpgradeSuperPower()
    {
        // Without enough money, the coin tab of the purchase panel opens instead and nothing is
        // bought.
        if (CanBuy() == false)
        {
            Singleton<AudioController>.instance.Play("snd_button");
            UI_IAPPanel.CrateIAPPanel(UI_IAPPanel.IAPPanelTab.COIN);
            return;
        }

        // At max level nothing is bought and an error is logged.
        if (IsExistsGreaterLevel() == false)
        {
            Debug.LogError("NIE ISTNIEJE WIEKSZY POZIOM A PRZYCISK DO KUPOWANIA JEST WIDOCZNY I KILKALNY");
            return;
        }

        Singleton<AudioController>.instance.Play("snd_super_power_improve_in_menu");

        // The price is read before the level is raised because GetCurrentPrice uses the current
        // level. The save comes before both panels re-read the level.
        PlayerCurrency.ConsumeMoney(GetCurrentPrice());
        userPreferences.playerData.playerSuperPowers.SetSuperPowerLevel(_superPower, GetCurrentLevel() + 1);
        userPreferences.Save();
        superPowersPanelController.RefreshPanel();
        this.RefreshPanel();

        // Reports the level just stored after the upgrade.
        CustomAnalytics.AnalyticsController.OnUpgradePower(_superPower, userPreferences.playerData.playerSuperPowers.GetPlayerSuperPower(_superPower).currentLevel);

        if (tutorialMode)
        {
            // In the tutorial, after the upgrade the upgrade button is turned off and the use
            // button shown, leading the player to the use step.
            OnClickUpgradeTutorialButton();
        }
    }

    private bool CanBuy()
    {
        // Money equal to the price is enough; for example, 100 money buys an upgrade costing 100.
        return PlayerCurrency.Money >= GetCurrentPrice();
    }

    private bool IsExistsGreaterLevel()
    {
        ISuperPowerDataList powerData = superPowerDataManager.GetBaseSuperPowerList(_superPower);
        if (GetCurrentLevel() < powerData.GetMaxLevel())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A power with no player record counts as level 0, the same rule UI_SuperPower uses.
    /// </summary>
    int GetCurrentLevel()
    {        
        PlayerSuperPower playerSuperPower = userPreferences.playerData.playerSuperPowers.GetPlayerSuperPower(_superPower);

        int currentLevel = 0;
        if (playerSuperPower != null)
        {
            currentLevel = playerSuperPower.currentLevel;
        }

        return currentLevel;
    }

    private int GetCurrentPrice()
    {
        ISuperPowerDataList powerData = superPowerDataManager.GetBaseSuperPowerList(_superPower);
        int currentLevel = GetCurrentLevel();
        return powerData.GetLevel(currentLevel + 1).price;
    }

    private void AddSuperPowerParamaters()
    {
        ISuperPowerDataList powerData = superPowerDataManager.GetBaseSuperPowerList(_superPower);

        int currentLevel = GetCurrentLevel();
        // nextLevel is capped at the max level. For example, level 3 of 5 compares 3 with 4, while
        // level 5 of 5 compares 5 with 5 and hides the change.
        int nextLevel = Mathf.Min(currentLevel + 1, powerData.GetMaxLevel());

        bool showNewLevel = true;
        if (currentLevel == nextLevel)
        {
            showNewLevel = false;
        }

        // Each tuple is read as description, old value, new value and unit.
        List<System.Tuple<string, float, float, string>> paramsList = powerData.GetParams(currentLevel, nextLevel);

        foreach (System.Tuple<string, float, float, string> paramData in paramsList)
        {
            AddParameter(paramData.Item1, paramData.Item2, paramData.Item3, paramData.Item4, showNewLevel);
        }
        // Runs after all rows are added so the widest row is known.
        _skillsParamsList.Resize();
    }

    private void AddParameter(string description, float oldValue, float newValue, string unit, bool showNewValue)
    {
        // The row gets the difference, not the new value; for example, old 10 and new 12.5 display
        // as 10 with "+ 2.5".
        float paramDiff = newValue - oldValue;
        _skillsParamsList.AddParam(description, oldValue, paramDiff, unit, showNewValue);
    }

    // Tutorials
    public void TutorialModeOn()
    {
        tutorialMode = true;
        // Leaving the back manager keeps back actions from closing the panel during the tutorial.
        Singleton<Globals>.instance.backManager.UnregisterObject(this);

        //Disabling main background
        transform.FindDeepChild("UI_Background").gameObject.SetActive(false);
        tutorialBlocker.gameObject.SetActive(true);

        // These states override the ones SetData set, so this must run after Initialize. A power
        // already upgraded goes straight to the use button; otherwise only the upgrade button is
        // offered.
        if (this.IsTutorialSkillWasBought())
        {
            _upgradePowerButton.SetEnable(false);
            superPowerInUseText.SetActive(false);
            selectSuperPowerButton.SetActive(true);
        }
        else
        {
            _upgradePowerButton.SetEnable(true);
            superPowerInUseText.SetActive(false);
            selectSuperPowerButton.SetActive(false);
        }
    }

    private bool IsTutorialSkillWasBought()
    {
        // Level 1 or above counts as bought.
        if (Singleton<UserPreferences>.instance.playerData.playerSuperPowers.GetPlayerSuperPower(_superPower).currentLevel >= 1)
        {
            return true;
        }
        return false;
    }

    private void OnClickUseTutorialButton()
    {
        LoadingCanvasController.LoadScene("TutorialSuperpowerUsage");
    }

    private void OnClickUpgradeTutorialButton()
    {
        _upgradePowerButton.SetEnable(false);
        superPowerInUseText.SetActive(false);
        selectSuperPowerButton.SetActive(true);
    }

    private void AnimationTutorial()
    {
        // Tweens a value from 0.92 to 0 on the list panel's object. After 0.6 s, it tweens this
        // panel's blocker from 0 to 0.92, so the dimming moves from the list to this panel. Each
        // run calls UpdateTutorialAlpha by name on its own target.
        iTween.ValueTo(superPowersPanelController.gameObject, iTween.Hash(
            "from", 0.92f,
            "to", 0f,
            "delay", 0f,
            "time", 0.4f,
            "onupdate", "UpdateTutorialAlpha",
            "easetype", iTween.EaseType.linear
        ));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 0.92f,
            "delay", 0.6f,
            "time", 0.4f,
            "onupdate", "UpdateTutorialAlpha",
            "easetype", iTween.EaseType.linear
        ));
    }

    private void UpdateTutorialAlpha(float alpha)
    {
        tutorialBlocker.color = new Color(tutorialBlocker.color.r, tutorialBlocker.color.g, tutorialBlocker.color.b, alpha);
    }

    private void StartButtonUpgradeHighlight()
    {
        // The upgrade and use highlights share the same timing, so they pulse together, 0.5 s each
        // way, without end.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "delay", 0.2f,
            "time", 0.5f,
            "onupdate", "UpdateUpgradeTutorialButtonHighlight",
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.pingPong
        ));
    }

    private void UpdateUpgradeTutorialButtonHighlight(float alpha)
    {
        tutorialHighlightUpgrade.color = new Color(tutorialHighlightUpgrade.color.r, tutorialHighlightUpgrade.color.g, tutorialHighlightUpgrade.color.b, alpha);
    }

    private void StartButtonSetHighlight()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "delay", 0.2f,
            "time", 0.5f,
            "onupdate", "UpdateUseTutorialButtonHighlight",
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.pingPong
        ));
    }

    private void UpdateUseTutorialButtonHighlight(float alpha)
    {
        tutorialHighlightUse.color = new Color(tutorialHighlightUse.color.r, tutorialHighlightUse.color.g, tutorialHighlightUse.color.b, alpha);
    }

    #endregion
}
