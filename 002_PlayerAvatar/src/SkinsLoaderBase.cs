/*
 * Reads skins of type T from an INI text asset under Resources. LoadAll walks sections named
 * prefix plus 1, 2, 3… until one is missing, has the subclass's LoadItem build each entry, and
 * keeps only the first entry for each id. LoadLord reads the single prefix plus "lord" section on
 * its own. Protected helpers let LoadItem check sprites, parse ids and search by id.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SkinsLoaderBase<T> where T : SkinData
{
    protected readonly string pathToIniFile;
    protected readonly string sectionPrefix;
    protected readonly string pathToShopImages;
    protected readonly string pathToLootBoxImages;

    protected List<T> skins = new List<T>();

    public SkinsLoaderBase(string pathToIniFile, string sectionPrefix, string pathToShopImages, string pathToLootBoxImages)
    {
        this.pathToIniFile = pathToIniFile;
        this.sectionPrefix = sectionPrefix;
        this.pathToShopImages = pathToShopImages;
        this.pathToLootBoxImages = pathToLootBoxImages;
    }

    public List<T> LoadAll()
    {
        // Each call starts a fresh list, so repeated loads do not accumulate.
        skins = new List<T>();

        var file = Resources.Load<TextAsset>(pathToIniFile);

        var iniFile = new INIParser();
        iniFile.Open(file);

        int i = 1;
        string currentSection = sectionPrefix + i;
        // Numbering stops at the first gap: with sections 1, 2 and 4 present, section 4 is never
        // read.
        while (iniFile.IsSectionExists(currentSection))
        {
            T skin = LoadItem(iniFile, currentSection);
            // A failed entry is logged and skipped, but the section number still advances.
            if (skin == null)
            {
                Debug.LogError("Can't load correct info for " + pathToIniFile + " section=" + currentSection);
            }
            else
            {
                // The first entry with a given id wins; later ones are logged and dropped.
                if (IsDuplicate(skins, skin)){
                    Debug.LogError("Duplicate id=" + skin.id + " for " + pathToIniFile + "section=" + currentSection);
                }
                else
                {
                    skins.Add(skin);
                }
            }
            
            i++;
            currentSection = sectionPrefix + i;
        }
        iniFile.Close();
        return skins;
    }

    private bool IsDuplicate(List<T> skins, T skinToAdd)
    {
        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].id == skinToAdd.id)
            {
                return true;
            }
        }
        return false;
    }

    public T LoadLord()
    {
        var file = Resources.Load<TextAsset>(pathToIniFile);

        var iniFile = new INIParser();
        iniFile.Open(file);
        string section = sectionPrefix + "lord";
        // The lord entry is not checked against the numbered skins, and it may be null after the
        // error log.
        T lordSkin = LoadItem(iniFile, section);
        if(lordSkin == null)
        {
            Debug.LogError("Can't load correct info for " + pathToIniFile + " section=" + section);
        }
        
        iniFile.Close();
        return lordSkin;
    }

    protected bool CanLoadSprite(string path)
    {
        if (Resources.Load<Sprite>(path) == null)
        {
            Debug.LogError("Can't load image [path =" + path + "]");
            return false;
        }
        return true;
    }

    protected int? ConvertStringIdToIntId(string idString)
    {
        int id = 0;
        // Non-numeric or non-positive text gives null: "12" gives 12, while "0", "-3" and "abc"
        // all give null.
        if(!int.TryParse(idString, out id) || id <= 0)
        {
            return null;
        }
        return id;
    }

    protected T GetBaseSkinObject(int id, List<T> collection)
    {
        for (int i = 0; i < collection.Count; i++)
        {
            if (collection[i].id == id)
            {
                return collection[i];
            }
        }
        return null;
    }
    
    protected abstract T LoadItem(INIParser ini, string section);
}
