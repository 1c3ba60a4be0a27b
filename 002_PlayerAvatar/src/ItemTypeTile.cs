/*
 * Builds reward tiles for loot box contents. CreateTile instantiates the prefab that GetPrefab
 * maps to an item type and writes the numeric value into the tile for amount-style types. For
 * constant skins, it treats the value as a skin id, looks it up in SkinsManager to choose a
 * background by skin type, and loads the icon from Resources. The random-skin types get the bare
 * prefab with neither text nor icon changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTypeTile : MonoBehaviour
{

    [Header("Prefabs tiles")]
    public GameObject tileXpPrefab;
    public GameObject tileMoneyPrefab;
    public GameObject tileDiamondsPrefab;

    [Space(20f)]
    public GameObject tileCardSkinNormalPrefab;
    public GameObject tileCardSkinSpecialPrefab;
    public GameObject tileCardSkinLegendaryPrefab;

    [Space(20f)]
    public GameObject tileRandomSkinNormalPrefab;
    public GameObject tileRandomSkinSpecialPrefab;
    public GameObject tileRandomSkinLegendaryPrefab;

    [Header("Const Skin Variables")]
    public GameObject tileConstSkinPrefab;
    public Sprite tileBackgroundNormal;
    public Sprite tileBackgroundSpecial;
    public Sprite tileBackgroundLegendary;

    /// <summary>
    /// Cached in Awake; CreateTile needs it only for CONST_SKIN tiles.
    /// </summary>
    SkinsManager skinsManager;

    void Awake()
    {
        skinsManager = Singleton<SkinsManager>.instance;
    }

    /// <summary>
    /// value defaults to 1; it is an amount for text tiles and a skin id for CONST_SKIN tiles.
    /// </summary>
    public GameObject CreateTile(ItemType itemType, Transform parent, int value = 1)
    {
        GameObject newTile = Instantiate(GetPrefab(itemType), parent);

        if (IsTileWithText(itemType)) {
            // Writes to the first Text found in the tile or its children.
            newTile.GetComponentInChildren<Text>().text = value.ToString();
        }

        if (IsTileNeedReplaceIcon(itemType)) {
            SkinData concreteSkin = skinsManager.GetSkin(value);
            // An unknown skin id leaves the prefab's default background and icon.
            if (concreteSkin != null) {

                Image tileBackground = newTile.GetComponent<Image>();

                // Skin types outside these three keep the prefab's background sprite.
                switch (concreteSkin.skinType) {
                    case SkinType.NORMAL:
                        tileBackground.sprite = tileBackgroundNormal;
                        break;
                    case SkinType.SPECIAL:
                        tileBackground.sprite = tileBackgroundSpecial;
                        break;
                    case SkinType.LEGENDARY:
                        tileBackground.sprite = tileBackgroundLegendary;
                        break;
                }

                string imageName = skinsManager.GetSkin(value).lootBoxImage;
                // lootBoxImage is used as a Resources path, and the sprite goes on the first Image
                // under the tile's first child.
                newTile.transform.GetChild(0).GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(imageName);
            }
        }

        return newTile;
    }

    private GameObject GetPrefab(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.XP:
                return tileXpPrefab;
            case ItemType.MONEY:
                return tileMoneyPrefab;
            case ItemType.DIAMONDS:
                return tileDiamondsPrefab;
            case ItemType.CARD_SKIN_NORMAL:
                return tileCardSkinNormalPrefab;
            case ItemType.CARD_SKIN_SPECIAL:
                return tileCardSkinSpecialPrefab;
            case ItemType.CARD_SKIN_LEGENDARY:
                return tileCardSkinLegendaryPrefab;
            case ItemType.RANDOM_SKIN_NORMAL:
                return tileRandomSkinNormalPrefab;
            case ItemType.RANDOM_SKIN_SPECIAL:
                return tileRandomSkinSpecialPrefab;
            case ItemType.RANDOM_SKIN_LEGENDARY:
                return tileRandomSkinLegendaryPrefab;
            case ItemType.CONST_SKIN:
                return tileConstSkinPrefab;
            default:
                return null;
        }
    }

    /// <summary>
    /// Currencies, XP and card skins show their value as text; every other type returns false.
    /// </summary>
    public bool IsTileWithText(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.XP:
            case ItemType.MONEY:
            case ItemType.DIAMONDS:
            case ItemType.CARD_SKIN_NORMAL:
            case ItemType.CARD_SKIN_SPECIAL:
            case ItemType.CARD_SKIN_LEGENDARY:
                return true;
        }

        return false;
    }

    public bool IsTileNeedReplaceIcon(ItemType itemType)
    {
        if (itemType == ItemType.CONST_SKIN) {
            return true;
        }
        return false;
    }
}
