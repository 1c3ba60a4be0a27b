/*
 * Holds the on-screen super power button, movement arrows and action buttons assigned in the
 * inspector, and fades them together through the CanvasGroup. Multi-touch is enabled while this
 * object exists and disabled when it is destroyed, so several touch controls can be held at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
public class ScreenInputManager : MonoBehaviour
{
    [SerializeField]
    SuperPowerButtonController _superPowerButton;
    public SuperPowerButtonController SuperPowerButton
    {
        get { return _superPowerButton; }
    }

    [SerializeField]
    MovementArrowsInput _movementArrows;
    public MovementArrowsInput MovementArrows
    {
        get { return _movementArrows; }
    }

    [SerializeField]
    StandardActionButtonsInputHandler _actionButtons;
    public StandardActionButtonsInputHandler ActionButtons
    {
        get { return _actionButtons; }
    }

    CanvasGroup canvasGroup;

    void Awake()
    {
        Input.multiTouchEnabled = true;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void SetAlpha(float value) 
    {
        canvasGroup.alpha = value;
    }

    private void OnDestroy()
    {
        // Disables multi-touch globally, whatever its value was before Awake.
        Input.multiTouchEnabled = false;
    }
}
