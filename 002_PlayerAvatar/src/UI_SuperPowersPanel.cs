/*
 * Builds a panel with one UI_SuperPower entry per super power in unlock-level order and sets the
 * title. Start fades the panel in. While the player data flag showSuperPowerTutorial is set, the
 * in-use super power is reset to None and the panel is not registered with the back manager. In
 * that case Start freezes the grid layout, raises a dimming blocker, puts the first entry above it
 * and fades the blocker in. Otherwise the back action closes the panel by raising
 * SuperPowersPanelClosed and fading out.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_SuperPowersPanel : MonoBehaviour, IBackAction
{
    [SerializeField]
    private UI_SuperPower _superPowerPrefab;
    [SerializeField]
    private RectTransform _powersGrid;

    private System.Collections.Generic.List<UI_SuperPower> superPowerPanels = new System.Collections.Generic.List<UI_SuperPower>();

    private CanvasPanelAnimation _panelAnimation;
    /// <summary>
    /// Image on the child named UI_TutorialBlocker, found in Awake; UpdateTutorialAlpha changes
    /// only its alpha.
    /// </summary>
    private Image tutorialBlocker;

    private void Awake()
    {
        tutorialBlocker = transform.FindDeepChild("UI_TutorialBlocker").GetComponent<Image>();

        // Outside the tutorial the panel registers itself so the back manager can call
        // OnBackAction.
        if (!Singleton<UserPreferences>.instance.playerData.showSuperPowerTutorial)
            Singleton<Globals>.instance.backManager.RegisterObject(this);
        else
            Singleton<UserPreferences>.instance.playerData.playerSuperPowers.SetInUseSuperPower(SuperPowers.SuperPower.None);

        _panelAnimation = GetComponent<CanvasPanelAnimation>();
        InitializePanel();

        UITitlePanel titlePanel = FindObjectOfType<UITitlePanel>();
        if (titlePanel != null)
        {
            titlePanel.SetTitle(Singleton<LanguageController>.instance.GetStringWithSpaces("SuperPower_Title"));
        }
    }

    private void Start()
    {
        _panelAnimation.FadeIn();
        CreateSuperPowerTutorial();
    }

    private void InitializePanel()
    {
        bool first = true;
        var superPowers = Singleton<SuperPowerDataManager>.instance.GetSuperPowersByUnlockLevel();
        foreach (var superPower in superPowers)
        {
            var spPanel = Instantiate(_superPowerPrefab, _powersGrid);
            spPanel.Initialize(superPower);
            // Only the first entry in unlock order gets tutorial mode.
            if (first && Singleton<UserPreferences>.instance.playerData.showSuperPowerTutorial)
                spPanel.TutorialModeOn();

            superPowerPanels.Add(spPanel);
            first = false;
        }
    }

    public void OnBackAction()
    {
        // The back action is ignored while the panel animation reports it is not interactable.
        if (_panelAnimation.Interactable)
        {
            CharacterDevelopmentObservers.SuperPowersPanelClosed.Rise();
            _panelAnimation.FadeOut();
        }
    }

    public static UI_SuperPowersPanel CreatePanel()
    {
        // Loads the prefab from Resources by this path, so it must stay under a Resources folder
        // at UI/PlayerDevelopment/.
        var panelPrefab = Resources.Load<UI_SuperPowersPanel>("UI/PlayerDevelopment/UI_SuperPowersPanel");
        return Instantiate(panelPrefab);
    }

    public void RefreshPanel()
    {
        for (int i = 0; i < superPowerPanels.Count; i++)
        {
            superPowerPanels[i].RefreshPanel();
        }
    }

    private void CreateSuperPowerTutorial()
    {
        if (Singleton<UserPreferences>.instance.playerData.showSuperPowerTutorial)
        {
            // The layout is rebuilt and the canvases updated before the GridLayoutGroup is
            // disabled. This lets the entries keep their computed positions when their sibling
            // order changes below.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_powersGrid);
            Canvas.ForceUpdateCanvases();
            _powersGrid.GetComponent<GridLayoutGroup>().enabled = false;
            GameObject tutorialBlocker = transform.FindDeepChild("UI_TutorialBlocker").gameObject;
            tutorialBlocker.SetActive(true);
            // The blocker goes last, then the first entry is moved to the last index, so it draws
            // above the blocker. This needs at least one super power.
            tutorialBlocker.transform.SetAsLastSibling();
            superPowerPanels[0].transform.SetSiblingIndex(_powersGrid.transform.childCount - 1);
            AnimationTutorial();
        }
    }

    private void AnimationTutorial()
    {
        // After a 0.6 s delay, the alpha goes linearly from 0 to 0.92 over 0.4 s. iTween calls
        // UpdateTutorialAlpha by name each step, so that method must stay public with a float
        // parameter.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f,
                                                "to", 0.92f,
                                                "delay", 0.6f,
                                                "time", 0.4f,
                                                "onupdate", "UpdateTutorialAlpha",
                                                "easetype", iTween.EaseType.linear));
    }

    public void UpdateTutorialAlpha(float alpha)
    {
        this.tutorialBlocker.color = new Color(this.tutorialBlocker.color.r, this.tutorialBlocker.color.g, this.tutorialBlocker.color.b, alpha);
    }
}
