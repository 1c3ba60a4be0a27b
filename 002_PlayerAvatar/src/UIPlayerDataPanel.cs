/*
 * Drives the player data screen, which opens the outfits, skills and super powers screens and
 * comes back when they close. Each open button plays a sound, fades this panel out and raises the
 * hide event, and a half-second flag blocks further presses. When the outfits or super powers
 * screens close, observer events call OnBackToPanel, which fades this panel back in and sets the
 * shared title to the player's name. While the player data still flags the super power tutorial,
 * Start dims the screen with a blocker image and pulses the super powers button highlight. If a
 * loading screen is present, it waits for that screen's end callback first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerDataPanel : MonoBehaviour {

    private CanvasPanelAnimation panelAnimation;
    /// <summary>
    /// Set by every open button and cleared 0.5 s later by ResetButtonPress, so a quick double tap
    /// cannot open two screens at once.
    /// </summary>
    private bool buttonClicked = false;

    //Tutorial variables
    private Image tutorialBlocker;
    private Image superPowerHighlightImage;

    void Awake()
    {
        panelAnimation = GetComponent<CanvasPanelAnimation>();

        // Both tutorial images are found by child object name, so these names must match the
        // hierarchy of this panel.
        tutorialBlocker = transform.FindDeepChild("UI_TutorialBlocker").GetComponent<Image>();
        superPowerHighlightImage = transform.FindDeepChild("UI_SuperPowersButton").FindDeepChild("UI_ButtonHighlightSprite").GetComponent<Image>();

        // Paired with the Unregister calls in OnDestroy so a destroyed panel is not called back
        // when those screens close.
        CharacterDevelopmentObservers.OnOutfitsPanelClosed.Register(OnBackToPanel);
        CharacterDevelopmentObservers.SuperPowersPanelClosed.Register(OnBackToPanel);
    }

    void Start()
    {
        SetTitle();
        CreateSuperPowerTutorial();
    }

    public void OnOutfitsButtonPressed()
    {
        if (!buttonClicked)
        {
            OutfitsPanel.UI_OutfitsPanel.CreatePanel();
            HidePanel();
            Singleton<AudioController>.instance.Play("snd_button");
            buttonClicked = true;
            // The coroutine is started by method name, so this string must stay equal to the name
            // of ResetButtonPress.
            StartCoroutine("ResetButtonPress");
        }
    }

    public void OnSkillsButtonPressed()
    {
        if (!buttonClicked)
        {
            Instantiate(Resources.Load<GameObject>("SkillsCanvas"));
            HidePanel();
            Singleton<AudioController>.instance.Play("snd_button");
            buttonClicked = true;
            StartCoroutine("ResetButtonPress");
        }
    }

    public void OnSuperPowersButtonPressed()
    {
        if (!buttonClicked)
        {
            UI_SuperPowersPanel.CreatePanel();
            HidePanel();
            Singleton<AudioController>.instance.Play("snd_button");
            buttonClicked = true;
            StartCoroutine("ResetButtonPress");
        }
    }

    IEnumerator ResetButtonPress()
    {
        yield return new WaitForSeconds(.5f);
        buttonClicked = false;
    }

    public void ShowPanel()
    {
        panelAnimation.FadeIn();
        PlayerDataObservers.OnPlayerDataPanelShow.Rise();
        SetTitle();
    }

    void SetTitle()
    {
        UITitlePanel titlePanel = FindObjectOfType<UITitlePanel>();
        if(titlePanel != null)
        {
            titlePanel.SetTitle(Singleton<UserPreferences>.instance.playerData.playerName);
        }
    }

    public void HidePanel()
    {
        // Only an interactable panel is faded out and announced, so a call while it is not
        // interactable neither fades it nor raises a second hide event.
        if (panelAnimation.Interactable)
        {
            panelAnimation.FadeOut();
            PlayerDataObservers.OnPlayerDataPanelHide.Rise();
        }
    }

    void OnBackToPanel()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        ShowPanel();
    }

    void OnDestroy()
    {
        CharacterDevelopmentObservers.OnOutfitsPanelClosed.Unregister(OnBackToPanel);
        CharacterDevelopmentObservers.SuperPowersPanelClosed.Unregister(OnBackToPanel);
    }

    /////////////// Tutorials /////////////

    void CreateSuperPowerTutorial()
    {
        if (Singleton<UserPreferences>.instance.playerData.showSuperPowerTutorial)
        {
            // The layout is rebuilt and the canvases updated first so the tab buttons get their
            // final positions before the HorizontalLayoutGroup is switched off, which leaves them
            // where they are.
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform.GetComponent<RectTransform>());
            Canvas.ForceUpdateCanvases();
            transform.FindDeepChild("UI_TabsButtons").GetComponent<HorizontalLayoutGroup>().enabled = false;
            tutorialBlocker.gameObject.SetActive(true);

            if (FindObjectOfType<LoadingCanvasController>() != null)
            {
                // The assignment replaces any handler already set there, and the tutorial starts
                // only when the loading animation ends.
                LoadingCanvasController.OnLoadingAnimationEnd = OnLoadingAnimationEndTutorial;
            }
            else
            {
                // With no loading screen, the blocker jumps straight to 0.92 alpha instead of
                // fading in.
                UpdateTutorialAlpha(0.92f);
                StartButtonHighlight();
            }
        }
    }

    private void OnLoadingAnimationEndTutorial()
    {
        // Cleared first so the static callback fires only once and keeps no reference to this
        // panel afterwards.
        LoadingCanvasController.OnLoadingAnimationEnd = null;
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 0.92f,
            "delay", 0.2f,
            "time", 0.4f,
            "onupdate", "UpdateTutorialAlpha",
            "easetype", iTween.EaseType.linear
        ));
        StartButtonHighlight();
    }

    private void UpdateTutorialAlpha(float alpha)
    {
        tutorialBlocker.color = new Color(tutorialBlocker.color.r, tutorialBlocker.color.g, tutorialBlocker.color.b, alpha);
    }

    private void StartButtonHighlight()
    {
        // The highlight alpha pulses from 0 to 1 and back without end, 0.5 s each way, because of
        // pingPong looping.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "delay", 0.2f,
            "time", 0.5f,
            "onupdate", "UpdateTutorialButtonHighlight",
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.pingPong
        ));
    }

    private void UpdateTutorialButtonHighlight(float alpha)
    {
        superPowerHighlightImage.color = new Color(superPowerHighlightImage.color.r, superPowerHighlightImage.color.g, superPowerHighlightImage.color.b, alpha);
    }
}
