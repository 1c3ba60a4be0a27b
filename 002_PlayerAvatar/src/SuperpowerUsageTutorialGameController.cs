/*
 * Sets up the superpower tutorial scene. Awake creates the ball manager, spawns the local player
 * on the left and the AI on the right, and registers a floor handler. Start raises OnRoundStarted
 * around adding the tutorial component. Every floor hit plays a point sound for the scoring side
 * and clears all balls. The players list holds the local player at index 0 and the AI at index 1,
 * because of the spawn order, and the getters depend on that.
 */
using System.Collections.Generic;
using PlayerAvatar;
using SuperPowers;
using UnityEngine;

public class SuperpowerUsageTutorialGameController : IGameController
{
    private BallsManager ballsManager;
    public ScreenInputManager screenInput;
    public PlayersFactory playersFactory;
    public CourtZonesController court;
    public ScoreBoard scoreBoard;
    public TutorialReferences references;
    public BallOutOfScreenIndicator ballsIndicator;
    public GameUserInterface gameInterface;

    /// <summary>
    /// Filled in Awake, local player first and AI second.
    /// </summary>
    private List<Player> players = new List<Player>(2);

    public override BallsManager BallsManager
    {
        get => ballsManager;
        set => ballsManager = value;
    }

    public override ICourt Court
    {
        get => court;
        // Cast with as, so assigning any other ICourt leaves the field null.
        set => court = value as CourtZonesController;
    }

    private void Awake()
    {
        if (Globals.instance.tutorialFromOptionsButton)
        {
            // The pause button is enabled only when the tutorial was opened from options.
            gameInterface.transform.FindDeepChild("PauseButton").gameObject.SetActive(true);
        }
        Application.targetFrameRate = 60;
        BallsManager = new BallsManager();
        SpawnLocalPlayer();
        SpawnAIPlayer();
        RegisterListeners();
        ballsIndicator.Initialize(this);
        AudioController.instance.SetBackgroundVolume(0.5f, 0.3f);
        AudioController.instance.SetBackgroundLowPassFilter(347f);
    }

    private void Start()
    {
        GameFlowObservers.OnRoundStarted.Rise();
        // OnRoundStarted is raised once before and once after the tutorial component is added and
        // initialized.
        gameObject.AddComponent<SuperpowerUsageTutorial>().Initialize(this);
        GameFlowObservers.OnRoundStarted.Rise();
    }

    private void RegisterListeners()
    {
        GameFlowObservers.OnBallHitFloor.Register(OnBallHitFloor);
    }

    private void OnDestroy()
    {
        GameFlowObservers.OnBallHitFloor.Unregister(OnBallHitFloor);
    }

    private void OnBallHitFloor(Ball ball, Floor floor, Vector3 position)
    {
        // Reversing the landing side gives the scoring side. Example: a landing on the right is a
        // point for Left, the local player's side, so the player's point sound plays.
        var side = Court.GetCourtSide(position).Reverse();
        if (side == CourtSide.Left)
        {
            AudioController.instance.Play("snd_point_for_player");
        }
        else if (side == CourtSide.Right)
        {
            AudioController.instance.Play("snd_point_for_opponent");
        }
        BallsManager.ClearBalls();
    }

    private void SpawnLocalPlayer()
    {
        var localPlayer = playersFactory.SpawnLocalPlayer(CourtSide.Left);
        // The FireBall power is set before Initialize runs on the player.
        localPlayer.SuperPowerController.PowerType = SuperPower.FireBall;
        localPlayer.Initialize(1, this);
        localPlayer.EnableStaminaPenalty(false);
        // Binds the on-screen movement arrows and action buttons to the local player, and the
        // superpower button to it as well.
        playersFactory.AddScreenInput(localPlayer, screenInput.MovementArrows, screenInput.ActionButtons);
        screenInput.SuperPowerButton.Initialize(localPlayer);
        PlayerObservers.OnPlayerInitialized.Rise(localPlayer);
        players.Add(localPlayer);
    }

    private void SpawnAIPlayer()
    {
        var level = 999;
        var botParameters = references.tutorialBotParameters;
        var skills = new PlayerSkills();
        var superPowers  = new List<PlayerSuperPower> { new PlayerSuperPower(SuperPower.FireBall, 1) };
        var aiStatics = new AIStatistics(level, botParameters, skills, superPowers);
        // The bot's statistics combine a fixed level, bot parameters from the references, default
        // skills and one FireBall superpower.
        var aiPlayer = playersFactory.SpawnAIPlayer(CourtSide.Right, aiStatics, 10);
        aiPlayer.Initialize(2, this);
        PlayerObservers.OnPlayerInitialized.Rise(aiPlayer);
        players.Add(aiPlayer);
    }

    public void ResetAIPlayer()
    {
        
    }

    public override Player GetOpponent(int id)
    {
        // Returns the first player whose Id differs, or null if there is none.
        return players.Find(x => x.Id != id);
    }
    
    public Player GetLocalPlayer()
    {
        return players[0];
    }

    public Player GetAIPlayer()
    {
        return players[1];
    }
}
