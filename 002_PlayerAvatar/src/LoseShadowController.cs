/*
 * Fades a shadow sprite in as soon as the object awakes, raising its alpha from zero to 0.55 over
 * a quarter second.
 */
using UnityEngine;

public class LoseShadowController : MonoBehaviour
{
    private SpriteRenderer loseShadow;

    void Awake()
    {
        loseShadow = GetComponent<SpriteRenderer>();
        AppearLoseShadow();
    }

    void AppearLoseShadow()
    {
        loseShadow.enabled = true;

        // Alpha is set to 0 at once so the sprite doesn't show at full opacity before the tween's
        // first update.
        OnLoseShadowTween(0f);

        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 0.55f,
            "onupdate", "OnLoseShadowTween",
            "time", 0.25f,
            "easetype", iTween.EaseType.easeOutQuad
        ));
    }

    void OnLoseShadowTween(float alpha)
    {
        Color color = loseShadow.color;
        color.a = alpha;
        loseShadow.color = color;
    }
}
