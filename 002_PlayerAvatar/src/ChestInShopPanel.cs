/*
 * Shows a shop entry's price. Start takes the loot box manager's money price when exactly one box
 * type is listed, keeps the inspector price otherwise, and then rebuilds the label's layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestInShopPanel : MonoBehaviour
{
    public List<LootBoxType> lootBoxTypes;
    public int price;

    Text priceText;

    LootBoxesManager lootBoxesManager;

    void Awake()
    {
        DefineConnections();
    }

    void Start()
    {
        if (lootBoxTypes.Count == 1) {
            price = lootBoxesManager.GetLootBoxType(lootBoxTypes[0]).moneyBuyPrice;
        }
        priceText.text = price.ToString();

        // Forcing the rebuild makes the label's size fit the new text in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(priceText.rectTransform);
    }

    private void DefineConnections()
    {
        lootBoxesManager = Singleton<LootBoxesManager>.instance;
        priceText = this.transform.FindDeepChild("UI_PriceText").GetComponent<Text>();
    }
}
