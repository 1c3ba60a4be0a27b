/*
 * Singleton catalogue of skins, loaded once in Awake from the skins/skins INI with skin_N
 * sections. Numbered skins sit in one list and the lord skin is kept apart, so each query can
 * choose whether to include it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinsManager : Singleton<SkinsManager>
{
    private const string pathtoFile = "skins/skins";
    private const string pathToShopImages = "SkinsMenu/";
    private const string pathToLootBoxImages = "PrizePanel/Skins/";
    private const string sectionPrefix = "skin_";

    private List<SkinData> skins = new List<SkinData>();
    private SkinData lordSkin;

	private void Awake()
	{
        var loader = new SkinsLoader(pathtoFile, sectionPrefix, pathToShopImages, pathToLootBoxImages);
        skins = loader.LoadAll();
        // LoadLord reads its own section, so the lord never appears in the numbered list.
        lordSkin = loader.LoadLord();	
	}

    public bool IsSkinExists(int id)
    {
        if(GetSkin(id) != null)
        {
            return true;
        }
        return false;
    }
    public SkinData GetSkin(int id)
    {
        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].id == id)
            {
                return skins[i];
            }
        }
        // The numbered list is searched first, so a numbered skin that shares the lord's id is
        // returned instead of the lord.
        if(lordSkin != null && lordSkin.id == id)
        {
            return lordSkin;
        }
        return null;
    }

    public int GetAllSkinsCount(bool countWithLord)
    {
        return GetAllSkins(countWithLord).Count;
    }

    public int GetSkinsCount(SkinType skinType, bool countWithLord)
    {
        return GetAllSkinsWithFilter(skinType, countWithLord).Count;
    }

    public List<SkinData> GetAllSkins(bool withLord)
    {
        // The list is a copy, so callers can add or remove items without touching the catalogue;
        // the skin objects themselves are shared.
        List<SkinData> allSkins = new List<SkinData>(skins);
        if (withLord && lordSkin != null)
        {
            allSkins.Add(lordSkin);
        }
        return allSkins;
    }

    public List<SkinData> GetAllSkinsWithFilter(SkinType skinType, bool addLord)
    {
        var filteredSkins = new List<SkinData>();
        
        for(int i = 0; i < skins.Count; i++)
        {
            if (skins[i].skinType == skinType)
            {
                filteredSkins.Add(skins[i]);
            }
        }
        // When requested, the lord is appended whatever its own skinType.
        if (addLord&& lordSkin != null)
        {
            filteredSkins.Add(lordSkin);
        }
        return filteredSkins;
    }

    public SkinData GetRandomSkin(SkinType skinType)
    {
        var skins = GetAllSkinsWithFilter(skinType, false);
        if(skins.Count > 0)
        {
            // The integer overload excludes the upper bound, giving an index from 0 to Count − 1.
            // The lord is never picked.
            int randomIndex = Random.Range(0, skins.Count);
            return skins[randomIndex];
        }      
        return null;
    }
}
