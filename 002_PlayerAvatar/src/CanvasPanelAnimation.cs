/*
 * Fades a panel's CanvasGroup in or out over a quarter second of unscaled time, so it also runs
 * while the game is paused. FadeIn activates the object first and raises OnPanelShow when the
 * panel is fully shown. After FadeOut the panel is destroyed, or, for a panel that is shown again
 * (destroyOnFadeOut off), left active at alpha 0 without taking input, so FindObjectOfType still
 * finds it.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasPanelAnimation : MonoBehaviour
{
    private const float FADE_TIME = 0.25f;

    /// <summary>
    /// On for the panels spawned for one use (pop-ups, pause, options, store); off for the ones
    /// faded in again (store tabs, tutorial messages, the player data hub).
    /// </summary>
    [SerializeField]
    private bool destroyOnFadeOut = true;

    public Observable.Subject OnPanelShow = new Observable.Subject();

    private Coroutine fade;

    /// <summary>
    /// False while a fade runs and while the panel is hidden.
    /// </summary>
    public bool Interactable
    {
        get { return fade == null && GetComponent<CanvasGroup>().alpha > 0f; }
    }

    public void FadeIn()
    {
        gameObject.SetActive(true);
        StartFade(1f);
    }

    public void FadeOut()
    {
        // A panel that was never shown has nothing to fade, and an inactive one cannot run it.
        if (gameObject.activeInHierarchy)
        {
            StartFade(0f);
        }
    }

    private void StartFade(float alpha)
    {
        if (fade != null)
        {
            StopCoroutine(fade);
        }
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = alpha > 0f;
        fade = StartCoroutine(Fade(canvasGroup, alpha));
    }

    private IEnumerator Fade(CanvasGroup canvasGroup, float alpha)
    {
        float startAlpha = canvasGroup.alpha;
        for (float elapsed = 0f; elapsed < FADE_TIME; elapsed += Time.unscaledDeltaTime)
        {
            canvasGroup.alpha = Mathf.Lerp(startAlpha, alpha, elapsed / FADE_TIME);
            yield return null;
        }
        canvasGroup.alpha = alpha;
        canvasGroup.interactable = alpha > 0f;
        fade = null;

        if (alpha > 0f)
        {
            OnPanelShow.Rise();
        }
        else if (destroyOnFadeOut)
        {
            Destroy(gameObject);
        }
    }
}
