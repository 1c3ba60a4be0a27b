/*
 * Turns pointer down and up on this UI element into press and release calls that carry the
 * button's action name, through the delegates on the nearest StandardActionButtonsInputHandler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One on-screen action button; reports its action name to the StandardActionButtonsInputHandler
/// above it.
/// </summary>
public class ActionButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] string actionType = "HitAction";

    StandardActionButtonsInputHandler inputHandler;

    void Awake()
    {
        // Looked up only once, so the button must already sit under that handler when it wakes.
        inputHandler = GetComponentInParent<StandardActionButtonsInputHandler>();
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (inputHandler.actionButtonPressed != null)
            inputHandler.actionButtonPressed(actionType);
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (inputHandler.actionButtonReleased != null)
            inputHandler.actionButtonReleased(actionType);
    }
}
