/*
 * Animates a single upgrade bar point. AppearBarPoint caches its images, grows the point from 0.6
 * to full scale while fading it in over 0.2 s, and flashes a shine child to full alpha and back
 * over 0.15 s each way. AppearBarPoint must run before any tween callback, because it fills the
 * image fields those callbacks use. SetPointWidth gives the point and its shine the same width.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBarPoint : MonoBehaviour
{
    private Image barPointImage;
    private Image barPointShineImage;

    public void AppearBarPoint()
    {
        DefineConnections();
        // Applies the start state at once, so the point is not drawn at full size before the first
        // tween update.
        BarPointAppearTween(0f);
        StartAppearBarPointAnimation();
        EnableShine(true);
        StartShineAnimation();
    }

    public void SetPointWidth(float width)
    {
        RectTransform mainRectTransform = GetComponent<RectTransform>();
        // The child must be named ShineSprite, as in DefineConnections.
        RectTransform shineRectTransform = transform.FindDeepChild("ShineSprite").GetComponent<RectTransform>();

        RectTransform[] widthSettableRTs = new RectTransform[2] { mainRectTransform, shineRectTransform };

        foreach(RectTransform rt in widthSettableRTs)
        {
            Vector2 newSizeDelta = rt.sizeDelta;
            newSizeDelta.x = width;
            rt.sizeDelta = newSizeDelta;
        }
    }

    private void DefineConnections()
    {
        barPointImage = GetComponent<Image>();
        barPointShineImage = transform.FindDeepChild("ShineSprite").GetComponent<Image>();
    }

    private void StartAppearBarPointAnimation()
    {
        iTween.ValueTo(gameObject, iTween.Hash
            (
            "from", 0f,
            "to", 1f,
            "onupdate", "BarPointAppearTween",
            "time", 0.2f,
            "easetype", iTween.EaseType.easeOutQuad
            )
        );

    }

    private void BarPointAppearTween(float value)
    {
        // Value 0..1 maps to scale 0.6..1; for example, 0.5 gives 0.8.
        transform.localScale = Vector3.one * (0.6f + 0.4f * value);
        SetImageAlpha(barPointImage, value);
    }

    private void EnableShine(bool enable)
    {
        barPointShineImage.enabled = enable;
        // The shine starts transparent; the shine tween raises it.
        SetImageAlpha(barPointShineImage, 0f);
    }

    private void StartShineAnimation()
    {
        // Runs alongside the appear tween on the same object. oncomplete chains to
        // ShineOutAnimation to fade the shine back out.
        iTween.ValueTo(gameObject, iTween.Hash
            (
            "from", 0f,
            "to", 1f,
            "time", 0.15f,
            "onupdate", "ShineTweenUpdate",
            "easetype", iTween.EaseType.easeOutQuad,
            "oncomplete", "ShineOutAnimation"
            )
        );
    }

    private void ShineOutAnimation()
    {
        iTween.ValueTo(gameObject, iTween.Hash
            (
            "from", 1f,
            "to", 0f,
            "time", 0.15f,
            "onupdate", "ShineTweenUpdate"
            )
        );
    }

    private void ShineTweenUpdate(float value)
    {
        SetImageAlpha(barPointShineImage, value);
    }

    /// <summary>
    /// Color is a struct, so it is copied, changed and assigned back.
    /// </summary>
    private void SetImageAlpha(Image image, float alpha)
    {
        Color imageColor = image.color;
        imageColor.a = alpha;
        image.color = imageColor;
    }
}
