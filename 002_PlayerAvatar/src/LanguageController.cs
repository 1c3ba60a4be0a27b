/*
 * Serves localized strings from one INI text asset per language, loaded from Resources at
 * "Languages/Strings_" plus the language enum's name, such as Strings_English. On Awake it asks
 * GameLanguage for the language, then closes any open parser and opens a new one; ForceLanguage
 * repeats that reload for another supported language. Each lookup reads the "text" key of the
 * section the caller names, and the helper variants turn marker characters into line breaks or
 * spaces. Lookup failures are logged and yield an empty string.
 */
using UnityEngine;

public class LanguageController : Singleton<LanguageController>
{
    SystemLanguage gameLanguage;
    string gameLanguageString;
    INIParser languageFile;

    const string LANGUAGE_FILE_PREFIX = "Strings_";
    const string LANGUAGE_KEY = "text";
    const string LANGUAGE_DIRECTIORY = "Languages/";

    public string GetStringWithNewLines(string sectionName)
    {
        try
        {
            // '#' in the stored text stands for a line break, so "Hello#World" becomes two lines.
            return GetString(sectionName).Replace('#', '\n');
        }
        catch
        {
            Debug.Log("Error occurred while geting localized string with new line characters");
            return "";
        }
    }

    public string GetStringWithSpaces(string sectionName)
    {
        try
        {
            // '^' becomes a space, so "Play^now" reads "Play now".
            return GetString(sectionName).Replace('^', ' ');
        }
        catch
        {
            Debug.Log("Error occurred while geting localized string with space characters");
            return "";
        }
    }

    public string GetStringWithNewLinesAndSpaces(string sectionName)
    {
        try
        {
            return GetString(sectionName).Replace('#', '\n').Replace('^', ' ');
        }
        catch
        {
            Debug.Log("Error occurred while geting localized string with new line and space characters");
            return "";
        }
    }

    public string GetString(string sectionName)
    {
        try
        {
            // An absent section or key gives the empty default, which is logged as missing but
            // still returned.
            string valueToReturn = languageFile.ReadValue(sectionName, LANGUAGE_KEY, "");
            TestValueForEmptyString(valueToReturn, sectionName);
            return valueToReturn;
        }
        catch
        {
            Debug.Log("Error occurred while geting localized string");
            return "";
        }
    }

    public string GetRichString(string sectionName)
    {
        // Replaces the whole tag sequence <br> with a line break, rather than a single marker
        // character.
        return GetString(sectionName).Replace("<br>", "\n");
    }

    protected void TestValueForEmptyString(string valueToTest, string sectionName)
    {
        // Both an empty value and a lone space are reported as missing translations.
        if (valueToTest == "" || valueToTest == " ")
        {
            Debug.Log("MISSING LANG: sectionName=" + sectionName + " -> " + valueToTest);
        }
    }

    private void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        InitializeGameLanguage();
        InitializeGameLanguageData();
    }

    void InitializeGameLanguage()
    {
        gameLanguage = GameLanguage.GetSystemLanguageForDevice();
        gameLanguageString = gameLanguage.ToString();

        Debug.Log("Język w którym wyświetlamy teksty: " + gameLanguageString);
    }

    void InitializeGameLanguageData()
    {
        // Closing first releases the previous parser before its reference is overwritten, which
        // matters when ForceLanguage reloads.
        CloseCurrentLanguageFile();
        LoadCurrentLanguageIniParser();
    }

    void CloseCurrentLanguageFile()
    {
        if (languageFile != null)
        {
            languageFile.Close();
            languageFile = null;
        }
    }

    void LoadCurrentLanguageIniParser()
    {
        TextAsset textAsset = GetCurrentLanguageTextAsset();
        languageFile = new INIParser();
        languageFile.Open(textAsset);
    }

    TextAsset GetCurrentLanguageTextAsset()
    {
        string currentLanguageFileName = GetCurrentLanguageFileName();
        return Resources.Load<TextAsset>(LANGUAGE_DIRECTIORY + currentLanguageFileName);
    }

    string GetCurrentLanguageFileName()
    {
        // The name comes from SystemLanguage.ToString(), so Polish maps to Strings_Polish.
        return LANGUAGE_FILE_PREFIX + gameLanguageString;
    }

    public SystemLanguage GetSystemLanguage()
    {
        return gameLanguage;
    }

    public string GetSystemLanguageAsString()
    {
        return gameLanguageString;
    }

    public int GetSystemLanguageAsInt()
    {
        return (int)gameLanguage;
    }

    public void ForceLanguage(SystemLanguage lang)
    {
        bool isSupportedLang = false;
        // Only languages in GameLanguage.availableLanguages are accepted; anything else is logged
        // and the current language and file stay as they are.
        for (int i = 0; i < GameLanguage.availableLanguages.Length; i++)
        {
            if (GameLanguage.availableLanguages[i] == lang)
            {
                isSupportedLang = true;
                break;
            }
        }

        if (isSupportedLang == true)
        {
            gameLanguage = lang;
            gameLanguageString = gameLanguage.ToString();
            Debug.Log("Język w którym wyświetlamy teksty: " + gameLanguageString);
            InitializeGameLanguageData();
        }
        else
        {
            Debug.Log("GRA NIE WSPIERA TEGO JEZYKA");
        }
    }
}
