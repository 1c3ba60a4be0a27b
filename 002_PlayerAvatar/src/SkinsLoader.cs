/*
 * Turns one INI section into a SkinData for the base loader, or returns null when the section is
 * unusable. A section needs id, image_shop, image_loot_box and price keys, an id the base class
 * can convert, and both images loadable as sprites under their folders. The price must be from 0
 * up to but not including int.MaxValue. The name_tag, type and gender keys are optional.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkinsLoader : SkinsLoaderBase<SkinData>
{
    private const string idSkinKey = "id";
    private const string shopImageSkinKey = "image_shop";
    private const string lootBoxImageSkinKey = "image_loot_box";
    private const string shopPriceSkinKey = "price";
    private const string skinTypeKey = "type";
    private const string nameTagKey = "name_tag";
    private const string genderTagKey = "gender";

    public SkinsLoader(string pathToFile, string sectionPrefix, string pathToShopImages, string pathToLootBoxImages) : base(pathToFile, sectionPrefix, pathToShopImages, pathToLootBoxImages)
    {
    }

    protected override SkinData LoadItem(INIParser ini, string section)
    {
        if (!ini.IsSectionExists(section))
        {
            return null;
        }

        if (!ini.IsKeyExists(section, idSkinKey))
        {
            return null;
        }

        if (!ini.IsKeyExists(section, shopImageSkinKey))
        {
            return null;
        }

        if (!ini.IsKeyExists(section, lootBoxImageSkinKey))
        {
            return null;
        }

        if (!ini.IsKeyExists(section, shopPriceSkinKey))
        {
            return null;
        }

        // ConvertStringIdToIntId returns null for an id it rejects, which drops the section.
        string id = ini.ReadValue(section, idSkinKey, "0");
        int? checkedId = ConvertStringIdToIntId(id);

        if (!checkedId.HasValue)
        {
            return null;
        }

        // The INI holds only the file name; the folder passed to the constructor is prefixed
        // before the load check.
        string shopImage = pathToShopImages + ini.ReadValue(section, shopImageSkinKey, "");
        if (!CanLoadSprite(shopImage))
        {
            return null;
        }

        string lootBoxImage = pathToLootBoxImages + ini.ReadValue(section, lootBoxImageSkinKey, "");
        if (!CanLoadSprite(lootBoxImage))
        {
            return null;
        }

        // int.MaxValue is the fallback given to ReadValue, so it is rejected along with negative
        // prices.
        int shopPrice = ini.ReadValue(section, shopPriceSkinKey, int.MaxValue);
        if (shopPrice < 0 || shopPrice == int.MaxValue)
        {
            return null;
        }

        string nameTag = ini.ReadValue(section, nameTagKey, "");

        // Uppercased so a lowercase name such as normal matches the NORMAL member; a missing type
        // defaults to NORMAL.
        string skinType = ini.ReadValue(section, skinTypeKey, SkinType.NORMAL.ToString()).ToUpper();
        SkinType returnedSkinType = ConvertStringIntoSkinType(skinType);

        Gender gender = GenderExtension.ParseGender(ini.ReadValue(section, genderTagKey, ""));

        return new SkinData(checkedId.Value, shopImage, lootBoxImage, shopPrice, returnedSkinType, nameTag, gender);
    }

    /// <summary>
    /// Numbers are tried first and matched against the enum's underlying values, so 1 gives the
    /// member whose value is 1 and a number matching none gives NORMAL; text that is not a number
    /// is parsed as a member name.
    /// </summary>
    private SkinType ConvertStringIntoSkinType(string skinTypeString)
    {
        int outputInt;

        // Check if parameter is valid Integer
        if (Int32.TryParse(skinTypeString, out outputInt))
        {
            // Check all SkinType for specific number
            foreach (SkinType skinType in Enum.GetValues(typeof(SkinType)))
                if ((int)skinType == outputInt)
                    return skinType;
            return SkinType.NORMAL;
        }

        SkinType outputSkinType;
        // Check if parameter is valid SkinType
        if (Enum.TryParse(skinTypeString, out outputSkinType))
        {
            // Enum.TryParse is called without ignoring case, so the caller's uppercasing is what
            // lets mixed-case names match.
            return outputSkinType;

        }

        // Default normal
        return SkinType.NORMAL;
    }
}
