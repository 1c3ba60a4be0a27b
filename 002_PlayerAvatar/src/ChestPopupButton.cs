/*
 * Fills a chest popup button's price and time labels. Awake caches the localized label plus a
 * space as a prefix, and each SetButtonValues overload appends a price to it or replaces the time
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestPopupButton : MonoBehaviour
{
    public string priceSectionName;
    public Text priceText;
    public Text timeText;
    public ChestShopPopupController chestShopPopupController;

    private string priceTextStart;

    private void Awake()
    {
        LanguageController languageController = Singleton<LanguageController>.instance;
        priceText.text = languageController.GetStringWithNewLinesAndSpaces(priceSectionName);
        // For example, a label L and a price of 50 later display as "L 50".
        priceTextStart = priceText.text + " ";
    }

    private void Start()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(priceText.rectTransform);
    }

    public void SetButtonValues(int openPrice)
    {
        priceText.text = priceTextStart + openPrice.ToString();

        LayoutRebuilder.ForceRebuildLayoutImmediate(priceText.rectTransform);
    }

    public void SetButtonValues(int openPrice, string timeLeft)
    {
        // Only this overload tolerates a missing price or time label.
        if (priceText != null)
        {
            priceText.text = priceTextStart + openPrice.ToString();
            LayoutRebuilder.ForceRebuildLayoutImmediate(priceText.rectTransform);
        }

        if (timeText != null)
        {
            timeText.text = timeLeft;
            LayoutRebuilder.ForceRebuildLayoutImmediate(timeText.rectTransform);
        }
    }

    public void SetButtonValues(string unlockingTime)
    {
        timeText.text = unlockingTime;
        LayoutRebuilder.ForceRebuildLayoutImmediate(timeText.rectTransform);
    }

    public void OnSwitchButtonToOpen(UnityEngine.Events.UnityAction buttonAction)
    {
        // Destroy takes effect at the end of the frame, so the following call to the popup
        // controller still runs.
        Destroy(gameObject);
        chestShopPopupController.SwitchButtonToOpen(buttonAction);
    }
}
