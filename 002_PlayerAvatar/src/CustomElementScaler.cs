/*
 * In Start, finds the nearest CanvasScaler on this object or an ancestor and compares its
 * reference aspect ratio with the screen's. It rescales the object's x and y scale by that ratio,
 * directly or inverted. The result is multiplied by multiplierScale, clamped per axis to minScale
 * and then maxScale, and written back once. CustomElementScalerThickAndThin adds and configures
 * this component at runtime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomElementScaler : MonoBehaviour
{
    public Vector2 minScale = new Vector2(0.3f,0.3f);
    public Vector2 maxScale = new Vector2(1f,1f);
    public Vector2 multiplierScale = new Vector2(1f,1f);

    [Space(10)]
    public bool ignoreMinScale;
    public bool ignoreMaxScale;
    
    /// <summary>
    /// Jak jest inverseScale = false obiekt względem rozdzielczości będzie mniejszy,
    /// Jak jest inverseScale = true obiekt względem rozdzielczości będzie większy
    /// </summary>
    [Space(20)]
    public bool inverseScale;

    void Start()
    {
        CanvasScaler canvasScaler = Find<CanvasScaler>(transform);
        // Without a CanvasScaler anywhere up the hierarchy, Start throws and the scale is left
        // unchanged.
        if(canvasScaler == null) throw new Exception("CustomElementScaler need CanvasScaler to work");

        float orginalResolutionRatio = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
        float currentResolutionRatio = (float)Screen.width / (float)Screen.height;
        // The two-argument Vector3 constructor sets z to 0, so the written localScale has z 0.
        Vector3 newScale = new Vector3(transform.localScale.x, transform.localScale.y);

        newScale = CaluclateScale(newScale, orginalResolutionRatio, currentResolutionRatio);
        newScale = new Vector3(newScale.x * multiplierScale.x , newScale.y * multiplierScale.y );
        newScale = CheckMinScale(newScale);
        newScale = CheckMaxScale(newScale);

        transform.localScale = newScale;
    }

    /// <summary>
    /// Example: reference 1920x1080 (1.78) on a 4:3 screen (1.33) with scale 1 gives 0.75 normally
    /// and about 1.33 with inverseScale.
    /// </summary>
    private Vector3 CaluclateScale(Vector3 orginalScale, float orginalRatio, float currentRatio)
    {
        Vector3 newScale = new Vector3(orginalScale.x, orginalScale.y);

        if (inverseScale)
        {
            newScale = orginalScale * orginalRatio / currentRatio;
        }
        else
        {
            newScale = orginalScale * currentRatio / orginalRatio;
        }
            
        return newScale;
    }

    /// <summary>
    /// The min clamp runs before the max clamp, so if a min exceeds its max the max wins.
    /// </summary>
    private Vector3 CheckMinScale(Vector3 scale)
    {
        Vector3 newScale = new Vector3(scale.x, scale.y);

        if (!ignoreMinScale)
        {
            if (newScale.x <= minScale.x)
            {
                newScale.x = minScale.x;
            }

            if (newScale.y <= minScale.y)
            {
                newScale.y = minScale.y;
            }
        }

        return newScale;
    }

    private Vector3 CheckMaxScale(Vector3 scale)
    {
        Vector3 newScale = new Vector3(scale.x, scale.y);

        if (!ignoreMaxScale)
        {
            if (newScale.x >= maxScale.x)
            {
                newScale.x = maxScale.x;
            }

            if (newScale.y >= maxScale.y)
            {
                newScale.y = maxScale.y;
            }
        }

        return newScale;
    }

    /// <summary>
    /// Checks this transform, then each parent up to the root; returns null once the root has no
    /// match.
    /// </summary>
    private T Find<T>(Transform transform) where T : MonoBehaviour
    {
        if (transform.GetComponent<T>() != null) return transform.GetComponent<T>();
        if(transform.parent == null) return null;
        return Find<T>(transform.parent);
    }
}
