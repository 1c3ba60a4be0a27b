/*
 * Slides a banner panel vertically with iTween. Its starting anchored y is the hidden position,
 * and 80 units below that is the exposed one. Expose and Hide tween a 0–1 value in opposite
 * directions, and MovingInfoPanelTween interpolates between the two heights on each update.
 */
using UnityEngine;

public class ScoreBoardInfoPanelController : MonoBehaviour 
{
    RectTransform rectTransform;

	float hiddenPosY;			// pozycja panelu po schowaniu
	float exposedPosY;			// pozycja panelu podczas wyświetlenia

	void Awake() 
	{
        rectTransform = GetComponent<RectTransform>();
        hiddenPosY = rectTransform.anchoredPosition.y;
        // Example: hidden at 40 means exposed at -40.
        exposedPosY = hiddenPosY - 80f;
    }

	public void ExposeInfoPanel()
	{
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f, "to", 1f, "onupdate", "MovingInfoPanelTween", "time", 0.6f, "easetype", iTween.EaseType.easeOutQuart));
    }

	public void HideInfoPanel()
	{
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f, "to", 0f, "onupdate", "MovingInfoPanelTween", "time", 0.4f, "easetype", iTween.EaseType.easeInQuart));
    }

    /// <summary>
    /// iTween calls this by name through "onupdate", so renaming it stops the panel from moving.
    /// </summary>
    void MovingInfoPanelTween(float value)
    {
        float posY = hiddenPosY + (exposedPosY - hiddenPosY) * value;
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, posY);
    }
}
