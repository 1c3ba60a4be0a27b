/*
 * Each frame, sets the indicator back to a fixed local x offset under its parent, then pushes it
 * inside the horizontal view of the main orthographic camera. Screen width and indicator width are
 * measured once in Awake, so later changes to camera size, aspect or sprite are not seen. The
 * borders themselves follow the camera's current x.
 */
using UnityEngine;

public class HitPowerIndicatorPositioner : MonoBehaviour {
    
    Camera mainCamera;
    float screenWidth;

    // going to be uses as position offset and for screen position clamp
    float indicatorWidth;

    float LeftScreenBorder { get { return mainCamera.transform.position.x - screenWidth * 0.5f; } }
    float RightScreenBorder { get { return mainCamera.transform.position.x + screenWidth * 0.5f; } }

    void Awake()
    {
        mainCamera = Camera.main;
        // orthographicSize is half the view height; for example, size 5 at a 16:9 aspect gives a
        // width of about 17.8.
        float screenHeight = mainCamera.orthographicSize * 2;
        screenWidth = screenHeight * mainCamera.aspect;

        // The factor 1.3 widens the measured sprite to leave a margin at the screen edge.
        indicatorWidth = GetComponent<SpriteRenderer>().bounds.size.x * 1.3f;
    }
	
	void Update ()
    {
        Transform indicatorLocalPositioner = transform;
        Vector3 localPositionerPoisition = indicatorLocalPositioner.localPosition;
        // The local x is reset every frame before clamping, so a clamp from the previous frame
        // never carries over.
        localPositionerPoisition.x = -0.1F;
        indicatorLocalPositioner.localPosition = localPositionerPoisition;

        ClampTransformPositionInsideCamera();
    }

    void ClampTransformPositionInsideCamera()
    {
        // Only one side is corrected per frame; if the indicator is wider than the screen, the
        // left-edge branch wins.
        if ((transform.position.x - indicatorWidth * 0.5f) <= LeftScreenBorder)
        {
            SetHorizontalPosition(LeftScreenBorder + indicatorWidth * 0.5f);
        }
        else if ((transform.position.x + indicatorWidth * 0.5f) >= RightScreenBorder)
        {
            SetHorizontalPosition(RightScreenBorder - indicatorWidth * 0.5f);
        }
    }

    /// <summary>
    /// Sets the world x position.
    /// </summary>
    void SetHorizontalPosition(float posX)
    {
        Vector3 indicatorPosition = transform.position;
        indicatorPosition.x = posX;
        transform.position = indicatorPosition;
    }
}
