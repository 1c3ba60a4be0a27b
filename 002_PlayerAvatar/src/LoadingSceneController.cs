/*
 * Startup entry point: on Start it closes a window, fetches every shared game service singleton,
 * chooses the first scene from saved player data, then increments the launch counter. The order
 * matters because scene selection reads userPreferences, which is only assigned while the
 * singletons are fetched.
 */
using Progress;
using Worlds;
using UnityEngine;

public class LoadingSceneController : MonoBehaviour
{
    UserPreferences userPreferences;
    Globals globals;

    void Start()
    {
        Adunion4Unity.Instance.CloseWindow();
        DefineConnections();
        InitializePlayGames();
        IncrementGamesRuns();
    }

    private void DefineConnections()
    {
        InitSingletons();
    }

    /// <summary>
    /// Each service is read from Singleton&lt;T&gt;.instance once, so all of them are fetched at
    /// startup; only userPreferences and globals are kept, and the other locals are discarded.
    /// </summary>
    private void InitSingletons()
    {
        userPreferences = Singleton<UserPreferences>.instance;
        globals = Singleton<Globals>.instance;
        LanguageController languageController = Singleton<LanguageController>.instance;
        SkinsManager skinManager = Singleton<SkinsManager>.instance;
        LootBoxesManager lootBoxesManager = Singleton<LootBoxesManager>.instance;
        SuperPowerDataManager superpowerManager = Singleton<SuperPowerDataManager>.instance;
        PlayerXpManager playerXpManager = Singleton<PlayerXpManager>.instance;
        WorldsProgress worldProgress = Singleton<WorldsProgress>.instance;
        WorldsManager worldsManager = Singleton<WorldsManager>.instance;
        AudioController audioController = Singleton<AudioController>.instance;
        SkillsInfoManager skillManager = Singleton<SkillsInfoManager>.instance;
        GlobalTimer globalTimer = Singleton<GlobalTimer>.instance;
    }

    private void InitializePlayGames()
    {
        string playerName = userPreferences.playerData.playerName;
        // A null, empty or whitespace-only name such as "   " sends the player to name setup;
        // otherwise the tutorial flag picks between the tutorial and the main menu.
        if (playerName == null || string.IsNullOrEmpty(playerName) || string.IsNullOrWhiteSpace(playerName)) // if player does not have a defined name, query them for new one
        {
            LoadingCanvasController.LoadScene("SelectAvatarAndNicknameScene");
        }
        else 
        {
            if (userPreferences.playerData.showBasicTutorial)
                LoadingCanvasController.LoadScene("TutorialBasics");
            else
                LoadingCanvasController.LoadScene("MainMenu");
        }
    }

    protected void IncrementGamesRuns()
    {
        if (userPreferences != null)
        {
            userPreferences.playerData.gameRuns++;
        }
    }
}
