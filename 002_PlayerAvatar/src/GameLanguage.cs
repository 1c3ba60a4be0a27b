/*
 * Picks the language for the game's texts: the device language Unity reports if it appears in
 * availableLanguages, otherwise English, with a hard-wired test override.
 * GetSystemLanguageForDevice writes the device value into the shared static field first, and the
 * private helper then replaces it in place, so the helper must run after that write.
 */
using UnityEngine;
using Observable;

public static class GameLanguage
{
    private static SystemLanguage currentDeviceLanguageSystem;

    //FOR TEST PURPOSES:
    private static readonly bool _isTestLanguage = false; //set it to TRUE for testing purposes only
    private const SystemLanguage _systemLanguageToTests = SystemLanguage.English;

    public static SystemLanguage[] availableLanguages =
    {
        SystemLanguage.English,
        SystemLanguage.Polish
    };

    public static SystemLanguage GetSystemLanguageForDevice()
    {
        currentDeviceLanguageSystem = Application.systemLanguage;

        GetPersonalizedSystemLanguageOrDefault();

        return currentDeviceLanguageSystem;
    }

    static void GetPersonalizedSystemLanguageOrDefault()
    {
        //FOR TEST PURPOSES:
        if (_isTestLanguage == true)
        {
            currentDeviceLanguageSystem = _systemLanguageToTests;
            return;
        }

        for (int i = 0; i < availableLanguages.Length; i++)
        {
            if (availableLanguages[i] == currentDeviceLanguageSystem)
            {
                currentDeviceLanguageSystem = availableLanguages[i];
                return;
            }
        }

        // Any unlisted language falls back to English, so a German device gets English and a
        // Polish device keeps Polish.
        currentDeviceLanguageSystem = SystemLanguage.English;
    }
}
