/*
 * Runs a two-stage tutorial step. In the first stage a ball hangs in the air with no gravity until
 * a player hits it, and its first landing ends the stage whatever the side. In the second stage
 * the AI returns the ball on every rally, and each landing on the side away from the local player
 * scores a point. The constructor and StartScoreGainTutorial register handlers on static
 * observers, and each stage unregisters its own pair before the next stage registers. Delays run
 * as coroutines on the controller because this class is not a MonoBehaviour. After two points it
 * constructs AirAttackTutorial, which takes over.
 */
using System;
using System.Collections;
using CustomAnalytics;
using PlayerAvatar;
using UnityEngine;

public class GroundHitTutorial
{
    /// <summary>
    /// Number of points the second stage needs; OnScoreGainBallHitFloor compares playerScore
    /// against it after each landing.
    /// </summary>
    private const int SCORE_TO_GAIN = 2;

    private BasicTutorialGameController tutorialController;

    private Ball tutorialBall;
    /// <summary>
    /// Counts the AI's hits on the tutorial ball in the current rally. InitializeGainScore resets
    /// it, and on the second AI hit the AI's return chances drop to zero.
    /// </summary>
    private int hitsCount;
    /// <summary>
    /// Starts at 0 and only grows; each point is pushed to the scoreboard's left small points.
    /// </summary>
    private int playerScore;

    public BasicTutorialGameController TutorialController
    {
        get => tutorialController;
        set => tutorialController = value;
    }

    /// <summary>
    /// Registers the first-stage handlers before the ball exists, so the first hit on it cannot be
    /// missed. Analytics are skipped when the tutorial was opened from the options button.
    /// </summary>
    public GroundHitTutorial(BasicTutorialGameController tutorialController)
    {
        if (!Globals.instance.tutorialFromOptionsButton) AnalyticsController.OnStartTutorial(TutorialType.TutorialMoveAndPickupBall);
        TutorialController = tutorialController;
        PlayerObservers.OnPlayerGroundBallHit.Register(OnPlayerFirstBallHit);
        GameFlowObservers.OnBallHitFloor.Register(OnBallHitFloor);
        InstantiateBall();
        ShowTutorialPanels();
        DisableAIPlayer();
        SetGlows();
    }

    private void SetGlows()
    {
        TutorialController.references.leftArrowGlow.PlayGlow();
        TutorialController.references.rightArrowGlow.PlayGlow();
        TutorialController.references.attackButtonGlow.PlayGlow();
    }

    private void HideGlow()
    {
        TutorialController.references.leftArrowGlow.StopGlow();
        TutorialController.references.rightArrowGlow.StopGlow();
        TutorialController.references.attackButtonGlow.StopGlow();
    }

    private void ShowTutorialPanels()
    {
        TutorialController.references.groundHitStaticBallArrow.gameObject.SetActive(true);
        TutorialController.references.groundHitStaticBallArrow.PlayAnimation();
        TutorialController.references.hitStaticBallPanel.ShowPanel();
    }

    private void DisableAIPlayer()
    {
        Player aiPlayer = TutorialController.GetAIPlayer();
        // Keeps the AI idle so it does not move or hit during the first stage.
        aiPlayer.SetState(new IdleState(aiPlayer));
    }

    private void InstantiateBall()
    {
        tutorialBall = TutorialController.BallsManager.InstantiateBall();
        // Gravity modifier 0 and zero velocity hold the ball at the marker position until the
        // first hit restores gravity.
        tutorialBall.SetGravitationModifier(0);
        tutorialBall.SetVelocity(Vector3.zero);
        tutorialBall.gameObject.AddComponent<BallBouncing>().Initialize(TutorialController.references.ballGlow);
        tutorialBall.Transform.position = TutorialController.references.groundHitBallPosition.position;
    }

    /// <summary>
    /// Ignores any ball but the tutorial one, then lets it fall by restoring gravity, stops its
    /// bouncing effect and hides the first-stage arrow and panel.
    /// </summary>
    private void OnPlayerFirstBallHit(Player player, Ball ball)
    {
        if (ball != tutorialBall)
        {
            return;
        }

        ball.SetGravitationModifier(1);
        DisableBallBouncing();
        TutorialController.references.groundHitStaticBallArrow.HideArrow();
        TutorialController.references.hitStaticBallPanel.HidePanel();
    }

    private void OnPlayerScoreGainBallHit(Player player, Ball ball)
    {
        if (ball != tutorialBall)
        {
            return;
        }

        ball.SetGravitationModifier(1);
        DisableBallBouncing();
        // Example: the AI's first return leaves hitsCount at 1 with full chances; its second
        // return sets it to 2 and zeroes the rebound and air-attack chances, so a later AI return
        // misses.
        if (player == TutorialController.GetAIPlayer())
        {
            hitsCount++;
            if (hitsCount == 2)
            {
                DisableAIHitChance();
            }
        }
        else
        {
            if (!Globals.instance.tutorialFromOptionsButton) AnalyticsController.OnTutorialFailed(TutorialType.TutorialMoveAndPickupBall);
        }
    }

    /// <summary>
    /// The first landing of the tutorial ball ends stage one on either side. Both stage-one
    /// handlers are unregistered here, before StartScoreGainTutorial registers the stage-two pair,
    /// so one event is never handled by both stages.
    /// </summary>
    private void OnBallHitFloor(Ball ball, Floor floor, Vector3 position)
    {
        if (ball != tutorialBall)
        {
            return;
        }
        ClearBalls();
        PlayerObservers.OnPlayerGroundBallHit.Unregister(OnPlayerFirstBallHit);
        GameFlowObservers.OnBallHitFloor.Unregister(OnBallHitFloor);
        TutorialController.StartCoroutine(DelayAction(0.5f, StartScoreGainTutorial));
    }

    private void ClearBalls()
    {
        TutorialController.BallsManager.ClearBalls();
    }

    private void DisableBallBouncing()
    {
        BallBouncing ballBouncing = tutorialBall.gameObject.GetComponent<BallBouncing>();
        if (ballBouncing != null)
        {
            ballBouncing.Disable();
        }
    }

    private void StartScoreGainTutorial()
    {
        // Handlers are live at once, but the ball only appears 2 s later in InitializeGainScore;
        // the panel shows right away.
        PlayerObservers.OnPlayerGroundBallHit.Register(OnPlayerScoreGainBallHit);
        GameFlowObservers.OnBallHitFloor.Register(OnScoreGainBallHitFloor);
        TutorialController.StartCoroutine(DelayAction(2f, InitializeGainScore));
        TutorialController.references.gainScoresPanel.ShowPanel(1);
    }

    private void IncreasePlayerScore()
    {
        playerScore++;
        // The second argument becomes true once the score reaches 1.
        TutorialController.scoreBoard.SetLeftSmallPoints(playerScore, playerScore >= 1);
    }

    private void InitializeGainScore()
    {
        // Resetting per rally means the two-hit limit on AI returns applies to each new ball.
        hitsCount = 0;
        InstantiateBall();
        EnableAIHitChance();
        Player aiPlayer = TutorialController.GetAIPlayer();
        aiPlayer.SetState(new StandingState(aiPlayer));
        // Sets both the avatar state and the AI brain state, so the AI stands and waits rather
        // than staying in the first stage's idle avatar state.
        aiPlayer.GetComponent<PlayerAI>().SetState(new IdleAIState(aiPlayer));
    }

    private void OnScoreGainBallHitFloor(Ball ball, Floor floor, Vector3 position)
    {
        if (ball != tutorialBall)
        {
            return;
        }

        // A point only when the ball lands on the side that is not the local player's; a landing
        // on the player's own side clears the ball with no point.
        if (TutorialController.Court.GetCourtSide(position) != TutorialController.GetLocalPlayer().CourtSide)
        {
            IncreasePlayerScore();
        }

        ClearBalls();

        // Two scored landings finish the step, and every other landing restarts the rally after
        // 2 s.
        if (playerScore < SCORE_TO_GAIN)
        {
            TutorialController.StartCoroutine(DelayAction(2.0f, InitializeGainScore));
        }
        else
        {
            FinishCurrentTutorial();
        }
    }

    private void DisableAIHitChance()
    {
        Component aiPlayer = TutorialController.GetAIPlayer();
        aiPlayer.GetComponent<PlayerAI>().AIParameters.successfulReboundOfGroundHitChance = 0;
        aiPlayer.GetComponent<PlayerAI>().AIParameters.successfulReboundOfAirHitChance = 0;
        aiPlayer.GetComponent<PlayerAI>().AIParameters.airAttackChance = 0;
    }

    private void EnableAIHitChance()
    {
        // Makes the AI return every ground and air hit, never attack from the air, react at once
        // and hold its position.
        PlayerAI aiPlayerAI = TutorialController.GetAIPlayer().GetComponent<PlayerAI>();
        aiPlayerAI.AIParameters.successfulReboundOfGroundHitChance = 1.0f;
        aiPlayerAI.AIParameters.successfulReboundOfAirHitChance = 1.0f;
        aiPlayerAI.AIParameters.airAttackChance = 0;
        aiPlayerAI.AIParameters.movementTowardsBallReactionDelay = 0;
        aiPlayerAI.AIParameters.chanceToStayInSpecificPosition = 1.0f;
    }

    /// <summary>
    /// Waits the given seconds, then runs the action; a null action just ends the coroutine.
    /// </summary>
    private IEnumerator DelayAction(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        if (action != null) action();
    }

    /// <summary>
    /// Unregisters the stage-two handlers first, so the next tutorial's events are not counted
    /// here, then sets the scoreboard to one set point and hides the glows.
    /// </summary>
    private void FinishCurrentTutorial()
    {
        PlayerObservers.OnPlayerGroundBallHit.Unregister(OnPlayerScoreGainBallHit);
        GameFlowObservers.OnBallHitFloor.Unregister(OnScoreGainBallHitFloor);
        TutorialController.scoreBoard.SetLeftGameSetPoints(1);
        TutorialController.scoreBoard.SetLeftSmallPoints(0, false);
        HideGlow();
        new AirAttackTutorial(TutorialController);
    }
}
