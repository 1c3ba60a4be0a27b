/*
 * Holds the horizontal input produced by the two MovementArrow buttons, which it links to itself
 * on Start. movementVector.y is never changed here.
 */
using UnityEngine;

public class MovementArrowsInput : MonoBehaviour {
    bool inputBlocked = false;

    public bool InputBlocked {
        get { return inputBlocked; }
        set { inputBlocked = value; }
    }

    public MovementArrow leftArrow;
    public MovementArrow rightArrow;

    public Vector2 movementVector;

    public float HorizontalAxisInput {
        get {
            return movementVector.x;
        }
        set {
            // While input is blocked, writes are ignored and the last value stays; blocking does
            // not reset the axis to 0.
            if (!inputBlocked) {
                movementVector = new Vector2 (value, movementVector.y);
            }
        }
    }

    void Start () {
        leftArrow.SetArrowsInputController (this);
        rightArrow.SetArrowsInputController (this);
    }
}
