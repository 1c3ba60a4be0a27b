/*
 * Sets the CanvasScaler on this object once in Awake by comparing the screen's aspect ratio with
 * 16:9. Screens wider than 16:9 get matchWidthOrHeight 1 (match height), and narrower or exactly
 * 16:9 screens get 0 (match width). inverseScale swaps the two values. CalculateAndSetAspectRatio
 * is public, so it can be called again later.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class CanvasScalerMatchToAspectRation : MonoBehaviour
{
    public bool inverseScale;

    private void Awake()
    {
        CalculateAndSetAspectRatio();
    }

    public void CalculateAndSetAspectRatio()
    {
        float perfectAspect = 16.0f / 9.0f;

        float ratio = (float)Screen.width / (float)Screen.height;

        if (!inverseScale)
        {
            Scale(perfectAspect, ratio);
        }
        else
        {
            InverseScale(perfectAspect, ratio);
        }
    }

    private void Scale(float perfectAspect, float ratio)
    {
        // A ratio exactly equal to 16:9 is not greater, so it takes the else branch.
        if (ratio > perfectAspect)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
        }
        else
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0.0f;
        }
    }

    private void InverseScale(float perfectAspect, float ratio)
    {
        if (ratio > perfectAspect)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0.0f;
        }
        else
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
        }
    }
}
