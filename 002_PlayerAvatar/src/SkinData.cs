/*
 * Read-only description of one skin as built by SkinsLoader: id, skin type, shop and loot box
 * image paths, shop price, name tag and gender.
 */
using UnityEngine.UI;

public class SkinData
{
    public readonly int id;
    public readonly SkinType skinType;
    public readonly string shopImage;
    public readonly string lootBoxImage;
    public readonly int shopPrice;
    public readonly string nameTag;
    public readonly Gender gender;

    public SkinData(int id, string shopImage, string lootBoxImage, int shopPrice, SkinType skinType, string nameTag, Gender gender)
    {
        this.id = id;
        this.shopImage = shopImage;
        this.lootBoxImage = lootBoxImage;
        this.shopPrice = shopPrice;
        this.skinType = skinType;
        this.nameTag = nameTag;
        this.gender = gender;
    }

    public string GetTranslatedNameTag()
    {
        // The name tag is a lookup key, translated through LanguageController on every call.
        return LanguageController.instance.GetStringWithNewLinesAndSpaces(nameTag);
    }
}
