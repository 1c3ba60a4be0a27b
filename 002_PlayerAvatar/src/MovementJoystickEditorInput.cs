/*
 * Maps the arrow keys onto MovementJoystick's axes. Left and right follow the most recently
 * pressed key, and releasing one falls back to the other if it is still held.
 */
using UnityEngine;

public class MovementJoystickEditorInput : MonoBehaviour {
    public MovementJoystick movementJoystick;

    bool goingRight = false;
    bool goingLeft = false;

    void Update () {
        if (Input.GetKeyDown (KeyCode.LeftArrow)) {
            goingLeft = true;
            goingRight = false;
        }

        if (Input.GetKeyDown (KeyCode.RightArrow)) {
            goingLeft = false;
            goingRight = true;
        }

        // For example, hold Left and press Right, and the joystick goes right; release Right while
        // Left is still held, and it goes left again.
        if (Input.GetKeyUp (KeyCode.LeftArrow)) {
            if (Input.GetKey (KeyCode.RightArrow)) {
                goingLeft = false;
                goingRight = true;
            } else {
                goingLeft = false;
                goingRight = false;
            }
        }

        if (Input.GetKeyUp (KeyCode.RightArrow)) {
            if (Input.GetKey (KeyCode.LeftArrow)) {
                goingLeft = true;
                goingRight = false;
            } else {
                goingLeft = false;
                goingRight = false;
            }
        }

        // Vertical is written only when Up is pressed or released, while horizontal is rewritten
        // every frame below.
        if (Input.GetKeyDown (KeyCode.UpArrow)) {
            movementJoystick.VerticalAxisInput = 1;
        } else if (Input.GetKeyUp (KeyCode.UpArrow)) {
            movementJoystick.VerticalAxisInput = 0;
        }

        if (goingLeft) {
            movementJoystick.HorizontalAxisInput = -1;
        } else if (goingRight) {
            movementJoystick.HorizontalAxisInput = 1;
        } else {
            movementJoystick.HorizontalAxisInput = 0;
        }
    }
}
