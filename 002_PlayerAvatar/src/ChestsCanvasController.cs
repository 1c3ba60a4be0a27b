/*
 * Shows and hides the chests canvas with iTween alpha fades and reports through IsAnimationEnded
 * whether a fade is in progress; it can also replace itself with a fresh copy loaded from
 * Resources.
 */
using UnityEngine;

public partial class ChestsCanvasController : MonoBehaviour
{
    bool firstOpenInGameRun = true;

    CanvasGroup canvasGroup;
    Canvas canvas;
    Transform shopPanel;
    Transform equipmentPanel;

    private bool animationEnded;
    private bool destroyChestCanvasController;

    void Awake()
    {
        DefineConnections();

        // Starts hidden and idle, so the first FadeIn begins from zero alpha.
        canvasGroup.alpha = 0f;
        canvas.enabled = false;
        animationEnded = true;
    }

    public void DestroyChestCanvasController()
    {
        destroyChestCanvasController = true;
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        // Only a destroy requested through DestroyChestCanvasController respawns the canvas, under
        // the same parent and with the same name; any other destruction does not.
        if (destroyChestCanvasController) {
            destroyChestCanvasController = false;
            var go = Instantiate(Resources.Load<GameObject>("LootBoxes/ChestsCanvas"), transform.parent);
            go.name = this.gameObject.name;
        }
    }

    public void FadeIn()
    {
        DecideWhichPanelToShow();
        canvas.enabled = true;
        animationEnded = false;

        // iTween calls FadingTween by name on each update; since there is no completion callback
        // here, FadingTween ends the animation when alpha reaches 1.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "onupdate", "FadingTween",
            "time", 0.2f
        ));
    }

    public void FadeOut()
    {
        // Skipped when the canvas is already hidden, so animationEnded is not left false with no
        // tween to reset it.
        if (canvas.enabled) {
            animationEnded = false;
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 1f,
                "to", 0f,
                "onupdate", "FadingTween",
                "time", 0.12f,
                "oncomplete", "OnFadeOutCompleted"
            ));
        }
    }

    private void FadingTween(float alpha)
    {
        canvasGroup.alpha = alpha;
        if (alpha >= 1) {
            animationEnded = true;
        }
    }

    private void OnFadeOutCompleted()
    {
        canvas.enabled = false;
        animationEnded = true;
    }

    public bool IsAnimationEnded()
    {
        return animationEnded;
    }
}
