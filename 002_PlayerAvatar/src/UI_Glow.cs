/*
 * Pulses the alpha of a list of images back and forth between the current glow level and full
 * until stopped. Stopping resets them to transparent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Glow : MonoBehaviour
{
    public List<Image> glowsSprites = new List<Image>();

    private float animationTime = 0.55f;

    private float glowProgress;

    private void Awake()
    {
        SetGlowProgress(0);
    }

    public void PlayGlow()
    {
        // Stopping first prevents two tweens from running on the same object. Starting from
        // glowProgress avoids a jump in alpha.
        iTween.Stop(gameObject);

        // ignoretimescale keeps the pulse running even when the game's time scale is zero.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", glowProgress,
            "to", 1,
            "time", animationTime,
            "looptype", iTween.LoopType.pingPong,
            "onupdate", "SetGlowProgress",
            "ignoretimescale", true));
    }

    public void StopGlow()
    {
        iTween.Stop(gameObject);
        SetGlowProgress(0);
    }

    private void SetGlowProgress(float progress)
    {
        glowProgress = progress;

        foreach(Image img in glowsSprites)
        {
            img.SetAlpha(glowProgress);
        }
    }
}
