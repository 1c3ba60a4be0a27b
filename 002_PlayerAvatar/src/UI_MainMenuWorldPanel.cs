/*
 * Drives one world tile on the story-mode screen. Unlock or Lock records the world ID and swaps
 * which sub-panel is enabled, and pressing an unlocked tile starts a single-player match. If the
 * loot-box inventory is full and a warning prefab is assigned, the match starts only when that
 * panel's OK event fires; otherwise it starts at once. Starting a match stores the match data,
 * shows a versus screen that loads the game scene after 2.5 seconds, and fills that screen with
 * the player's and the AI's skin, name and super power.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MainMenuWorldPanel : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until Unlock or Lock is called.
    /// </summary>
    private int _worldID = -1;
    private bool _locked = false;

    private UI_StoryModeController storyModeController;

    public UI_UnlockedWorldPanel unlockedWorldPanel;
    public UI_LockedWorldPanel lockedWorldPanel;


    [Header("Prefabs")]
    [SerializeField] private UI_LootboxSlotsFullPanel fullLootboxesPanelPrefab;


    public int WorldID
    {
        get { return _worldID; }
    }

    public bool Locked
    {
        get { return _locked; }
    }

    public void Unlock(int worldId, Sprite panelSprite,Color fillColor,int worldProgress,int worldMaxProgress)
    {
        _worldID = worldId;
        _locked = false;

        lockedWorldPanel.Disable();
        unlockedWorldPanel.Enable();
        unlockedWorldPanel.Initialize(worldId,worldProgress,worldMaxProgress,fillColor,panelSprite);

    }

    public void Lock(int worldId, int unlockPrice)
    {
        _worldID = worldId;
        _locked = true;

        unlockedWorldPanel.Disable();
        lockedWorldPanel.Enable();
        lockedWorldPanel.Initialize(worldId, unlockPrice);
    }


    public void WorldPanelPressed()
    {
        // With no prefab assigned, the full-inventory warning is skipped and the match starts
        // straight away.
        if (!Singleton<LootBoxesManager>.instance.CanAddLootBoxToInventory() && fullLootboxesPanelPrefab != null)
        {
            var fullLootboxPanel = Instantiate(fullLootboxesPanelPrefab);
            // The match waits for the player to confirm the warning rather than starting now.
            fullLootboxPanel.OkButtonPressed += StartLocalGame;
        }
        else
        {
            StartLocalGame();
        }
    }
    internal void SetController(UI_StoryModeController storyModeController)
    {
        this.storyModeController = storyModeController;
    }

    private void StartLocalGame()
    {
        MainMenuController._instance.isInCareer = false;
        Adunion4Unity.Instance.HiddenVideoIcon();
        CustomAnalytics.AnalyticsController.OnStartGameSinglePlayer(WorldID);
        // Stored before the scene load is scheduled, so the game scene can read the chosen world.
        Singleton<Globals>.instance.gameDataDTO = new GameDataDTO(WorldID);

        VersusCanvasController vsCanvas = Instantiate(Resources.Load<VersusCanvasController>("VersusCanvas"));
        vsCanvas.Initialize();
        vsCanvas.GoToSceneInTime("GameRoomSinglePlayer", 2.5f);

        var playerSuperPower = Singleton<UserPreferences>.instance.playerData.playerSuperPowers.GetInUseSuperPower();
        var worldProgress = Singleton<Progress.WorldsProgress>.instance.GetWorldProgress(WorldID);
        // The AI statistics are chosen by world and by the number of levels completed in that
        // world.
        var enemyStats = Singleton<AIStatisticsManager>.instance.GetAIStatistics(WorldID, worldProgress.LevelsCompleted);
        // Must run before SuperPower is read on the next line.
        enemyStats.InitializeSuperPower();
        var enemySuperPower = enemyStats.SuperPower.superPowerType;
        vsCanvas.SetLeftCharacterData(Singleton<UserPreferences>.instance.playerData.skins.ChoosenSkin, Singleton<UserPreferences>.instance.playerData.playerName, playerSuperPower);
        vsCanvas.SetRightCharacterData(Singleton<Globals>.instance.aiSkinsPicker.GetSkinIdForAIInWorld(WorldID), Singleton<Globals>.instance.aiNamesController.GetAIName(), enemySuperPower);

        // The controller is optional; it is only present when SetController was called.
        if (storyModeController != null)
        {
            storyModeController.UpdateWorldsOffset();
        }
    }

    public void LockedWorldPanelPressed()
    {
        // Locked tiles only play a sound; unlocking is handled elsewhere.
        Singleton<AudioController>.instance.Play("snd_world_locked_click");
    }
}
