/*
 * Upgrade button inside a skill bar. It forwards presses to the parent SkillUpgradeBar, shows
 * whatever gem price it is given, and hides itself either with a fade-and-shrink tween or by
 * deactivating its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUpgradeBarButton : MonoBehaviour
{
    private SkillUpgradeBar skillBar;

    private Text gemPriceText;

    private CanvasGroup buttonCanvasGroup;
    private Button buttonComponent;

    /// <summary>
    /// Scale the button shrinks to as its alpha reaches zero.
    /// </summary>
    private float minButtonScaleOnDisappearing = 0.6f;

    private void Awake()
    {
        skillBar = GetComponentInParent<SkillUpgradeBar>();

        gemPriceText        = transform.FindDeepChild("GemPrice").GetComponent<Text>();

        buttonCanvasGroup   = GetComponent<CanvasGroup>();
        buttonComponent     = GetComponent<Button>();
    }

    public void OnButtonPressed()
    {
        skillBar.AddSkillPointOnButtonPress();
    }

    public void SetSkillUpgradePriceInGems(int gemsPrice)
    {
        gemPriceText.text = gemsPrice.ToString();
    }

    public void DisappearButton()
    {
        // iTween calls DisappearingButtonTween by name on each update, passing values from 1 down
        // to 0 over 0.3 s.
        iTween.ValueTo(gameObject, iTween.Hash
            (
            "from", 1f,
            "to", 0f,
            "onupdate", "DisappearingButtonTween",
            "time", 0.3f,
            "easetype", iTween.EaseType.easeOutQuad
            )
        );

        // Clicks are blocked at once, before the tween has finished.
        buttonComponent.interactable = false;
    }

    private void DisappearingButtonTween(float value)
    {
        buttonCanvasGroup.alpha = value;
        // Maps value 1..0 onto scale 1..0.6; for example, 0.5 gives 0.6 + 0.5 * 0.4 = 0.8.
        transform.localScale = Vector3.one * (minButtonScaleOnDisappearing + value * (1 - minButtonScaleOnDisappearing));
    }

    public void EnableButton()
    {
        this.gameObject.SetActive(true);
    }

    public void DisableButton()
    {
        this.gameObject.SetActive(false);
    }
}
