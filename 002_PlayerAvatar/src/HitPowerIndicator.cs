/*
 * Shows a hit-power bar whose width follows the last value given, then fades the bar, its
 * background and its frame out after half a second with no new value. Each SetHitPower call
 * cancels the pending wait coroutine and any running fade tween, restores full alpha and restarts
 * the wait, so repeated calls keep the bar visible. The fade is an iTween value tween that calls
 * SetBarAlpha on every update and OnFadingOutBarCompleted at the end.
 */
using UnityEngine;
using System.Collections;

public class HitPowerIndicator : MonoBehaviour {

    /// <summary>
    /// This is the bar width at power 1; for example, power 0.5 gives 1.2 units.
    /// </summary>
    float maxBarWidth = 2.4f;
    float waitToFadeOutBarTime = 0.5f;

    SpriteRenderer barBackground;
    SpriteRenderer barFrame;
    SpriteRenderer barSprite;

    Coroutine fadeOutBarCoroutine;
    string fadingOutBarTween;
    bool activeTween;

    void Awake()
    {
        barSprite = transform.FindDeepChild("HitForceBar").GetComponent<SpriteRenderer>();
        barBackground = transform.FindDeepChild("HitPowerIndicator").GetComponent<SpriteRenderer>();
        barFrame = transform.FindDeepChild("HitForceFrame").GetComponent<SpriteRenderer>();

        // The bar starts hidden until the first SetHitPower.
        SetBarAlpha(0);
    }

    public void SetHitPower(float value)
    {
        if (fadeOutBarCoroutine != null)
        {
            StopCoroutine(fadeOutBarCoroutine);
        }

        // activeTween guards the stop because fadingOutBarTween only holds a name once a fade has
        // started.
        if (activeTween)
        {
            iTween.StopByName(this.gameObject, fadingOutBarTween);
            activeTween = false;
        }

        SetBarAlpha(1);
        barSprite.size = new Vector2(value * maxBarWidth, barSprite.size.y);

        fadeOutBarCoroutine = StartCoroutine(WaitToFadeOutBar());
    }

    IEnumerator WaitToFadeOutBar()
    {
        yield return new WaitForSeconds(waitToFadeOutBarTime);
        FadeOutBar();
    }

    void FadeOutBar()
    {
        // The instance id in the tween name makes stopping by name affect only this indicator's
        // fade.
        fadingOutBarTween = "fadingOutBarTween" + GetInstanceID();
        // iTween calls the onupdate and oncomplete methods by their string names, so renaming
        // SetBarAlpha or OnFadingOutBarCompleted breaks the fade without a compile error.
        iTween.ValueTo(gameObject, iTween.Hash("name", fadingOutBarTween, "from", 1f, "to", 0f, "time", 0.08f, "onupdate", "SetBarAlpha", "oncomplete", "OnFadingOutBarCompleted"));
        activeTween = true;
    }

    void SetBarAlpha(float value)
    {
        SetSpriteRendererAlpha(barSprite, value);
        SetSpriteRendererAlpha(barBackground, value);
        SetSpriteRendererAlpha(barFrame, value);
    }

    void SetSpriteRendererAlpha(SpriteRenderer spriteRenderer, float alpha)
    {
        // Color is a struct, so it has to be copied, changed and assigned back.
        Color c = spriteRenderer.color;
        c.a = alpha;
        spriteRenderer.color = c;
    }

    void OnFadingOutBarCompleted()
    {
        activeTween = false;
    }
}
