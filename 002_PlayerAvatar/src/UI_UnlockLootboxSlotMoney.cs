using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The label of a chest that can be opened at once for coins.
/// </summary>
public class UI_UnlockLootboxSlotMoney : UI_LootboxSlotLabel
{
    [SerializeField] private Text titleText;
    [SerializeField] private Text priceText;

    public string Title
    {
        set { titleText.text = value; }
    }

    public int Price
    {
        set { priceText.text = StringFormater.NumberTousandSpaces(value); }
    }
}
