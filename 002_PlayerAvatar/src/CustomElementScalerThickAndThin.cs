/*
 * In Start, sorts the screen into Normal, Thick (aspect narrower than the CanvasScaler reference)
 * or Thin (wider), within a tolerance. It then adds a CustomElementScaler set up from the matching
 * min, max, multiplier and ignore fields plus resizeMode. Finally it destroys itself, so the added
 * scaler does the actual scaling in its own Start. Thick and Thin use opposite inverseScale values
 * for the same resizeMode, so ResizeSmaller always shrinks and ResizeBigger always grows on both
 * kinds of screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomElementScalerThickAndThin : MonoBehaviour
{
    private enum ScreenSize // obiekt nie podlega pod rozdzielczość
    {
        Normal,
        Thick, // gruba rozdzielczość (np. iphone 4s iphone 5 to właśnie one)
        Thin // sążysta rozdzielczość (większość tabletów)
    }

    public ResizeMode resizeMode;

    /// <summary>
    /// Largest aspect difference still treated as Normal; its absolute value is used, so the sign
    /// does not matter.
    /// </summary>
    public float sensitivyDetectionScreenSize = 0.001f;

    /// <summary>
    /// odpowiada za skalę w trzech trybach wielkości ekranu: grubym, normalnym i cienkim
    /// </summary>
    [Space(20)]
    public Vector2 minThickScale = new Vector2(0.3f, 0.3f);
    public Vector2 maxThickScale = new Vector2(1f, 1f);
    public Vector2 multiplierThickScale = new Vector2(1f, 1f);  //trzeba pamiętac by min thick scale był mniejszy niż ten

    [Space(20)]
    public Vector2 minThinScale = new Vector2(0.3f, 0.3f);
    public Vector2 maxThinScale = new Vector2(1f, 1f);
    public Vector2 multiplierThinScale = new Vector2(1f, 1f);   //trzeba pamiętac by min thin scale był mnsiejse niż ten.


    public bool ignoreThickMinScale;
    public bool ignoreThickMaxScale;

    public bool ignoreThinMinScale;
    public bool ignoreThinMaxScale;

    private void Start()
    {
        CanvasScaler canvasScaler = Find<CanvasScaler>(transform);
        // Throws before any scaler is added if no CanvasScaler is found up the hierarchy.
        if (canvasScaler == null) throw new Exception("CustomElementScalerThickAndThin need CanvasScaler to work");

        float orginalResolutionRatio = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
        float currentResolutionRatio = (float)Screen.width / (float)Screen.height;

        var screenSize = DetectScreenSize(orginalResolutionRatio, currentResolutionRatio);
        CustomElementScaler scaler = gameObject.AddComponent<CustomElementScaler>();

        switch (screenSize)
        {
            case ScreenSize.Normal:
                // Min and max both equal the current x and y scale, so the clamps return exactly
                // the current size whatever ratio the scaler computes.
                scaler.minScale = new Vector2(transform.localScale.x, transform.localScale.y);
                scaler.maxScale = new Vector2(transform.localScale.x, transform.localScale.y);
                scaler.multiplierScale = new Vector2(1, 1);
                scaler.ignoreMinScale = false;
                scaler.ignoreMaxScale = false;
                scaler.inverseScale = false;
                break;
            case ScreenSize.Thick:
                scaler.minScale = minThickScale;
                scaler.maxScale = maxThickScale;
                scaler.multiplierScale = multiplierThickScale;
                scaler.ignoreMinScale = ignoreThickMinScale;
                scaler.ignoreMaxScale = ignoreThickMaxScale;

                switch (resizeMode)
                {
                    // On a narrower screen the direct ratio current/reference is below 1, so
                    // non-inverse scaling shrinks the object.
                    case ResizeMode.ResizeSmaller:
                        scaler.inverseScale = false;
                        break;
                    case ResizeMode.ResizeBigger:
                        scaler.inverseScale = true;
                        break;
                }
                break;
            case ScreenSize.Thin:
                scaler.minScale = minThinScale;
                scaler.maxScale = maxThinScale;
                scaler.multiplierScale = multiplierThinScale;
                scaler.ignoreMinScale = ignoreThinMinScale;
                scaler.ignoreMaxScale = ignoreThinMaxScale;

                switch (resizeMode)
                {
                    // On a wider screen the inverse ratio reference/current is below 1, so inverse
                    // scaling shrinks the object.
                    case ResizeMode.ResizeSmaller:
                        scaler.inverseScale = true;
                        break;
                    case ResizeMode.ResizeBigger:
                        scaler.inverseScale = false;
                        break;
                }
                break;
        }
        // Removes only this component; the added CustomElementScaler stays on the object.
        Destroy(this);
    }

    private ScreenSize DetectScreenSize(float orginalRatio, float currentRatio)
    {
        // Example: a 16:9 reference (1.78) against 4:3 (1.33) gives a difference of 0.44, above
        // 0.001, so the screen is Thick; against 2:1 it is Thin.
        float difference = Mathf.Abs(currentRatio - orginalRatio);
        float sensitivty = Mathf.Abs(sensitivyDetectionScreenSize);

        if (difference <= sensitivty || Mathf.Approximately(difference, sensitivty))
        {
            return ScreenSize.Normal;
        }

        if (currentRatio < orginalRatio)
        {
            return ScreenSize.Thick;
        }
        else if (currentRatio > orginalRatio)
        {
            return ScreenSize.Thin;
        }

        return ScreenSize.Normal;
    }

    /// <summary>
    /// Same upward search as in CustomElementScaler: this transform first, then each parent, null
    /// at the root.
    /// </summary>
    private T Find<T>(Transform transform) where T : MonoBehaviour
    {
        if (transform.GetComponent<T>() != null) return transform.GetComponent<T>();
        if (transform.parent == null) return null;
        return Find<T>(transform.parent);
    }

    public enum ResizeMode
    {
        ResizeSmaller,
        ResizeBigger
    }
}
