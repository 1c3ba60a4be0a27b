/*
 * Shows a card reward row by choosing the icon and localized text for the reward's type and
 * substituting the card count into that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewLevelCardsReward : MonoBehaviour
{
    #region Variables

    // Components
    [Header("Components")]
    public Image cardIcon;
    public Text cardsRewardText;

    // Cards sprites
    [Header("Cards Sprites")]
    public Sprite specialCardIcon;
    public Sprite legendaryCardIcon;

    #endregion Variables

    public void ShowCardsRewards(CardsReward cardsReward)
	{
        gameObject.SetActive(true);

        // Stays empty for any type other than Special or Legendary, which leaves the label blank
        // and keeps whatever icon was set before.
        string textString = "";

        if(cardsReward.type == CardRewardType.Special)
        {
            cardIcon.sprite = specialCardIcon;
            textString = Singleton<LanguageController>.instance.GetStringWithSpaces("NextLevelPanel_SpecialCardsRewards");

        }
        else if(cardsReward.type == CardRewardType.Legendary)
        {
            cardIcon.sprite = legendaryCardIcon;
            textString = Singleton<LanguageController>.instance.GetStringWithSpaces("NextLevelPanel_LegendaryCardsRewards");
        }


        // Replaces every capital X in the text, so "Get X cards" with an amount of 3 becomes "Get
        // 3 cards".
        textString = textString.Replace("X", cardsReward.cardsAmount.ToString());
        cardsRewardText.text = textString;
	}
}
