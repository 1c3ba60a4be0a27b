/*
 * Teaches the local player to jump and hit a ball in the air, then to score with air attacks
 * against AI serves. The constructor places both players, tunes the tutorial bot, hooks the
 * attack-zone trigger and schedules StartTutorial two seconds later. From then on, control moves
 * only through observer callbacks and through delayed coroutines run on the controller. A ball is
 * held in place for the first hit; once it lands, the AI serves again and again, and a landing
 * that follows a reported air-attack hit adds a point. When playerScore reaches SCORE_TO_GAIN, the
 * serve listeners are removed and a ServeTutorial is created.
 */
using UnityEngine;
using System.Collections;
using CustomAnalytics;
using PlayerAvatar;
using UnityEngine.UI;

public class AirAttackTutorial
{
	#region Constants

	/// <summary>
	/// The step ends when playerScore reaches this. Because the count starts at -1 and the held
	/// ball's landing only brings it to 0, two scored serves are needed.
	/// </summary>
	private const int SCORE_TO_GAIN = 2;
	#endregion

	#region Properties

	private BasicTutorialGameController tutorialController;
	public BasicTutorialGameController TutorialController
	{
		get { return tutorialController; }
		set { tutorialController = value; }
	}

	private Ball tutorialBall;
	/// <summary>
	/// Worked count: the held ball lands, giving 0; a serve answered by an air attack gives 1; a
	/// second one gives 2, which ends the step.
	/// </summary>
	private int playerScore = -1;

    /// <summary>
    /// AIServeAirHit sets this on any air-attack hit, and AIServeBall clears it at every serve.
    /// AIServerBallHitFloor reads it to decide between adding a point and counting a failure.
    /// </summary>
    private bool afterAirAttack;
    /// <summary>
    /// AIServerBallHitFloor sets this when a serve lands without an air attack. The next
    /// AIServeBall then registers OnAIServeHitBall, which stops that serve's ball at the air-hit
    /// position, and clears the flag.
    /// </summary>
    private bool afterIncorrectAction;

	#endregion

	public AirAttackTutorial (BasicTutorialGameController tutorialController)
	{
		// Analytics are only sent when the tutorial was not replayed from the options button.
		if(!Singleton<Globals>.instance.tutorialFromOptionsButton)
		{
			AnalyticsController.OnStartTutorial(TutorialType.TutorialJumpAndAttack);
		}
		TutorialController = tutorialController;
		MovePlayerToInitialPosition ();
		MoveAIToServePosition ();
		// This class has no Unity lifecycle of its own, so its delays run as coroutines started on
		// the controller.
		TutorialController.StartCoroutine (DelayAction (2f, StartTutorial));
		// Tunes the bot: a reaction delay of 500, never holding a set position, and rebound
		// chances of 1 for both air and ground hits.
		TutorialController.references.tutorialBotParameters.movementTowardsBallReactionDelay = 500f;
		TutorialController.references.tutorialBotParameters.chanceToStayInSpecificPosition = 0f;
		TutorialController.references.tutorialBotParameters.successfulReboundOfAirHitChance = 1f;
		TutorialController.references.tutorialBotParameters.successfulReboundOfGroundHitChance = 1f;
        // The hit button stays hidden until the player reaches the attack zone.
        TutorialController.references.hitButtonObject.SetActive(false);
        // OnPlayerEnterInAttackZone unregisters itself, so the pause and button swap happen only
        // once.
        TutorialController.references.attackZoneTrigger.OnTriggerEnter.Register(OnPlayerEnterInAttackZone);
    }

	void SetGlows() {
		TutorialController.references.jumpButtonGlow.PlayGlow();
	}

	#region Progress

	void StartTutorial()
	{
		// The listeners are registered before the ball is created, so the first hit and landing
		// cannot be missed.
		PlayerObservers.OnPlayerAirAttackBallHit.Register(OnPlayerFirstBallHit);
		GameFlowObservers.OnBallHitFloor.Register (OnBallHitFloor);
		TutorialController.references.jumpButtonObject.SetActive (true);
		TutorialController.references.airHitBallArrow.gameObject.SetActive (true);
		TutorialController.references.airHitBallArrow.PlayAnimation ();
		TutorialController.references.hitAttackingBallPanel.ShowPanel ();
		InstantiateBall ();
	    SetGlows();
	}

	void OnPlayerEnterInAttackZone()
	{
		// A time scale of 0 freezes play until the player presses hit. Because WaitForSeconds uses
		// scaled time, pending DelayAction calls also wait. OnPlayerStateChanged restores the time
		// scale.
		Time.timeScale = 0f;
        TutorialController.references.jumpButtonObject.SetActive(false);
        TutorialController.references.hitButtonObject.SetActive(true);
		TutorialController.references.attackButtonGlow.PlayGlow ();
	    TutorialController.references.jumpButtonGlow.StopGlow();
		TutorialController.references.hitAttackingBallPanel.HidePanel();
		TutorialController.references.hitBallInAirPanel.ShowPanel();
		PlayerObservers.OnPlayerStateChanged.Register (OnPlayerStateChanged);
		TutorialController.references.attackZoneTrigger.OnTriggerEnter.Unregister (OnPlayerEnterInAttackZone);
	}

    void OnPlayerStateChanged(Player player, AvatarStateType stateType)
    {
        // Only the local player entering AirAttack resumes play; any other state change keeps the
        // game paused and the listener registered.
        if (player != TutorialController.GetLocalPlayer())
            return;
        if (stateType != AvatarStateType.AirAttack)
            return;
        Time.timeScale = 1f;
        TutorialController.references.attackButtonGlow.StopGlow();
        TutorialController.references.jumpButtonObject.SetActive(true);
        PlayerObservers.OnPlayerStateChanged.Unregister(OnPlayerStateChanged);
    }

    #endregion

    #region LocalPlayer

    void MovePlayerToInitialPosition()
	{
		Player player = TutorialController.GetLocalPlayer();
		Vector3 servePosition = TutorialController.Court.ServePosition (player.CourtSide);
		player.SetState (new MoveToPositionState (player, servePosition, new StandingState (player)));
	}
	#endregion

	#region AIPlayer

	void MoveAIToServePosition()
	{
		Player player = TutorialController.GetAIPlayer();
		Vector3 servePosition = TutorialController.Court.ServePosition (player.CourtSide);
		player.SetState (new MoveToPositionState (player, servePosition, new IdleState (player)));
	}

	#endregion

	#region Ball

	void InstantiateBall()
	{
		tutorialBall = TutorialController.BallsManager.InstantiateBall ();
		// With zero gravity and zero velocity, the ball stays at airHitBallPosition until it is
		// hit.
		tutorialBall.SetGravitationModifier (0f);
		tutorialBall.SetVelocity (Vector3.zero);
		tutorialBall.gameObject.AddComponent<BallBouncing> ().Initialize (TutorialController.references.ballGlow);
		tutorialBall.Transform.position = TutorialController.references.airHitBallPosition.position;
	}

    private void DisableBallBouncing()
    {
        var ballBouncing = tutorialBall.gameObject.GetComponent<BallBouncing>();            
        if (ballBouncing != null)
        {
            ballBouncing.Disable();
        }
    }

    #endregion

	void OnPlayerFirstBallHit(Player player, Ball ball)
	{
		if(ball != tutorialBall)
			return;
		// Gravity is restored so the hit ball falls and reaches OnBallHitFloor.
		ball.SetGravitationModifier (1f);
        DisableBallBouncing();
        TutorialController.references.airHitBallArrow.HideArrow ();
		TutorialController.references.hitBallInAirPanel.HidePanel ();
		PlayerObservers.OnPlayerAirAttackBallHit.Unregister (OnPlayerFirstBallHit);
	}

	void OnBallHitFloor(Ball ball, Floor floor, Vector3 position)
	{
		if(ball != tutorialBall)
			return;

		// The first landing moves the score from -1 to 0. The balls are cleared and the AI serve
		// starts three seconds later.
		UpdateScoreBoard();
		TutorialController.BallsManager.ClearBalls ();
		GameFlowObservers.OnBallHitFloor.Unregister (OnBallHitFloor);
		TutorialController.StartCoroutine(DelayAction(3f, InitializeAIServeBall));
		TutorialController.references.gainScoresAttackingPanel.ShowPanel(1f);
	}

    void InitializeAIServeBall()
    {
        // These two listeners stay registered across every serve until FinishCurrentTutorial
        // removes them.
        PlayerObservers.OnPlayerAirAttackBallHit.Register(AIServeAirHit);
        GameFlowObservers.OnBallHitFloor.Register(AIServerBallHitFloor);
        AIServeBall();
    }

	void OnAIStateChanged(Player player, AvatarStateType state)
	{
		if (player != TutorialController.GetAIPlayer())
			return;
		// Registered anew at each serve and removed on the AI's first state change after it,
		// forcing the AI back to idle.
		PlayerObservers.OnPlayerStateChanged.Unregister (OnAIStateChanged);
		player.SetState (new IdleState (player));
	}

	void AIServeBall()
	{
		afterAirAttack = false;
		var player = TutorialController.GetAIPlayer();
		// afterAirAttack is cleared before the serve starts so an earlier hit cannot count for
		// this serve.
		player.SetServeState(TutorialController.Court.ServePosition(player.CourtSide));
		PlayerObservers.OnPlayerStateChanged.Register(OnAIStateChanged);
	    if (afterIncorrectAction)
	    {
	        PlayerObservers.OnPlayerHitBall.Register(OnAIServeHitBall);
	        afterIncorrectAction = false;
	    }
	}

    void OnAIServeHitBall(Player player, Ball ball)
    {
        if (player != TutorialController.GetAIPlayer())
            return;
        // After a failed attempt, the served ball gets a stopper aimed at the same point the first
        // ball hovered at.
        ball.gameObject.AddComponent<TutorialAttackBallStoper>().SetPoint(TutorialController.references.airHitBallPosition);
        PlayerObservers.OnPlayerHitBall.Unregister(OnAIServeHitBall);
    }

	void AIServerBallHitFloor(Ball ball, Floor floor, Vector3 position)
	{
		// No ball check is made here; any landing counts and clears every ball.
		TutorialController.BallsManager.ClearBalls ();

	    var waitSeconds = 1f;
	    // With an air attack, a point is added and the next serve waits 1 s. Without one, the
	    // panel is shown again, afterIncorrectAction is set, a failure is reported and the wait
	    // becomes 2 s.
	    if (afterAirAttack)
	        UpdateScoreBoard();
        else
	    {
	        TutorialController.references.gainScoresAttackingPanel.ShowPanel(1f);
	        afterIncorrectAction = true;
	        waitSeconds = 2f;
			if(!Singleton<Globals>.instance.tutorialFromOptionsButton)
			{
				AnalyticsController.OnTutorialFailed(TutorialType.TutorialJumpAndAttack);
			}
		}

	    // For example, a score of 1 schedules another serve, while a score of 2 finishes the step.
	    if (playerScore < SCORE_TO_GAIN)
	        TutorialController.StartCoroutine(DelayAction(waitSeconds, AIServeBall));
        else
            FinishCurrentTutorial();
    }

	private void AIServeAirHit(Player player, Ball ball)
	{
		afterAirAttack = true;
	}

	private void UpdateScoreBoard()
	{
		playerScore++;
		// The second argument is true only once at least one point is shown, so the 0 reached from
		// the held ball passes false.
		TutorialController.scoreBoard.SetLeftSmallPoints(playerScore, playerScore >= 1);
	}

    #region Utility

    IEnumerator DelayAction(float delay, System.Action action)
	{
		yield return new WaitForSeconds(delay);
        // A null action is skipped after the wait.
        if (action != null)
		{
			action();
		}
	}

    #endregion

    private void FinishCurrentTutorial()
    {
        // The remaining listeners are removed and the set points are written before the next step,
        // ServeTutorial, is built on the same controller.
        PlayerObservers.OnPlayerAirAttackBallHit.Unregister(AIServeAirHit);
        GameFlowObservers.OnBallHitFloor.Unregister(AIServerBallHitFloor);
        TutorialController.scoreBoard.SetLeftGameSetPoints(SCORE_TO_GAIN);
        TutorialController.scoreBoard.SetLeftSmallPoints(0, false);
        PlayerObservers.OnPlayerStateChanged.Unregister(OnAIStateChanged);
        new ServeTutorial(TutorialController);
    }
}
