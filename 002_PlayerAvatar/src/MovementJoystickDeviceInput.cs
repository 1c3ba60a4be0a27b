using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Touch = UnityEngine.Touch;

public class MovementJoystickDeviceInput : MonoBehaviour {
    public MovementJoystick movementJoystick;
    public Transform defaultJoystickTransform;

    public GameObject inputField;

    Vector3 defaultJoystickPosition;
    bool joystickPressed = false;

    GraphicRaycaster graphicRaycaster;

    int fingerId = -1;

    void Awake () {
        graphicRaycaster = GetComponent<GraphicRaycaster> ();
        defaultJoystickPosition = defaultJoystickTransform.position;

        SetupDefaultJoystick ();
        CheckPlatform ();
    }

    void CheckPlatform () {
#if UNITY_EDITOR || UNITY_STANDALONE
        return;
#endif

#if UNITY_WEBGL && !UNITY_EDITOR
        if (!Application.isMobilePlatform) {
            enabled = false;
        }
#endif
    }

    void OnPointerDown (Touch touch) {
        joystickPressed = true;

        if (movementJoystick != null) {
            movementJoystick.CheckForInput = true;
        }
    }

    public void OnPointerUp () {
        joystickPressed = false;
        fingerId = -1;

        SetupDefaultJoystick ();

        if (movementJoystick != null) {
            movementJoystick.CheckForInput = false;
            movementJoystick.ResetMovementVector ();
        }
    }

    void Update () {
        if (!joystickPressed) {
            CheckJoystickTouchBegin ();
        }

        if (joystickPressed) {
            Touch? touch = GetTouchOfFinger (fingerId);

            if (touch == null || touch.Value.phase == TouchPhase.Ended || touch.Value.phase == TouchPhase.Canceled) {
                OnPointerUp ();
                return;
            }

            if (movementJoystick != null) {
                movementJoystick.TouchPosition = touch.Value.position;
            }
        }
    }

    void CheckJoystickTouchBegin () {
        if (Input.touchCount > 0) {
            foreach (Touch touch in Input.touches) {
                if (touch.phase == TouchPhase.Began) {
                    if (CheckIfTouchHitsInputField (touch)) {
                        fingerId = touch.fingerId;
                        OnPointerDown (touch);
                    }
                }
            }
        }
    }

    Touch? GetTouchOfFinger (int fingerId) {
        if (Input.touchCount > 0) {
            foreach (Touch touch in Input.touches) {
                if (touch.fingerId == fingerId) {
                    return touch;
                }
            }
        }

        return null;
    }

    bool CheckIfTouchHitsInputField (Touch touch) {
        PointerEventData pointerData = new PointerEventData (FindObjectOfType<EventSystem> ());
        pointerData.position = touch.position;

        List<RaycastResult> results = new List<RaycastResult> ();
        graphicRaycaster.Raycast (pointerData, results);

        foreach (RaycastResult result in results) {
            if (result.gameObject == inputField) {
                return true;
            }
        }

        return false;
    }

    void SetupDefaultJoystick () {
        if (movementJoystick != null) {
            movementJoystick.InputZonePosition = defaultJoystickPosition;
        }
    }
}
