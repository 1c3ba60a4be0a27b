/*
 * Runs the serve step of the tutorial. The constructor hides the movement arrows and jump button,
 * shows the serve panel and walks both players to their serve positions. A coroutine polls until
 * the local player is idle, then puts it in serve state and registers two handlers. While those
 * are registered, any attempt by the local player to leave Idle is undone. Each landing clears the
 * balls, unregisters both handlers, may score a point, and either re-arms the serve or ends the
 * game.
 */
using System.Collections;
using CustomAnalytics;
using PlayerAvatar;
using UnityEngine;

public class ServeTutorial
{
    private const int SCORE_TO_GAIN = 2;

    private BasicTutorialGameController _tutorialController;

    public BasicTutorialGameController TutorialController
    {
        get => _tutorialController;
        set => _tutorialController = value;
    }

    /// <summary>
    /// Starts at -1, so the first point makes it 0 and the game ends at 2. Example: landings on the
    /// opponent's side give 0, 1, 2, so three such landings are needed.
    /// </summary>
    private int playerScore = -1;

    public ServeTutorial(BasicTutorialGameController tutorialController)
    {
        if (!Globals.instance.tutorialFromOptionsButton) AnalyticsController.OnStartTutorial(TutorialType.TutorialServe);
        TutorialController = tutorialController;
        TutorialController.screenInput.MovementArrows.gameObject.SetActive(false);
        TutorialController.references.jumpButtonObject.SetActive(false);
        TutorialController.references.attackButtonGlow.PlayGlow();
        TutorialController.references.serveTutorialPanel.ShowPanel();
        MoveLocalPlayerToServePosition();
        MoveIAPlayerToServePosition();
    }

    private void MoveIAPlayerToServePosition()
    {
        var iaPlayer = TutorialController.GetAIPlayer();
        iaPlayer.SetState(new MoveToPositionState(iaPlayer, TutorialController.Court.ServePosition(iaPlayer.CourtSide), new IdleState(iaPlayer)));
    }

    private void MoveLocalPlayerToServePosition()
    {
        var localPlayer = TutorialController.GetLocalPlayer();
        localPlayer.SetState(new MoveToPositionState(localPlayer, TutorialController.Court.ServePosition(localPlayer.CourtSide), new IdleState(localPlayer)));
        // The coroutine runs on the controller; PlayerOnServePosition fires once the move state
        // has handed over to its IdleState.
        TutorialController.StartCoroutine(WaitForPlayerOnServePosition(PlayerOnServePosition));
    }

    private IEnumerator WaitForPlayerOnServePosition(System.Action playerOnServePosition)
    {
        // A null callback ends the coroutine before any polling.
        if (playerOnServePosition == null) yield break;
        
        var yieldStatement = new WaitForSeconds(0.1f);
        while (TutorialController.GetLocalPlayer().PlayerStateType != AvatarStateType.Idle) yield return yieldStatement;
        playerOnServePosition();
    }

    private void PlayerOnServePosition()
    {
        var localPlayer = TutorialController.GetLocalPlayer();
        // Serves from wherever the player stands now, so this also re-arms the serve after each
        // landing.
        localPlayer.SetServeState(localPlayer.transform.position);
        PlayerObservers.OnPlayerStateChanged.Register(OnPlayerStateChangedAfterServe);
        GameFlowObservers.OnBallHitFloor.Register(OnBallHitFloorAfterServe);
    }

    private void OnPlayerStateChangedAfterServe(Player player, AvatarStateType stateType)
    {
        Player localPlayer = TutorialController.GetLocalPlayer();
        if (player != localPlayer)
        {
            return;
        }

        // Idle changes are ignored, so only a move away from Idle is undone and forced back to
        // IdleState.
        if (stateType == AvatarStateType.Idle)
        {
            return;
        }

        localPlayer.SetState(new IdleState(localPlayer));
    }

    /// <summary>
    /// Reacts to any ball. Unregistering both handlers here and registering them again in
    /// PlayerOnServePosition keeps exactly one pair live per serve.
    /// </summary>
    private void OnBallHitFloorAfterServe(Ball ball, Floor floor, Vector3 point)
    {
        TutorialController.BallsManager.ClearBalls();
        PlayerObservers.OnPlayerStateChanged.Unregister(OnPlayerStateChangedAfterServe);
        GameFlowObservers.OnBallHitFloor.Unregister(OnBallHitFloorAfterServe);

        if (TutorialController.Court.GetCourtSide(point) != TutorialController.GetLocalPlayer().CourtSide)
        {
            IncreasePlayerScore();
            // Only the first point, the one that takes the score from -1 to 0, swaps the serve
            // panel for the gain-score panel.
            if (playerScore == 0)
            {
                TutorialController.references.serveGainScorePanel.ShowPanel(1f);
                TutorialController.references.serveTutorialPanel.HidePanel();
            }
        }
        else
        {
            if (!Globals.instance.tutorialFromOptionsButton) AnalyticsController.OnTutorialFailed(TutorialType.TutorialServe);
        }

        // A landing on the player's own side scores nothing but still re-arms the serve.
        if (playerScore < SCORE_TO_GAIN)
        {
            PlayerOnServePosition();
        }
        else
        {
            TutorialController.OnGameEnd();
        }
    }

    private void IncreasePlayerScore()
    {
        playerScore++;
        TutorialController.scoreBoard.SetLeftSmallPoints(playerScore, playerScore >= 1);
    }
}
