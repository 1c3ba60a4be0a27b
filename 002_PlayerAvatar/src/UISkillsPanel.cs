/*
 * Shows a skills panel that fades in and out through CanvasPanelAnimation and is registered with
 * the back manager only while shown. ShowPanel reuses an instance already in the scene or loads
 * one from Resources. Hiding it, directly or through the back action, also shows the player data
 * panel again.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UISkillsPanel : MonoBehaviour, IBackAction {

    CanvasPanelAnimation panelAnimations;

    void Awake()
    {
        panelAnimations = GetComponent<CanvasPanelAnimation>();
    }

    public void Show()
    {
        Singleton<Globals>.instance.backManager.RegisterObject(this);
        panelAnimations.FadeIn();
    }

    public void Hide()
    {
        HidePanel();
        // A UIPlayerDataPanel must exist in the scene when this runs.
        FindObjectOfType<UIPlayerDataPanel>().ShowPanel();
    }

    void HidePanel()
    {
        panelAnimations.FadeOut();
        Singleton<Globals>.instance.backManager.UnregisterObject(this);
    }

    public void OnBackAction()
    {
        if (panelAnimations.Interactable)
        {
            Hide();
            Singleton<AudioController>.instance.Play("snd_button");
        }
    }

    public static void ShowPanel()
    {
        UISkillsPanel panelInstance = FindObjectOfType<UISkillsPanel>();
        if (panelInstance != null)
        {
            panelInstance.Show();
        }
        else
        {
            panelInstance = Instantiate(Resources.Load<UISkillsPanel>("PlayerDevelopement/UI_SkillsPanel"));
            panelInstance.Show();
        }
    }
}
