/*
 * Writes coin and gem amounts as plain integer text into two Inspector-assigned Text fields. A
 * field left unassigned simply skips its update.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CurrencyButton : ICurrencyButtonView
{
    [SerializeField]
    private Text coinsValueText;

    [SerializeField]
    private Text gemsValueText;

    public override void UpdateCoins(int value)
    {
        if (coinsValueText != null)
        {
            coinsValueText.text = value.ToString();
        }
    }

    public override void UpdateGems(int value)
    {
        if (gemsValueText != null)
        {
            gemsValueText.text = value.ToString();
        }
    }
}
