/*
 * Decides whether to show the RODO_Info prefab: it is created only when the saved RODOAccepted
 * flag is false and the device language is outside the four listed; otherwise Globals is told
 * consent is accepted.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RODO
{
    private static List<SystemLanguage> disallowedLanguages;

    static RODO()
    {
        disallowedLanguages = new List<SystemLanguage>
        {
            SystemLanguage.Turkish,
            SystemLanguage.Portuguese,
            SystemLanguage.Japanese,
            SystemLanguage.Russian
        };
    }

    public static void TryOpenRODOPanel()
    {
        if (!Singleton<UserPreferences>.instance.playerData.RODOAccepted && IsRODOLanguage())
        {
            GameObject.Instantiate(Resources.Load("RODO_Info"));
        }
        else
        {
            Globals.instance.OnRodoAccepted();
        }
    }

    public static bool IsRODOLanguage()
    {
        // Returns true for every language not in the list, so devices set to Turkish, Portuguese,
        // Japanese or Russian go straight to OnRodoAccepted.
        return !disallowedLanguages.Contains(GameLanguage.GetSystemLanguageForDevice());
    }
}
