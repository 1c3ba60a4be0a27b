/*
 * Virtual on-screen joystick that turns a touch position into a digital movement vector each frame
 * and draws a ball clamped to the input circle. MovementJoystickDeviceInput sets TouchPosition and
 * toggles CheckForInput, which gates Update; MovementJoystickEditorInput writes the axis
 * properties directly instead. Horizontal output is -1, 0 or 1 and vertical output is 0 or 1, both
 * measured against inputZoneRadius from the transform's centre. Awake must run before
 * CheckForInput is set, because it caches the ball transform and its normal sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vector2 = UnityEngine.Vector2;

public class MovementJoystick : MonoBehaviour {
    private Sprite normalJoystickBallSprite;
    public Sprite pressedJoystickBallSprite;

    Transform joystickBallTransform;
    Vector2 defaultJoystickBallLocalPosition;
    bool checkForInput;
    Vector2 touchPosition;
    Vector2 movementVector;

    public bool drawGizmos = true;

    /// <summary>
    /// Radii are in the same world units as transform.position. The dead, input and margin radii
    /// are drawn as red, green and blue gizmo circles.
    /// </summary>
    public float deadZoneRadius = 20.0f;
    public float inputZoneRadius = 60.0f;
    public float marginZoneRadius = 80.0f;

    /// <summary>
    /// Fraction of inputZoneRadius that an upward offset must exceed to set the vertical axis to 1.
    /// </summary>
    private float verticalDigitalInputThreshold = 0.8f;
    /// <summary>
    /// Offset below the centre, in world units, of the horizontal line used by
    /// IsInputLimitedDownwards and InputLimitedDownardsAction.
    /// </summary>
    public float downardsInputLimit = -40.0f;

    public bool CheckForInput {
        get {
            return checkForInput;
        }
        set {
            checkForInput = value;

            if (checkForInput) {
                joystickBallTransform.GetComponent<Image> ().sprite = pressedJoystickBallSprite;
            } else {
                joystickBallTransform.GetComponent<Image> ().sprite = normalJoystickBallSprite;
            }
        }
    }

    public Vector3 InputZonePosition {
        get { return transform.position; }
        set { transform.position = new Vector3 (value.x, value.y, 0); }
    }

    public Vector2 JoystickBallPosition {
        get { return joystickBallTransform.position; }
        set { joystickBallTransform.position = value; }
    }

    public Vector2 TouchPosition {
        get { return touchPosition; }
        set { touchPosition = value; }
    }

    public float HorizontalAxisInput {
        get { return movementVector[0]; }
        set { movementVector = new Vector2 (value, movementVector.y); }
    }

    public float VerticalAxisInput {
        get { return movementVector[1]; }
        set { movementVector = new Vector2 (movementVector.x, value); }
    }

    void Awake () {
        // Requires a descendant named JoystickBallImage that has an Image. Its starting local
        // offset is later added to world positions to place the ball.
        joystickBallTransform = transform.FindDeepChild ("JoystickBallImage");
        defaultJoystickBallLocalPosition = joystickBallTransform.localPosition;
        normalJoystickBallSprite = joystickBallTransform.GetComponent<Image> ().sprite;
    }

    void Update () {
        if (checkForInput) {
            InputZoneAction (touchPosition);
            MoveJoystickBall ();
        }
    }

    bool IsInputWithinRadius (Vector2 touchPosition, float radius) {
        Vector2 inputZoneCenter = transform.position;
        float distance = Vector2.Distance (inputZoneCenter, touchPosition);

        if (distance <= radius) {
            return true;
        } else {
            return false;
        }
    }

    bool IsHorizontalInputWithinRadius (Vector2 touchPosition, float radius) {
        Vector2 inputZoneCenter = transform.position;
        if (Mathf.Abs (touchPosition.x - inputZoneCenter.x) <= radius) {
            return true;
        } else {
            return false;
        }
    }

    bool IsInputLimitedDownwards (Vector2 touchPosition) {
        Vector2 inputZoneCenter = transform.position;
        // Returns true at or below the limit line. With a limit of -40 and a centre y of 100,
        // touches at y 60 or lower count.
        if (touchPosition.y <= (inputZoneCenter.y + downardsInputLimit)) {
            return true;
        }
        return false;
    }

    void InputLimitedDownardsAction (Vector2 touchPosition) {
        Vector2 inputZoneCenter = transform.position;

        float pointOnLineX = inputZoneCenter.x - 100;
        float pointOnLineY = (inputZoneCenter.y + downardsInputLimit);
        float secondPointOnLineX = inputZoneCenter.x + 100;
        float secondPointOnLineY = (inputZoneCenter.y + downardsInputLimit);

        // Computes the point-to-line distance for the line through the two points. Because both
        // points share the same y, this reduces to |touch.y - lineY|; with a line at 60 and a
        // touch at 30 it gives 30.
        float distanceToVirtualLine = (Mathf.Abs (((secondPointOnLineY - pointOnLineY) * touchPosition.x) -
            ((secondPointOnLineX - pointOnLineX) * touchPosition.y) +
            secondPointOnLineX * pointOnLineY - secondPointOnLineY * pointOnLineX) /
            Mathf.Sqrt (Mathf.Pow (secondPointOnLineY - pointOnLineY, 2) +
            Mathf.Pow (secondPointOnLineX - pointOnLineX, 2)));

        // The zone moves by that distance along the centre-to-touch direction, not straight down.
        Vector2 directionVector = (touchPosition - inputZoneCenter).normalized * distanceToVirtualLine;

        InputZonePosition += (Vector3) directionVector;
    }

    void InputZoneAction (Vector2 touchPosition) {
        Vector2 inputZoneCenter = transform.position;

        // Vertical is upward only. With radius 60, an offset of 50 gives 0.83, which exceeds 0.8
        // and becomes 1; 45 gives 0.75 and becomes 0; any downward offset gives 0.
        float verticalAxisValue = (this.touchPosition.y - inputZoneCenter.y) / inputZoneRadius;
        if (verticalAxisValue > this.verticalDigitalInputThreshold) {
            verticalAxisValue = 1f;
        } else {
            verticalAxisValue = 0f;
        }

        // Horizontal uses a band of ±0.2. With radius 60, 15 to the right gives 0.25 and becomes
        // 1, while 10 gives 0.17 and becomes 0.
        float horizontalAxisValue = (this.touchPosition.x - inputZoneCenter.x) / inputZoneRadius;
        if (horizontalAxisValue > 0.2f) {
            horizontalAxisValue = 1.0f;
        } else if (horizontalAxisValue < -0.2f) {
            horizontalAxisValue = -1.0f;
        } else {
            horizontalAxisValue = 0;
        }

        movementVector = new Vector2 (horizontalAxisValue, verticalAxisValue);
    }

    void OutsideJoystickAction (Vector2 touchPosition) {
        Vector2 inputZoneCenter = transform.position;
        // Distance beyond the margin circle, scaled by 1.01. A touch 100 from the centre with
        // margin 80 moves the zone 20.2 toward it, leaving the touch 79.8 away, just inside the
        // margin.
        float distance = Vector2.Distance (touchPosition, inputZoneCenter) - marginZoneRadius;

        Vector2 directionVector = (touchPosition - inputZoneCenter).normalized * distance;

        InputZonePosition += ((Vector3) directionVector) * 1.01f;
    }

    void MoveJoystickBall () {
        Vector2 pos = transform.position;

        // Clamps the ball to the input circle. With centre (100,100), touch (200,100) and radius
        // 60, the ball lands at (160,100) plus the default offset.
        if (Vector2.Distance (touchPosition, pos) > inputZoneRadius) {
            JoystickBallPosition = pos + (touchPosition - pos).normalized * inputZoneRadius + defaultJoystickBallLocalPosition;
        } else {
            JoystickBallPosition = touchPosition + defaultJoystickBallLocalPosition;
        }
    }

    /// <summary>
    /// Re-centres the ball on the zone as well as zeroing both axes.
    /// </summary>
    public void ResetMovementVector () {
        movementVector = Vector2.zero;
        JoystickBallPosition = InputZonePosition.ToVector2 () + defaultJoystickBallLocalPosition;
    }

    public void OnDrawGizmos () {
        if (!drawGizmos) {
            return;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere (InputZonePosition, deadZoneRadius);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere (InputZonePosition, inputZoneRadius);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere (InputZonePosition, marginZoneRadius);

        Gizmos.color = Color.magenta;
        // Draws the chord of the input circle at height verticalDigitalInputThreshold above the
        // centre. Its half-width, r·cos(asin(h/r)), equals sqrt(r² − h²).
        float alpha = Mathf.Asin (verticalDigitalInputThreshold / inputZoneRadius);
        Vector3 pointOneOfVerticalAxisDigitalThresholdLine = new Vector3 (transform.position.x - inputZoneRadius * Mathf.Cos (alpha), transform.position.y + verticalDigitalInputThreshold, 0);
        Vector3 pointTwoOfVerticalAxisDigitalThresholdLine = new Vector3 (transform.position.x + inputZoneRadius * Mathf.Cos (alpha), transform.position.y + verticalDigitalInputThreshold, 0);

        Gizmos.DrawLine (pointOneOfVerticalAxisDigitalThresholdLine, pointTwoOfVerticalAxisDigitalThresholdLine);

        Gizmos.color = Color.yellow;
        // Yellow line, 240 units wide, marking the downward limit.
        Vector3 pointOneOfDownardsLimit = new Vector3 (transform.position.x - 120, transform.position.y + downardsInputLimit, 0);
        Vector3 pointTwoOfDownardsLimit = new Vector3 (transform.position.x + 120, transform.position.y + downardsInputLimit, 0);

        Gizmos.DrawLine (pointOneOfDownardsLimit, pointTwoOfDownardsLimit);
    }
}
