/*
 * Spawns player avatars at the spawn point set for each court side. Local players are configured
 * from saved user preferences; AI players are configured from the AIStatistics passed in. Input is
 * attached separately: AddKeyboardInput uses a fixed key map chosen by court side, and
 * AddScreenInput wires the on-screen arrows and buttons. Both reuse or add a single
 * PlayerAvatarInput and register a new input source on it. Statistics for both kinds of player
 * come from base statistics, the player's skills and skill info held by singletons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayersFactory : MonoBehaviour
{
    [SerializeField] private PlayerAvatar.Player playerPrefab;
    /// <summary>
    /// Only Left and Right have maps; AddKeyboardInput indexes by the player's side, so a side
    /// missing here throws KeyNotFoundException.
    /// </summary>
    private Dictionary<CourtSide, KeyboardKeysMap> keysMaps = new Dictionary<CourtSide, KeyboardKeysMap>() 
    {
        { CourtSide.Left, new KeyboardKeysMap(
              left: KeyCode.A /*a*/ , 
              right: KeyCode.D /*d*/,
              hit: KeyCode.K /*k*/, 
              jump: KeyCode.J /*j*/,
              superPower: KeyCode.I /*i*/)
        },
        { CourtSide.Right, new KeyboardKeysMap(
              left: KeyCode.Y /*y*/ , 
              right: KeyCode.U /*u*/,
              hit: KeyCode.RightBracket /*]*/, 
              jump: KeyCode.LeftBracket /*[*/,
              superPower: KeyCode.Keypad9)
        },
    };

    /// <summary>
    /// Serialized so its spawn points can be set in the inspector.
    /// </summary>
    [SerializeField] Spawner spawner = new Spawner();

    public PlayerAvatar.Player SpawnPlayer(CourtSide side) 
    {
        // The side is assigned after Instantiate returns, so anything the player does in Awake
        // runs before its side is set.
        PlayerAvatar.Player player = Instantiate(playerPrefab, spawner.GetSpawnPosition(side), Quaternion.identity);
        player.CourtSide = side;
        return player;
    }

    /// <summary>
    /// Reads player.CourtSide, so it must come after the side is set, which SpawnPlayer does.
    /// </summary>
    public void AddKeyboardInput(PlayerAvatar.Player player) 
    {
        /* get component */
        player.gameObject.GetOrAddComponent<PlayerAvatarInput>().RegisterInput(
                new KeyboardInput(keysMaps[player.CourtSide], player));
    }

    /// <summary>
    /// GetOrAddComponent lets both keyboard and screen input register on the same
    /// PlayerAvatarInput.
    /// </summary>
    public void AddScreenInput(PlayerAvatar.Player player, MovementArrowsInput arrowsInput, StandardActionButtonsInputHandler inputButtons) 
    {
        /* get component */
        player.gameObject.GetOrAddComponent<PlayerAvatarInput>().RegisterInput(
                new ScreenInput(arrowsInput, inputButtons, player));
    }

    public PlayerAvatar.Player SpawnLocalPlayer(CourtSide side) 
    {
        PlayerAvatar.Player player = SpawnPlayer(side); 
        InitializeLocalPlayer(player);
        return player;
    }

    public PlayerAvatar.Player SpawnAIPlayer(CourtSide side, AIStatistics aiStatistics, int skinId) 
    {
        PlayerAvatar.Player player = SpawnPlayer(side);
        InitializeAIPlayer(player, aiStatistics, skinId);  
        return player;
    }

    public Vector3 GetSpawnPosition(CourtSide side) 
    {
        return spawner.GetSpawnPosition(side);
    }

    private void InitializeLocalPlayer(PlayerAvatar.Player player) 
    {
        // Statistics and serve level are both taken from the saved playerSkills.
        player.PlayerStatistics = LoadPlayerStatistics(Singleton<UserPreferences>.instance.playerData.playerSkills);
        player.ServeLevel = GetServeTechnique(Singleton<UserPreferences>.instance.playerData.playerSkills);

        SuperPowers.SuperPower superPower = Singleton<UserPreferences>.instance.playerData.playerSuperPowers.GetInUseSuperPower();
        // The level comes from the player's entry for whichever super power is in use.
        int playerSuperPowerLevel = Singleton<UserPreferences>.instance.playerData.playerSuperPowers.GetPlayerSuperPower(superPower).currentLevel;
        player.SuperPowerController.Initialize(player, superPower, playerSuperPowerLevel);

        player.Animator.SetSkin(Singleton<UserPreferences>.instance.playerData.skins.ChoosenSkin);
    }

    private void InitializeAIPlayer(PlayerAvatar.Player player, AIStatistics aiStatistics, int skinId) 
    {
        // Each call adds a new PlayerAI component.
        PlayerAI ai = player.gameObject.AddComponent<PlayerAI>();

        player.SuperPowerController.Initialize(player, aiStatistics.SuperPower.superPowerType, aiStatistics.SuperPower.currentLevel);
        player.PlayerStatistics = LoadPlayerStatistics(aiStatistics.Skills);
        player.ServeLevel = GetServeTechnique(aiStatistics.Skills);
        // Set after AddComponent, so PlayerAI's Awake runs before its parameters are assigned.
        ai.AIParameters = aiStatistics.Parameters;

        player.Animator.SetSkin(skinId);
    }

    private int GetServeTechnique(PlayerSkills skills) 
    {
        var serveSkill = skills.GetSkill(SkillTypes.ServeTechnique);
        // A player without a ServeTechnique skill gets serve level 0.
        if (serveSkill == null)
            return 0;
        return serveSkill.currentLevel;
    }

    public PlayerAvatar.PlayerStatistics LoadPlayerStatistics(PlayerSkills skills)
    {
        CaluclateCurrentPlayerStatistics statsCalc = new CaluclateCurrentPlayerStatistics();
        // Combines base statistics, the given skills and skill info into the player's current
        // statistics.
        return statsCalc.Calulate(Singleton<PlayerBaseStatisticsManager>.instance.GetStatistics(), skills, Singleton<SkillsInfoManager>.instance.GetSkillsInfo());
    }

    /* With serialization, it not so easy to inject dependencies like normal creation would */
    [Serializable]
    private class Spawner 
    {
        [SerializeField]
        List<SpawnPoint> spawnPoints = new List<SpawnPoint>();

        public Vector3 GetSpawnPosition(CourtSide side) 
        {
            // Takes the first point matching the side; if there is none, the spawn is at
            // Vector3.zero.
            SpawnPoint s = spawnPoints.Find(x => x.Side == side);
            if (s == null)
                return Vector3.zero;

            return s.Position;
        }
    }

    /* serializable shell around Position, until unity gets around to serializing properties */
    [Serializable] 
    private class SpawnPoint
    {
        [SerializeField] Transform _transform;
        /// <summary>
        /// The position is read live from the transform on each call, so moving the transform moves
        /// later spawns.
        /// </summary>
        public Vector3 Position { get { return _transform.position; } }
        [SerializeField] CourtSide _side = CourtSide.Left;
        public CourtSide Side { get { return _side; } }
    }

}
