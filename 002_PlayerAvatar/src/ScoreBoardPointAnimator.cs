/*
 * Animates a score digit's Text. A fade out lowers it by up to 40 units while its alpha drops to
 * 0, then invokes a stored callback. A fade in runs the same tween backwards, back to the rest
 * position, with an overshooting ease. FadingOutTween applies both the position and the alpha for
 * each tween value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScoreBoardPointAnimator : MonoBehaviour 
{
    RectTransform rectTransform;
    Text pointsTextComponent;

    float pointDefaultPosY;
    float pointDescendingMaxValue = -40f;

    UnityAction onFadeOutCompleted;

    private void Awake() 
    {
		pointsTextComponent = GetComponent<Text>();
		rectTransform = GetComponent<RectTransform>();
		// Rest y is captured once; every tween position is an offset from it.
		pointDefaultPosY = rectTransform.anchoredPosition.y;
	}

	/// Wlaczenie animacji schodzenia i wygaszania punktu.
  public void FadeOutPoint(UnityAction onFadeOutCompleted)
	{
        // Only the latest callback is kept, so a second fade out started before completion
        // replaces the first.
        this.onFadeOutCompleted = onFadeOutCompleted;

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f, "to", 1f, "onupdate", "FadingOutTween", "time", 0.15f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "OnFadeOutCompleted"));
    }

    /// <summary>
    /// iTween calls this by name through "oncomplete" when the fade out ends.
    /// </summary>
    void OnFadeOutCompleted() 
    {
        if (onFadeOutCompleted != null)
            onFadeOutCompleted.Invoke();
    }

	void FadingOutTween(float value)
	{
        // Example: value 0.5 places the text 20 units below rest at alpha 0.5.
        float posY = pointDefaultPosY + pointDescendingMaxValue * value;
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, posY);

        SetTextAlpha(pointsTextComponent, 1f - value);
    }

	public void FadeInPoint()
	{
        // easeOutBack overshoots past 0, so the text briefly rises above its rest position before
        // settling.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f, "to", 0f, "onupdate", "FadingOutTween", "time", 0.2f, "easetype", iTween.EaseType.easeOutBack));
    }

    void SetTextAlpha(Text text, float alpha) 
    {
        Color color = text.color;
        color.a = alpha;
        text.color = color;
    }
}
