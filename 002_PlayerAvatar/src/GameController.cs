/*
 * Runs a single-player match against the AI. Awake builds the helper managers from prefabs,
 * creates the match and loads the court; Start then spawns both players and opens the first set.
 * Points come from the static OnBallHitFloor event: the side the ball landed on loses the point,
 * all balls are cleared, and OnScoreGain updates the match, scoreboard and sounds. After a point
 * the players are either walked back for the next serve or the set ends. When the match ends, a
 * coroutine records progress, statistics, prizes and AI difficulty, fades the UI and shows the win
 * or lose screen. Players are looked up with First, which throws if none match, so both must exist
 * before any scoring.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CustomAnalytics;
using PlayerAvatar;
using Progress;
using UnityEngine;
using Worlds;

public class GameController : IGameController
{
    /// <summary>
    /// These ids are used for both the MatchPlayers and the Player objects, so GetPlayer and
    /// match.PlayerSets/PlayerScore refer to the same people.
    /// </summary>
    public const int LOCAL_PLAYER_ID = 1;
    public const int AI_PLAYER_ID = 2;

    /// <summary>
    /// At the end of the match, the loser's match.PlayerScore is compared with this value to choose
    /// how the AI difficulty changes.
    /// </summary>
    private const int HARD_WIN_SCORE = 3;

    [SerializeField]
    private GameRoomPrefabsManager prefabsManager;

    private Match match;

	private ICourt _court;
	private BallsManager _ballsManager;

    public override BallsManager BallsManager { get { return _ballsManager; } set { _ballsManager = value; } }
    public override ICourt Court { get { return _court; } set { _court = value; } }

    private PlayersFactory playersFactory;
    private ScreenInputManager screenInput;
    private ScoreBoard ScoreBoard { get { return gameInterface.ScoreBoard; } }
    private BallOutOfScreenIndicator ballIndicatorsManager;
    private PhysicManager physicsManager;
    private WinLoseController winLoseController;
    private GameUserInterface gameInterface;

    private List<Player> players = new List<Player>(2);

    /// <summary>
    /// Side that serves at the start of the next set; it is flipped each time a set finishes.
    /// </summary>
    private CourtSide startSide = CourtSide.Left;

    private void Awake()
	{
        Application.targetFrameRate = 60;

        // Defaults to world 1 so every later worldId lookup has data.
        if (Singleton<Globals>.instance.gameDataDTO == null)
		{
			Singleton<Globals>.instance.gameDataDTO = new GameDataDTO(1);
		}

        AnalyticsController.OnEnterGameRoomSuperPower(GameType.SinglePlayer, Singleton<UserPreferences>.instance.playerData.playerSuperPowers.GetInUseSuperPower());

        BallsManager = new BallsManager();

		playersFactory = Instantiate(prefabsManager.PlayersFactoryPrefab, transform);
        physicsManager = Instantiate(prefabsManager.PhysicsManagerPrefab, transform);
        winLoseController = Instantiate(prefabsManager.WinLoseControllerPrefab, transform);
        gameInterface = Instantiate(prefabsManager.GameUserInterfacePrefab);
        screenInput = Instantiate(prefabsManager.ScreenInputManagerPrefab);

        ballIndicatorsManager = Instantiate(prefabsManager.BallsIndicatorManagerPrefab, transform);
        // Gets this controller, so it comes after BallsManager is assigned.
        ballIndicatorsManager.Initialize(this);

        // The match and court must exist before Start, because PositionPlayers reads Court.
        CreateMatch();
        RegisterListeners();
		SpawnCourt();

        Singleton<AudioController>.instance.SetBackgroundVolume(1f, 0.3f);
        Singleton<AudioController>.instance.SetBackgroundLowPassFilter(850);
    }

    void Start()
    {
        // The local player takes the Left side and the AI the Right, which the side-based lookups
        // rely on.
        SpawnPlayers();
        PositionPlayers(CourtSide.Left);

		GameFlowObservers.OnSetBegin.Rise(match.GameSetID);
	}

    private void CreateMatch()
    {
        MatchData matchData = new MatchData(1, 6);
        MatchPlayer matchPlayer1 = new MatchPlayer(LOCAL_PLAYER_ID);
        MatchPlayer matchPlayer2 = new MatchPlayer(AI_PLAYER_ID);
        match = new Match(matchData, matchPlayer1, matchPlayer2);
    }

	private void RegisterListeners()
	{
        GameFlowObservers.OnBallHitFloor.Register(OnBallHitFloor);
    }

	private void OnDestroy()
    {
        // The subjects are static and outlive this object, so the handler must be removed here.
        GameFlowObservers.OnBallHitFloor.Unregister(OnBallHitFloor);
        Singleton<AudioController>.instance.SetBackgroundMusicSpeed(1f, 0.5f);
    }

	private void SpawnCourt()
	{
		Court = CourtsFactory.LoadCourt(Singleton<Globals>.instance.gameDataDTO.worldId);
	}

    public Player GetPlayer(int id)
	{
		return players.First(x => x.Id == id);
	}

    public override Player GetOpponent(int id)
    {
        // With exactly two players, this is the one whose id differs.
        return players.First(x => x.Id != id);
    }

    public void SpawnPlayers()
    {
        SpawnLocalPlayer(LOCAL_PLAYER_ID);
        SpawnAIPlayer(CourtSide.Right, AI_PLAYER_ID);
    }

    private void SpawnLocalPlayer(int id)
    {
        Player player = playersFactory.SpawnLocalPlayer(CourtSide.Left);
        player.Initialize(id, this);

        playersFactory.AddScreenInput(player, screenInput.MovementArrows, screenInput.ActionButtons);
        screenInput.SuperPowerButton.Initialize(player);

        PlayerObservers.OnPlayerInitialized.Rise(player);
        players.Add(player);
    }

    private void SpawnAIPlayer(CourtSide side, int id)
    {
        AIStatistics aiStatistics = LoadAI();
        int aiSkinId = Singleton<Globals>.instance.aiSkinsPicker.GetSkinIdForAIInWorld(Singleton<Globals>.instance.gameDataDTO.worldId);
      
        Player player = playersFactory.SpawnAIPlayer(side, aiStatistics, aiSkinId);
        player.Initialize(id, this);

        PlayerObservers.OnPlayerInitialized.Rise(player);
        players.Add(player);
    }

    private AIStatistics LoadAI()
    {
        int worldId = Singleton<Globals>.instance.gameDataDTO.worldId;
		
		Progress.WorldProgress progress = Singleton<Progress.WorldsProgress>.instance.GetWorldProgress(worldId);
		int levels = 0;
		
		if(progress != null)
		{
			levels = progress.LevelsCompleted;
		}

		return Singleton<AIStatisticsManager>.instance.GetAIStatistics(worldId, levels);
    }

    /// <summary>
    /// Updates the match first, so IsSetBall, IsMatchBall and IsSetFinished reflect the new point.
    /// When the point ends a set, the early return skips the OnScoreGain event, and OnSetFinished
    /// raises the set events instead.
    /// </summary>
    public void OnScoreGain(CourtSide side)
    {
        match.OnScoreGain(side);

        bool isImportantScore = match.IsSetBall || match.IsMatchBall;
        ActualizePlayerScore(isImportantScore);
        DisposePlayersSuperPowers();
        PlaySoundOnScoreChange(side);

        if (match.IsSetFinished)
        {
            OnSetFinished();
            return;
        }
        else
        {
            ScoreBoard.SetInfoPanelVisible(match.IsSetBall);
            if (match.IsSetBall)
            {
                GameFlowObservers.OnSetBall.Rise();
            }

            ScoreBoard.MatchInfoPanelVisible(match.IsMatchBall);
            if (match.IsMatchBall)
            {
                GameFlowObservers.OnMatchBall.Rise();
            }

            // After 1 s the players walk back and the side that just scored serves, with a 0.6 s
            // pause before the final placement.
            StartCoroutine(DelayPlayerReset(1f, 0.6f, side));
        }

        GameFlowObservers.OnScoreGain.Rise();
    }

    private void PlaySoundOnScoreChange(CourtSide sideGainingScore)
    {
        if (sideGainingScore == CourtSide.Left)
        {
            Singleton<AudioController>.instance.Play("snd_point_for_player");
        }
        else if (sideGainingScore == CourtSide.Right)
        {
            Singleton<AudioController>.instance.Play("snd_point_for_opponent");
        }
    }

    private void RestorePlayersStamina()
    {
        foreach (Player player in players)
        {
            player.RestoreStamina();
        }
    }

    private void DisposePlayersSuperPowers()
    {
        foreach (Player player in players)
        {
            player.SuperPowerController.DisposeSuperPowers();
        }
    }

    private void PositionPlayers(CourtSide side)
    {
        // The server is placed at the serve spot, and the other player is reset to the centre of
        // their own half.
        players.First(x => x.CourtSide == side).SetServeState(Court.ServePosition(side));
        players.First(x => x.CourtSide == side.Reverse()).Reset(Court.CourtSideCenter(side.Reverse()));
    }

    private void ActualizePlayerScore(bool isImportantScore)
    {
        // The leader's points are highlighted only on set or match ball.
        ScoreBoard.SetLeftSmallPoints(match.GetGameSetPlayerScore(CourtSide.Left), isImportantScore && match.GameSetLeaderSide == CourtSide.Left);
        ScoreBoard.SetRightSmallPoints(match.GetGameSetPlayerScore(CourtSide.Right), isImportantScore && match.GameSetLeaderSide == CourtSide.Right);
    }

    private void OnSetFinished()
    {
        if (match.IsMatchFinished)
        {
            GameFlowObservers.OnMatchFinished.Rise();
            StartCoroutine(OnMatchFinished());
        }
        else
        {
            // Starts the next set before the set counts are read for the scoreboard.
            match.StartNextSet();

            int playerSetsWon = match.PlayerSets(CourtSide.Left);
            int opponentSetsWon = match.PlayerSets(CourtSide.Right);

            ScoreBoard.SetLeftGameSetPoints(playerSetsWon);
            ScoreBoard.SetRightGameSetPoints(opponentSetsWon);

            ScoreBoard.SetLeftSmallPoints(0, false);
            ScoreBoard.SetRightSmallPoints(0, false);

            ScoreBoard.SetInfoPanelVisible(false);
            ScoreBoard.MatchInfoPanelVisible(false);

            startSide = startSide.Reverse();
            StartCoroutine(DelayPlayerReset(1f, 0.6f, startSide));

            GameFlowObservers.OnSetFinished.Rise();
            GameFlowObservers.OnSetBegin.Rise(match.GameSetID);
        }
    }

    void OnBallHitFloor(Ball ball, Floor floor, Vector3 position)
    {
        CourtSide courtSide = Court.GetCourtSide(position);
		// The opposite side scores: a ball that lands on Left gives Right the point.
		CourtSide scoringSide = courtSide.Reverse();

        // Balls are cleared before scoring, which destroys them and fires VolleyBall.OnDestroy.
        BallsManager.ClearBalls();
        OnScoreGain(scoringSide);
    }

    /// <summary>
    /// Restores stamina, then sends each player walking to their spot with a MoveToPositionState
    /// that ends in the IdleState created here. Every 0.1 s it reapplies the walk if something
    /// switched a player into another state. Once both players idle, it waits `time` and snaps them
    /// into place with PositionPlayers.
    /// </summary>
    IEnumerator DelayPlayerReset(float delayTime, float time, CourtSide side)
    {
        yield return new WaitForSeconds(delayTime);

        RestorePlayersStamina();

        Player playerServing = players.First(x => x.CourtSide == side);
        Vector2 playerServingPosition = Court.ServePosition(side);

        IdleState playerServingIdleState = new IdleState(playerServing);
		MoveToPositionState playerServingComebackState = new MoveToPositionState(playerServing, playerServingPosition, playerServingIdleState);
        playerServing.SetState(playerServingComebackState);

        Player playerReceivingServe = players.First(x => x.CourtSide == side.Reverse());
        Vector2 playerReceivingServePosition = Court.CourtSideCenter(side.Reverse());

        IdleState playerReceivingServeIdleState = new IdleState(playerReceivingServe);
		MoveToPositionState playerReceivingServeComebackState = new MoveToPositionState(playerReceivingServe, playerReceivingServePosition, playerReceivingServeIdleState);
        playerReceivingServe.SetState(playerReceivingServeComebackState);

        WaitForSeconds pollInterval = new WaitForSeconds(0.1f);

        // A reference comparison: only the exact IdleState instances created above end the loop.
        while (playerServing.PlayerState != playerServingIdleState || playerReceivingServe.PlayerState != playerReceivingServeIdleState)
        {
            // Reuses the same MoveToPositionState instance, so it ends in the same IdleState the
            // loop is waiting for.
            if(playerReceivingServe.PlayerStateType != AvatarStateType.MoveToPosition &&
               playerReceivingServe.PlayerStateType != AvatarStateType.Idle)
            {
                playerReceivingServe.SetState(playerReceivingServeComebackState);
            }

            if (playerServing.PlayerStateType != AvatarStateType.MoveToPosition &&
               playerServing.PlayerStateType != AvatarStateType.Idle)
		{
                playerServing.SetState(playerServingComebackState);
		}

            yield return pollInterval;
        }

        yield return new WaitForSeconds(time);
        PositionPlayers(side);
    }

    IEnumerator OnMatchFinished()
    {
        Player localPlayer = GetPlayer(LOCAL_PLAYER_ID);
        Player opponent = GetPlayer(AI_PLAYER_ID);

        // Both players are idled so neither keeps acting during the end sequence.
        localPlayer.SetState(new IdleState(localPlayer));
		opponent.SetState(new IdleState(opponent));

        int playerSetsWon = match.PlayerSets(LOCAL_PLAYER_ID);
        int opponentSetsWon = match.PlayerSets(AI_PLAYER_ID);

        // A tie counts as a loss.
        bool localPlayerWin = playerSetsWon > opponentSetsWon;

        // Runs before OnLevelCompleted is called for this win, so the analytics read the world's
        // LevelsCompleted from before it.
        SendAnalytics(localPlayerWin);

        if (localPlayerWin)
        {
            Singleton<WorldsProgress>.instance.OnLevelCompleted(Singleton<Globals>.instance.gameDataDTO.worldId);
            Singleton<Globals>.instance.aiSkinsPicker.SetSkinAsUsedInWorld(Singleton<Globals>.instance.gameDataDTO.worldId);
			Singleton<Globals>.instance.aiNamesController.SetCurrentAINameAsUsed();
        }

        // Incremented before ShowSpecialPanel, whose ad cadence reads this counter; winGamesNumber
        // drives the rate-app cadence.
        Singleton<UserPreferences>.instance.playerData.completedGamesNumber++;

        if (localPlayerWin)
        {
            Singleton<UserPreferences>.instance.playerData.winGamesNumber++;
        }

        // Prizes are granted and saved before the 2 s wait, so they are recorded even if the scene
        // changes during it.
        PrizeDataDTO prizeDataDTO = CreatePrizeDTO(localPlayerWin);
        AwardPrizes(prizeDataDTO);

        HideAllUI();

        yield return new WaitForSeconds(2f);

        if (localPlayerWin)
        {
            winLoseController.PlayerWon(localPlayer, prizeDataDTO);

            // A win where the AI scored below HARD_WIN_SCORE raises the player level; any other
            // win leaves it unchanged.
            if(match.PlayerScore(AI_PLAYER_ID) < HARD_WIN_SCORE)
            {
                PlayerAIProgress.IncrementPlayerLevel();
            }
        }
        else
        {
            winLoseController.PlayerLost(localPlayer, prizeDataDTO);

          // A loss where the player scored below the threshold lowers difficulty via DecreaseHard;
          // otherwise DecreaseSoft is used.
          if(match.PlayerScore(LOCAL_PLAYER_ID) < HARD_WIN_SCORE)
            {
                PlayerAIProgress.DecreaseHard();
            }
            else
            {
                PlayerAIProgress.DecreaseSoft();
            }
        }

        winLoseController.SetScore(match.PlayerSets(LOCAL_PLAYER_ID), match.PlayerSets(AI_PLAYER_ID));

        Singleton<UserPreferences>.instance.Save();
        GameEndPermissions.ShowSpecialPanel(localPlayerWin);
    }

    private void SendAnalytics(bool localPlayerWin)
    {
        int overallProgress = Singleton<WorldsProgress>.instance.GetOverallProgress();

        List<WorldData> worlds = Singleton<WorldsManager>.instance.GetWorlds();

        // For each world whose UnlockBalls is at or below the overall progress, the unlock event
        // is sent once and then flagged, so later games skip it.
        for (int j = 0; j < worlds.Count; j++)
        {
            if (overallProgress >= worlds[j].UnlockBalls)
            {
                bool unlockWorldAnalyticsSended = Singleton<WorldsProgress>.instance.IsWorldUnlockedAnalyticsSended(worlds[j].Id);

                if (!unlockWorldAnalyticsSended)
                {
                    AnalyticsController.OnUnlockWorld(worlds[j].Id);
                    Singleton<WorldsProgress>.instance.SetIsWorldUnlockedAnalyticsSended(worlds[j].Id);
                }
            }
        }

        int worldID = Singleton<Globals>.instance.gameDataDTO.worldId;
        int numberOfLevelsCompleted = Singleton<WorldsProgress>.instance.GetWorldProgress(worldID).LevelsCompleted;
        GameEndStatus gameEndStatus = localPlayerWin ? GameEndStatus.Win : GameEndStatus.Lose;
        AnalyticsController.OnEndGameSinglePlayer(gameEndStatus, worldID, numberOfLevelsCompleted);
        AnalyticsController.OnEndGameFirstXSinglePlayerGames(gameEndStatus, Singleton<UserPreferences>.instance.playerData.completedGamesNumber);
    }

    private void HideAllUI()
    {
        gameInterface.DisablePauseButton();

        // After 1 s, fades both UI layers from 1 to 0 over 0.5 s; iTween calls UICanvasGroupUpdate
        // by name.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "delay", 1f, "onupdate", "UICanvasGroupUpdate", "time", 0.5f, "easetype", iTween.EaseType.linear));
    }

    private void UICanvasGroupUpdate(float value)
    {
        gameInterface.SetAlpha(value);
        screenInput.SetAlpha(value);
    }

    protected PrizeDataDTO CreatePrizeDTO(bool localPlayerWin)
    {
        List<PrizeTypeItem> prizesItems = new List<PrizeTypeItem>();
        List<PrizeTypeLootBox> prizesLootBoxes = new List<PrizeTypeLootBox>();

        PrizeDataDTO prize = new PrizeDataDTO(prizesItems, prizesLootBoxes);

        // With no game data there is no world to price against, so an empty prize is returned.
        if (Singleton<Globals>.instance.gameDataDTO == null)
        {
            return prize;
        }

        int expTypePrize = 0;
        int moneyTypePrize = 0;
        bool addLootBoxPrize = false;
        LootBoxType lootBoxTypePrize = LootBoxType.COMMON;

        WorldData world = Singleton<WorldsManager>.instance.GetWorld(Singleton<Globals>.instance.gameDataDTO.worldId);

        PlayerStatistics playerStats = LoadPlayerStatistics(Singleton<UserPreferences>.instance.playerData.playerSkills);

        if (localPlayerWin)
        {
            expTypePrize = world.WinExp;
            // Money is scaled by the negotiations stat and truncated by the int cast. For example,
            // WinMoney 100 × 1.25 gives 125, while 100 × 0.999 gives 99.
            moneyTypePrize = (int)(world.WinMoney * playerStats.negotiations.Value);
            lootBoxTypePrize = world.GetRandomWinLootBox();
            addLootBoxPrize = true;
        }
        else
        {
            expTypePrize = world.LoseExp;
            moneyTypePrize = (int)(world.LoseMoney * playerStats.negotiations.Value);
        }

        // Only positive amounts become prize entries, so a zero reward is left out entirely.
        if (moneyTypePrize > 0)
        {
            prizesItems.Add(new PrizeTypeItem(ItemType.MONEY, moneyTypePrize, true, 0));
        }

        if (expTypePrize > 0)
        {
            prizesItems.Add(new PrizeTypeItem(ItemType.XP, expTypePrize, true, 0));
        }

        if (addLootBoxPrize)
        {
            // Starts with keySurprise set to false; AwardPrizes replaces the entry with the real
            // result.
            prizesLootBoxes.Add(new PrizeTypeLootBox(lootBoxTypePrize, false));
        }

        return prize;
    }

    protected void AwardPrizes(PrizeDataDTO prizeDataDTO)
    {
        for (int i = 0; i < prizeDataDTO.prizesItems.Count; i++)
        {
            // Only MONEY and XP items are granted here; other item types are skipped.
            switch (prizeDataDTO.prizesItems[i].itemType)
            {
                case ItemType.MONEY:
                case ItemType.XP:
                    {
                        int? skinId = null;

                        ItemInfo item = new ItemInfo(
                            prizeDataDTO.prizesItems[i].itemType,
                            0,
                            prizeDataDTO.prizesItems[i].value,
                            0);

                        Singleton<LootBoxesManager>.instance.AddPrizeToPlayer(item, ref skinId);
                    }
                    break;
            }

        }

        for (int i = 0; i < prizeDataDTO.prizesLootBoxes.Count; i++)
        {
            bool keySurprise = Singleton<LootBoxesManager>.instance.AddLootBoxToInventory(prizeDataDTO.prizesLootBoxes[i].lootBoxType);

            // Writes the entry back so the same DTO, later passed to winLoseController, carries
            // the keySurprise result.
            prizeDataDTO.prizesLootBoxes[i] = new PrizeTypeLootBox(prizeDataDTO.prizesLootBoxes[i].lootBoxType, keySurprise);

            if (keySurprise)
            {
                Singleton<UserPreferences>.instance.playerData.chestsButtonNotifications++;
            }
        }

        Singleton<UserPreferences>.instance.Save();
    }

    /// <summary>
    /// Combines the base statistics, the player's skills and the skills info table into current
    /// statistics; CreatePrizeDTO uses it for the money multiplier.
    /// </summary>
    public PlayerStatistics LoadPlayerStatistics(PlayerSkills skills)
    {
        CaluclateCurrentPlayerStatistics calculation = new CaluclateCurrentPlayerStatistics();

        PlayerStatistics playerBaseStatistics = Singleton<PlayerBaseStatisticsManager>.instance.GetStatistics();

        SkillsInfo playerSkillsInfo = Singleton<SkillsInfoManager>.instance.GetSkillsInfo();

        return calculation.Calulate(playerBaseStatistics, skills, playerSkillsInfo);
    }
}
