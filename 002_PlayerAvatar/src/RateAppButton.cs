/*
 * Swaps the button's sprite and text color between normal and pressed states on pointer events and
 * fires onButtonPressedEvent on release. A release only counts if the pointer has not left the
 * button since it went down, because OnPointerExit clears isPressing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RateAppButton : MonoBehaviour, 
                      IPointerDownHandler, 
                      IPointerUpHandler,
                      IPointerExitHandler {

    // Button targer image component
    public Image buttonTargetGraphic;

    [Space(10)]
    // Button normal sprite
    public Sprite normalButtonSprite;

    // Button pressed sprite
    public Sprite pressedButtonSprite;


    [Space(10)]
    // Text component of button
    public Text buttonTargetText;

    [Space(10)]
    public Color normalTextColor = Color.white;
    public Color pressedTextColor = Color.white;

    [Space(10)]
    // Event fired when user pressed button and removed cursor with event
    public UnityEvent onButtonPressedEvent;

    // Button is pressed
    private bool isPressing;

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressing = true;

        buttonTargetGraphic.sprite = pressedButtonSprite;
        buttonTargetText.color = pressedTextColor;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isPressing)
        {
            // Cleared first, so a later pointer-up without a new press does nothing.
            isPressing = false;

            // The event runs before the normal visuals are restored.
            OnButtonPressed();

            buttonTargetGraphic.sprite = normalButtonSprite;
            buttonTargetText.color = normalTextColor;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPressing = false;

        buttonTargetGraphic.sprite = normalButtonSprite;
        buttonTargetText.color = normalTextColor;
    }

    private void OnButtonPressed()
    {
        // Skips the call when no event object is assigned.
        if(onButtonPressedEvent != null)
        {
            onButtonPressedEvent.Invoke();
        }
    }
}
