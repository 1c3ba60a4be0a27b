/*
 * Base behaviour for a centred UI panel. It fades in on Start and fades out from
 * OnAcceptButtonPressed, using the CanvasPanelAnimation that RequireComponent guarantees is on the
 * same object.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

[RequireComponent (typeof (CanvasPanelAnimation))]
public class CenterPanelManager : MonoBehaviour {
    [SerializeField] protected Button acceptButton;

    CanvasPanelAnimation panelAnimation;

    protected bool ControllEnabled => panelAnimation.Interactable;

    protected virtual void Awake () {
        panelAnimation = GetComponent<CanvasPanelAnimation> ();
    }

    protected virtual void Start () {
        panelAnimation.FadeIn ();
    }

    public virtual void OnAcceptButtonPressed () {
        // Presses are ignored while the animation reports that it is not interactable.
        if (ControllEnabled) {
            panelAnimation.FadeOut ();
        }
    }

    public void SetOnOkButtonAction (UnityEngine.Events.UnityAction action) {
        // Listeners accumulate, so each call adds one more without removing earlier ones.
        acceptButton.onClick.AddListener (action);
    }
}
