using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chest tab: the slots (UI_LootboxEquipment) and the chest shop. A shop entry's button opens
/// the chest preview with its price; buying there pays the price, opens the chests and takes them
/// to the opening scene.
/// </summary>
[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_LootboxMenu : MonoBehaviour
{
    [Header("Prefabs")]
    [SerializeField] private ChestShopPopupController prefabLootBoxPreview;

    private CanvasPanelAnimation panelAnimation;

    void Awake()
    {
        panelAnimation = GetComponent<CanvasPanelAnimation>();

        foreach (ChestInShopPanel chestInShop in GetComponentsInChildren<ChestInShopPanel>(true))
        {
            chestInShop.GetComponentInChildren<Button>().onClick.AddListener(() => OnChestInShopPressed(chestInShop));
        }
    }

    void Start()
    {
        panelAnimation.FadeIn();
    }

    private void OnChestInShopPressed(ChestInShopPanel chestInShop)
    {
        Singleton<AudioController>.instance.Play("snd_button");
        ChestShopPopupController popUp = Instantiate(prefabLootBoxPreview);
        popUp.InitializePopUp(chestInShop.lootBoxTypes, () =>
        {
            // A null list, when coins are short, makes the popup open the coin shop instead.
            popUp.OnBuyButtonClick(Singleton<LootBoxesManager>.instance.BuyBundleLootBoxesAndOpenIt(chestInShop.lootBoxTypes, chestInShop.price), chestInShop.price);
        }, chestInShop.price);
    }

    internal void HidePanel()
    {
        panelAnimation.FadeOut();
    }
}
