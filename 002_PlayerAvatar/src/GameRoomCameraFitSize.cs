/*
 * On start, enlarges an orthographic camera's size on screens narrower than 16:9, so the
 * horizontal extent matches what a 16:9 screen shows.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class GameRoomCameraFitSize : MonoBehaviour
{
    private const float orginalAspectRatio = 16f / 9f;

    // Use this for initialization
    void Start()
    {
        Camera cam = this.GetComponent<Camera>();
        float currentAspectRatio = cam.aspect;
        if (currentAspectRatio >= orginalAspectRatio || Mathf.Approximately(currentAspectRatio, orginalAspectRatio))
            return;

        // For 4:3 (1.333) the fix is 1.778 / 1.333 = 1.333, so size 5 becomes 6.67 and the width
        // stays 2 * 6.67 * 1.333 = 17.78.
        float aspectRatioFix = orginalAspectRatio / currentAspectRatio;
        cam.orthographicSize *= aspectRatioFix;
    }
}
