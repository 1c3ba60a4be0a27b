/*
 * On-screen arrow button that sets the shared horizontal axis of a MovementArrowsInput while
 * pressed or entered by a pointer, and swaps its sprite to show the state. The controller must be
 * assigned through SetArrowsInputController before any pointer event, which
 * MovementArrowsInput.Start does.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MovementArrow : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler {
    [SerializeField] Sprite activeSprite;
    [SerializeField] Sprite inactiveSprite;

    [SerializeField] Image arrowImage;

    public float horizontalAxisInputValue;

    MovementArrowsInput arrowsInputController;

    public void OnPointerDown (PointerEventData data) {
        arrowsInputController.HorizontalAxisInput = horizontalAxisInputValue;
        arrowImage.sprite = activeSprite;
    }

    /// <summary>
    /// Both release and exit write 0 to the shared axis, regardless of which arrow last set it.
    /// </summary>
    public void OnPointerUp (PointerEventData data) {
        arrowsInputController.HorizontalAxisInput = 0;
        arrowImage.sprite = inactiveSprite;
    }

    public void OnPointerExit (PointerEventData data) {
        arrowsInputController.HorizontalAxisInput = 0;
        arrowImage.sprite = inactiveSprite;
    }

    /// <summary>
    /// Entering re-applies this arrow's value and active sprite, the same as a press.
    /// </summary>
    public void OnPointerEnter (PointerEventData data) {
        arrowsInputController.HorizontalAxisInput = horizontalAxisInputValue;
        arrowImage.sprite = activeSprite;
    }

    public void SetArrowsInputController (MovementArrowsInput controller) {
        arrowsInputController = controller;
    }
}
