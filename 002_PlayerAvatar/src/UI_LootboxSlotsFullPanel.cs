using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Warns before a match that every chest slot is taken, so a won chest would be lost. OK raises
/// OkButtonPressed and closes the panel.
/// </summary>
[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_LootboxSlotsFullPanel : MonoBehaviour
{
    [SerializeField] private Button okButton;

    public event Action OkButtonPressed;

    private CanvasPanelAnimation panelAnimation;

    void Awake()
    {
        panelAnimation = GetComponent<CanvasPanelAnimation>();
        okButton.onClick.AddListener(OnOkButtonPressed);
    }

    void Start()
    {
        panelAnimation.FadeIn();
    }

    private void OnOkButtonPressed()
    {
        // Ignored while fading, so a double press cannot start the match twice.
        if (!panelAnimation.Interactable)
            return;

        Singleton<AudioController>.instance.Play("snd_button");
        panelAnimation.FadeOut();

        if (OkButtonPressed != null)
            OkButtonPressed();
    }
}
