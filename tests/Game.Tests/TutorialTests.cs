// The tutorials: the basic tutorial's three steps in the scene TutorialBasics (ground hit, air
// attack, serve) and its end, the superpower panel's tutorial in the menu, the superpower usage
// tutorial in the scene TutorialSuperpowerUsage, and the tutorial helpers. The test loads the
// scene and plays through the on-screen controls; the bot is the game's AI.
using System.Collections.Generic;
using System.Linq;
using PlayerAvatar;
using StandIn;
using SuperPowers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests drive a loaded tutorial scene only through the on-screen buttons, frame by frame, and read
/// the results from the scene's own objects; Use has to be called after every scene load so the
/// fields and the Local, Bot and FirstBall properties point at the current scene's objects.
/// </summary>
public class TutorialTests : GameTest
{
	/// <summary>
	/// These four are set together by Use and go stale when the game reloads the scene itself,
	/// which is why the restart test calls UseSuperpowerUsage again.
	/// </summary>
	IGameController controller;
	ScreenInputManager screenInput;
	TutorialReferences references;
	ScoreBoard board;
	/// <summary>
	/// Holds only the latest state per player, filled by OnStateChanged; reading a player that has
	/// not changed state yet throws KeyNotFoundException, so tests wait or run frames before
	/// indexing it.
	/// </summary>
	readonly Dictionary<Player, AvatarStateType> states = new Dictionary<Player, AvatarStateType>();
	/// <summary>
	/// The game's own ball-path maths, used by PlayGround to aim at where a moving ball will be
	/// rather than where it is.
	/// </summary>
	readonly BallBehaviourComputations predict = new BallBehaviourComputations();
	/// <summary>
	/// The one arrow currently pressed, or null; Hold is the only writer, so at most one arrow is
	/// down at a time.
	/// </summary>
	string heldArrow;
	/// <summary>
	/// Countdowns of frames a button stays pressed, decremented by the play helpers; zero means
	/// released and free to press again.
	/// </summary>
	int hitFrames, jumpFrames;

	/// <summary>
	/// Registering in the constructor fills states from the first frame of the scene; Dispose
	/// undoes it so the handler does not outlive the test.
	/// </summary>
	public TutorialTests() : base("TutorialBasics")
	{
		PlayerObservers.OnPlayerStateChanged.Register(OnStateChanged);
	}

	public override void Dispose()
	{
		PlayerObservers.OnPlayerStateChanged.Unregister(OnStateChanged);
		// The air-attack step freezes time at zero, so without this reset a later test could start
		// paused.
		Time.timeScale = 1f;
		base.Dispose();
	}

	/// <summary>
	/// Overwrites rather than appends, so a test sees the current state and not a history.
	/// </summary>
	void OnStateChanged(Player player, AvatarStateType type) => states[player] = type;

	BasicTutorialGameController LoadBasics()
	{
		LoadScene("TutorialBasics");
		BasicTutorialGameController basics = Find<BasicTutorialGameController>();
		Use(basics, basics.screenInput, basics.references, basics.scoreBoard);
		return basics;
	}

	SuperpowerUsageTutorialGameController LoadSuperpowerUsage()
	{
		LoadScene("TutorialSuperpowerUsage");
		return UseSuperpowerUsage();
	}

	/// <summary>
	/// Kept apart from LoadSuperpowerUsage so a scene the game reloads on its own can be bound
	/// again without loading it a second time.
	/// </summary>
	SuperpowerUsageTutorialGameController UseSuperpowerUsage()
	{
		SuperpowerUsageTutorialGameController usage = Find<SuperpowerUsageTutorialGameController>();
		Use(usage, usage.screenInput, usage.references, usage.scoreBoard);
		return usage;
	}

	void Use(IGameController scene, ScreenInputManager input, TutorialReferences sceneReferences, ScoreBoard scoreBoard)
	{
		controller = scene;
		screenInput = input;
		references = sceneReferences;
		board = scoreBoard;
	}

	/// <summary>
	/// The test plays opponent 2 through the screen controls; opponent 1 is left to the bot.
	/// </summary>
	Player Local => controller.GetOpponent(2);
	Player Bot => controller.GetOpponent(1);
	/// <summary>
	/// Null when no ball is in the scene, so every caller checks for null before using it.
	/// </summary>
	Ball FirstBall => controller.BallsManager.GetAllBallsInScene().FirstOrDefault();

	/// <summary>
	/// Calling again with the same arrow does nothing, so it can run every frame without
	/// re-pressing; a different arrow releases the old one first, and null releases whatever is
	/// held.
	/// </summary>
	void Hold(string arrow)
	{
		if (heldArrow == arrow) return;
		if (heldArrow != null) Release(heldArrow);
		if (arrow != null) Press(arrow);
		heldArrow = arrow;
	}

	/// <summary>
	/// A dead band of 0.1 either side stops the player instead of making it flip arrows: with Local
	/// at x = -2, a target of -1.85 holds RightArrow, a target of -1.95 holds nothing.
	/// </summary>
	void Steer(float x)
	{
		Hold(x > Local.Position.x + 0.1f ? "RightArrow" : x < Local.Position.x - 0.1f ? "LeftArrow" : null);
	}

	/// <summary>
	/// Blocks for the given number of frames between press and release.
	/// </summary>
	void PressFor(string button, int frames)
	{
		Press(button);
		Frames(frames);
		Release(button);
	}

	// One frame of a player who runs under each ball coming to the left and hits it back from the
	// ground when it is about to touch the hand.
	void PlayGround()
	{
		Collider2D hand = Local.transform.FindDeepChild("RightHandTracker").GetComponent<Collider2D>();
		Ball ball = FirstBall;
		// The decrement runs before the zero check, so a press made with hitFrames = 6 is released
		// on the sixth later call.
		if (hitFrames > 0 && --hitFrames == 0) Release("HitButton");
		// A ball on the right half moving right or standing still there is the bot's; the player
		// stops and waits.
		if (ball == null || (ball.Transform.position.x > 0 && ball.GetVelocity().x >= 0))
		{
			Hold(null);
		}
		else
		{
			// A still ball, such as the hanging tutorial ball, is aimed at where it sits; a moving
			// one at where it will cross 1.6 above the player's position.
			float x = ball.GetVelocity() == Vector3.zero ? ball.Transform.position.x : predict.GetBallHorizontalPositionAtHeight(ball, Local.Position.y + 1.6f);
			// Stand 0.5 left of that point but never right of -0.8, which keeps the player on its
			// own side: a predicted x of 0.2 gives min(-0.3, -0.8) = -0.8.
			Steer(Mathf.Min(x - 0.5f, -0.8f));
			// Swing when contact is predicted within 0.27 s or the hand already touches the ball,
			// stopping first, and only if no earlier swing is still held.
			if (hitFrames == 0 && (predict.GetTimeInWhichBallCollides(ball, hand) <= 0.27f || hand.IsTouching(ball.GetComponent<Collider2D>())))
			{
				Hold(null);
				Press("HitButton");
				hitFrames = 6;
			}
		}
		// Each call advances exactly one frame, so Play can count its calls as frames.
		Frames(1);
	}

	// One frame of a player who jumps at a ball waiting in the air on the left and hits it there.
	void PlayAir() => PlayAir(FirstBall);

	void PlayAir(Ball ball)
	{
		if (hitFrames > 0 && --hitFrames == 0) Release("HitButton");
		if (jumpFrames > 0 && --jumpFrames == 0) Release("JumpButton");
		// After a jump press set jumpFrames to 5, this fires on the fourth later call, while the
		// player is still airborne, and only if the tutorial is showing the hit button.
		if (jumpFrames == 1 && hitFrames == 0 && references.hitButtonObject.activeSelf)
		{
			Press("HitButton");
			hitFrames = 6;
		}
		// Only a ball resting on the left is attacked; anything else leaves the player idle.
		if (ball == null || ball.Transform.position.x > 0 || ball.GetVelocity().magnitude > 0.01f)
		{
			Hold(null);
		}
		else
		{
			Steer(ball.Transform.position.x - 0.45f);
			// Jump only once arrived (no arrow held), not during a jump already, with the jump
			// button shown and the player on the ground (zero vertical speed).
			if (heldArrow == null && jumpFrames == 0 && references.jumpButtonObject.activeSelf && Local.GetVelocity().y == 0)
			{
				Press("JumpButton");
				jumpFrames = 5;
			}
		}
		Frames(1);
	}

	void Play(System.Action frame, System.Func<bool> until, float seconds)
	{
		// The limit is seconds * 60 frames, so 3 s allows at most 180 frames; until is checked
		// before each frame, so a goal already met runs none.
		for (int i = 0; i < seconds * 60 && !until(); i++) frame();
		// Arrows are released whether or not the goal was reached, so the next step starts with
		// the player standing still.
		Hold(null);
		Assert.True(until(), "not reached in " + seconds + " s");
	}

	// An overhead serve: throw, then swing as the ball starts to fall.
	void Serve()
	{
		// Waits for the overhead serve stance and its ball before the first press.
		RunUntil(() => states[Local] == AvatarStateType.ServeOverhead && FirstBall != null, 5f);
		PressFor("HitButton", 1);
		Ball ball = FirstBall;
		// The second press comes once the thrown ball stops rising.
		RunUntil(() => ball.GetVelocity().y <= 0, 2f);
		PressFor("HitButton", 6);
		// Unity's overloaded == reports a destroyed object as null, so this waits until the served
		// ball is removed after its point.
		RunUntil(() => ball == null, 5f);
	}

	string Points(string name) => board.transform.FindDeepChild(name).GetComponent<Text>().text;

	static float Alpha(Component panel) => panel.GetComponent<CanvasGroup>().alpha;

	/// <summary>
	/// Scans the recorded analytics events for a start event whose TutorialType parameter is the
	/// prefixed name.
	/// </summary>
	static bool Started(string tutorial) => UnityEngine.Analytics.Analytics.RecordedEvents.Any(e => e.Name == "Start Tutorial" && (string)e.Parameters["TutorialType"] == "TutorialType_" + tutorial);

	static bool Failed(string tutorial) => UnityEngine.Analytics.Analytics.RecordedEvents.Any(e => e.Name == "Tutorial Failed" && (string)e.Parameters["TutorialType"] == "TutorialType_" + tutorial);

	static GameObject Child(Component root, string name) => root.transform.FindDeepChild(name).gameObject;

	/// <summary>
	/// The set points run on across steps, so the ground step ends at "1" and the air step at "2".
	/// </summary>
	void PlayGroundStep() => Play(PlayGround, () => Points("LeftGameSetPoints") == "1", 60f);

	void PlayAirStep() => Play(PlayAir, () => Points("LeftGameSetPoints") == "2", 60f);

	void PlayServeStep()
	{
		for (int i = 0; i < 3; i++) Serve();
	}

	WinLoseCanvas ResultScreen()
	{
		// Waits for the result canvas, then runs two more seconds before handing it to the caller.
		RunUntil(() => Find<WinLoseCanvas>() != null, 5f);
		Host.Run(2f);
		return Find<WinLoseCanvas>();
	}

	[Fact]
	public void GroundHit_TheHangingBallDropsWhenHitAndTwoPointsOnTheBotsSideEndTheStep()
	{
		LoadBasics();
		Frames(30);
		Ball ball = Assert.Single(controller.BallsManager.GetAllBallsInScene());
		// The hanging ball sits exactly on its reference point with no gravity, and stays there
		// for the 60 frames that follow.
		Assert.Equal(references.groundHitBallPosition.position, ball.Transform.position);
		Assert.Equal(0f, ball.GetGravitationModifier());
		Assert.True(references.groundHitStaticBallArrow.gameObject.activeSelf);
		Assert.Equal(1f, Alpha(references.hitStaticBallPanel));
		Assert.Equal(AvatarStateType.Idle, states[Bot]);
		Assert.True(Started("TutorialMoveAndPickupBall"));
		Frames(60);
		Assert.Equal(references.groundHitBallPosition.position, ball.Transform.position);

		Play(PlayGround, () => ball.GetVelocity() != Vector3.zero, 3f);
		// A release before the hold's cap ends the steering of the hit ball.
		Release("HitButton");
		// Zeroed together with the manual release so PlayGround neither releases again nor waits
		// out the rest of the countdown before its next swing.
		hitFrames = 0;
		Frames(1);
		Assert.Equal(AvatarStateType.TopHit, states[Local]);
		Assert.False(Local.IsBallTrajectoryUpdating);
		Assert.Equal(1f, ball.GetGravitationModifier());
		Assert.Null(ball.GetComponent<BallBouncing>());
		Frames(40);
		Assert.Equal(0f, Alpha(references.hitStaticBallPanel));
		Assert.Equal(0f, references.groundHitStaticBallArrow.GetComponent<SpriteRenderer>().color.a);

		List<int> botHitsPerPoint = new List<int>();
		int botHits = 0;
		// Bot hits are counted between landings; each landing on the right side records the count,
		// and every landing resets it.
		System.Action<Player, Ball> onHit = (player, hit) => botHits += player == Bot ? 1 : 0;
		System.Action<Ball, Floor, Vector3> onLanding = (landed, floor, at) =>
		{
			if (controller.Court.GetCourtSide(at) == CourtSide.Right) botHitsPerPoint.Add(botHits);
			botHits = 0;
		};
		PlayerObservers.OnPlayerHitBall.Register(onHit);
		GameFlowObservers.OnBallHitFloor.Register(onLanding);
		Play(PlayGround, () => Points("LeftSmallPoints") == "1", 30f);
		Play(PlayGround, () => Points("LeftGameSetPoints") == "1", 30f);
		PlayerObservers.OnPlayerHitBall.Unregister(onHit);
		GameFlowObservers.OnBallHitFloor.Unregister(onLanding);
		// The last two points scored on the right side each came after exactly two bot hits.
		Assert.Equal(new[] { 2, 2 }, botHitsPerPoint.Skip(botHitsPerPoint.Count - 2));
		// Small points return to zero once the set point is awarded.
		Assert.Equal("0", Points("LeftSmallPoints"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AirAttack_TheAttackZonePausesForTheHitAndTwoRalliesWonWithAnAirAttackEndTheStep()
	{
		LoadBasics();
		PlayGroundStep();
		// The air step starts when a ball sits exactly on the air-hit point.
		RunUntil(() => FirstBall != null && FirstBall.Transform.position == references.airHitBallPosition.position, 6f);
		Frames(20);
		Assert.Equal(0f, FirstBall.GetGravitationModifier());
		Assert.False(references.hitButtonObject.activeSelf);
		Assert.True(references.jumpButtonObject.activeSelf);
		Assert.True(references.airHitBallArrow.gameObject.activeSelf);
		Assert.Equal(1f, Alpha(references.hitAttackingBallPanel));
		Assert.True(Started("TutorialJumpAndAttack"));

		Ball ball = FirstBall;
		float x = ball.Transform.position.x - 0.45f;
		// Walk to 0.45 left of the ball, giving up after 300 frames.
		for (int i = 0; i < 300 && Mathf.Abs(Local.Position.x - x) > 0.1f; i++)
		{
			Steer(x);
			Frames(1);
		}
		Hold(null);
		Frames(5);
		PressFor("JumpButton", 1);
		// The jump into the attack zone sets timeScale to zero; the next 20 frames prove the
		// player does not move while it is frozen.
		RunUntil(() => Time.timeScale == 0f, 1f);
		Vector3 frozen = Local.Position;
		Frames(20);
		Assert.Equal(frozen, Local.Position);
		Assert.True(references.hitButtonObject.activeSelf);
		Assert.False(references.jumpButtonObject.activeSelf);
		Assert.Equal(1f, Alpha(references.hitBallInAirPanel));
		Assert.Equal(0f, Alpha(references.hitAttackingBallPanel));

		Press("HitButton");
		Frames(1);
		// A single frame of the hit press brings time back to full speed.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(references.jumpButtonObject.activeSelf);
		Frames(5);
		Release("HitButton");
		RunUntil(() => ball.GetVelocity().x > 0, 1f);
		Assert.Equal(1f, ball.GetGravitationModifier());

		bool parked = false;
		int botServes = 0;
		System.Action<Player> onServe = player => botServes += player == Bot ? 1 : 0;
		PlayerObservers.OnPlayerPositionSetToServe.Register(onServe);
		// parked turns true once a later ball than the first comes to rest within 1 unit of the
		// air-hit point.
		Play(() => { PlayAir(); parked |= FirstBall != null && FirstBall != ball && FirstBall.GetVelocity() == Vector3.zero && Vector3.Distance(FirstBall.Transform.position, references.airHitBallPosition.position) < 1f; },
			() => Points("LeftGameSetPoints") == "2", 60f);
		PlayerObservers.OnPlayerPositionSetToServe.Unregister(onServe);
		Assert.True(parked);
		int missed = UnityEngine.Analytics.Analytics.RecordedEvents.Count(e => e.Name == "Tutorial Failed" && (string)e.Parameters["TutorialType"] == "TutorialType_TutorialJumpAndAttack");
		Assert.True(missed > 0);
		// The bot served once for each recorded failure plus twice more.
		Assert.Equal(missed + 2, botServes);
		Assert.Equal("0", Points("LeftSmallPoints"));
		Assert.Empty(Host.Exceptions);
	}

	// The first play gives its rewards once and goes on to the menu; a replay from the options shows
	// the pause button, gives nothing and goes on to the superpower tutorial.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Serve_ThreeServesOnTheBotsSideEndTheTutorialWithItsRewardsOnlyOnTheFirstPlay(bool replay)
	{
		Player.xp.SetCurrentLevel(1);
		// A first play has the basic tutorial pending; a replay is flagged as started from the
		// options instead.
		Player.showBasicTutorial = !replay;
		Singleton<Globals>.instance.tutorialFromOptionsButton = replay;
		int money = Player.money, xp = Player.xp.GetXp();
		LoadBasics();
		// Only the replay shows the pause button.
		Assert.Equal(replay, Child(Find<GameUserInterface>(), "PauseButton").activeSelf);
		PlayGroundStep();
		PlayAirStep();
		Frames(20);
		Assert.False(screenInput.MovementArrows.gameObject.activeSelf);
		Assert.False(references.jumpButtonObject.activeSelf);
		Assert.Equal(1f, Alpha(references.serveTutorialPanel));
		RunUntil(() => states[Local] == AvatarStateType.ServeOverhead, 5f);
		// During the serve step the movement arrows and jump are hidden, and the player is placed
		// on the left serve position.
		Assert.Equal(controller.Court.ServePosition(CourtSide.Left), Local.Position);

		PlayServeStep();
		WinLoseCanvas canvas = ResultScreen();
		Assert.Equal("2", Points("LeftSmallPoints"));
		Assert.Equal("2:0", Child(canvas, "ScoreText").GetComponent<Text>().text);
		Assert.False(Player.showBasicTutorial);
		Assert.Equal(!replay, Player.showSuperPowerTutorial);
		if (replay)
		{
			Assert.Equal(money, Saved().money);
			Assert.Equal(xp, Player.xp.GetXp());
			Assert.Empty(canvas.rewardsTransform.GetComponentsInChildren<Text>());
			Assert.DoesNotContain(UnityEngine.Analytics.Analytics.RecordedEvents, e => e.Name == "Start Tutorial" || e.Name == "Tutorial Failed");
		}
		else
		{
			PlayerXpData level2 = Singleton<PlayerXpManager>.instance.GetPlayerXpData(2);
			// The first play raises the level from 1 to 2, so the saved money gains the 500 reward
			// plus level 2's own money, and the rewards list shows 500 and level 2's experience.
			Assert.Equal(money + 500 + level2.money, Saved().money);
			Assert.Equal(2, Player.xp.GetCurrentLevel());
			Assert.Equal(new[] { "500", level2.exp.ToString() }, canvas.rewardsTransform.GetComponentsInChildren<Text>().Select(t => t.text));
			Assert.False(Child(canvas, "WatchAdButton").activeSelf);
			Assert.True(Started("TutorialServe") && Started("TutorialEnableSuperPower"));
		}

		Click(canvas, "ContinueButton");
		// Continue leads to the main menu after a first play and to the superpower usage tutorial
		// after a replay.
		RunUntil(() => ActiveScene == (replay ? "TutorialSuperpowerUsage" : "MainMenu"), 5f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SuperpowerMenu_HighlightsTheFirstPowerAndItsPreviewAsksForUpgradeThenSelect()
	{
		Player.showSuperPowerTutorial = true;
		Player.playerSuperPowers.SetInUseSuperPower(SuperPower.FireBall);
		int money = Player.money;
		UI_SuperPowersPanel panel = UI_SuperPowersPanel.CreatePanel();
		Frames(70);
		// With the tutorial pending, opening the panel clears the power in use.
		Assert.Equal(SuperPower.None, Player.playerSuperPowers.GetInUseSuperPower());
		Transform grid = panel.transform.Find("Grid");
		// The first power is the grid's last child.
		UI_SuperPower first = grid.GetChild(grid.childCount - 1).GetComponent<UI_SuperPower>();
		Assert.Equal(SuperPower.FireBall, first.GetSuperPower());
		Assert.True(Child(panel, "UI_TutorialBlocker").activeSelf);
		Assert.Equal(0.92f, Child(panel, "UI_TutorialBlocker").GetComponent<Image>().color.a, 3);
		float glow = Child(first, "UI_TutorialHighlight").GetComponent<Image>().color.a;
		Frames(10);
		// A changed alpha after ten frames shows the highlight animates.
		Assert.NotEqual(glow, Child(first, "UI_TutorialHighlight").GetComponent<Image>().color.a);
		Singleton<Globals>.instance.backManager.InvokeBackAction();
		// Unity's == reports a destroyed panel as null, so this proves the back action did not
		// close the panel during the tutorial.
		Frames(30);
		Assert.True(panel != null);

		first.GetComponent<Button>().onClick.Invoke();
		Frames(70);
		UI_SuperPowerPreviewPanel preview = Find<UI_SuperPowerPreviewPanel>();
		Assert.False(Child(preview, "UI_Background").activeSelf);
		Assert.Equal(0.92f, Child(preview, "UI_TutorialBlocker").GetComponent<Image>().color.a, 3);
		Assert.False(Child(preview, "SelectButton").activeSelf);
		Singleton<Globals>.instance.backManager.InvokeBackAction();
		Frames(30);
		Assert.True(preview != null);

		Click(preview, "UpgradeButton");
		Frames();
		Assert.Equal(1, Saved().playerSuperPowers.GetPlayerSuperPower(SuperPower.FireBall).currentLevel);
		// The upgrade costs 150, saves level 1 and only then shows the select button.
		Assert.Equal(money - 150, Player.money);
		Assert.True(Child(preview, "SelectButton").activeSelf);

		Click(preview, "SelectButton");
		RunUntil(() => ActiveScene == "TutorialSuperpowerUsage", 5f);
		Assert.Equal(SuperPower.FireBall, Saved().playerSuperPowers.GetInUseSuperPower());
		Assert.Empty(Host.Exceptions);
	}

	void ActivatePower()
	{
		// Clicks the child named Button under the superpower button, then lets 20 frames run.
		Click(screenInput.SuperPowerButton, "Button");
		Frames(20);
	}

	[Fact]
	public void SuperpowerUsage_AFireBallLandingOnTheBotsSideWinsTheRewardsAndTheResult()
	{
		Player.showSuperPowerTutorial = true;
		Player.playerSuperPowers.SetSuperPowerLevel(SuperPower.FireBall, 1);
		// The tutorial uses FireBall even though another power is in use, as the first assertions
		// show.
		Player.playerSuperPowers.SetInUseSuperPower(SuperPower.VanishingBall);
		Player.xp.SetCurrentLevel(5);
		int money = Player.money, xp = Player.xp.GetXp();
		LoadSuperpowerUsage();
		Frames(20);
		Assert.Equal(SuperPower.FireBall, Local.SuperPowerController.PowerType);
		Assert.True(Local.IsSuperPowerReady);
		Assert.False(references.hitButtonObject.activeSelf);
		Assert.Equal(1f, Alpha(references.activateSuperpowerPanel));
		Ball ball = Assert.Single(controller.BallsManager.GetAllBallsInScene());
		Assert.Equal(references.useSuperpowerBallPosition.position, ball.Transform.position);

		ActivatePower();
		Assert.True(references.hitButtonObject.activeSelf && references.jumpButtonObject.activeSelf);
		Assert.Equal(1f, Alpha(references.useSuperpowerPanel));
		Assert.Equal(0f, Alpha(references.activateSuperpowerPanel));

		Play(PlayGround, () => ball.GetVelocity() != Vector3.zero, 3f);
		Assert.NotNull(ball.GetComponent<FireBallController>());
		Assert.Equal(AvatarStateType.OnFire, states[Bot]);
		WinLoseCanvas canvas = ResultScreen();
		Assert.Equal(money + 500, Saved().money);
		// At level 5 the reward adds 150 experience, matching the second reward text.
		Assert.Equal(xp + 150, Player.xp.GetXp());
		Assert.False(Player.showSuperPowerTutorial);
		Assert.Equal("1:0", Child(canvas, "ScoreText").GetComponent<Text>().text);
		Assert.Equal(new[] { "500", "150" }, canvas.rewardsTransform.GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.Equal("1", Points("LeftGameSetPoints"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SuperpowerUsage_AnyOtherLandingReloadsTheTutorialWithoutRewards()
	{
		Player.showSuperPowerTutorial = true;
		int money = Player.money;
		SuperpowerUsageTutorialGameController usage = LoadSuperpowerUsage();
		Frames(20);
		ActivatePower();
		int loads = 0;
		// Counts scene loads from here on; one load means the tutorial reloaded itself.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loads++;
		Ball ball = controller.BallsManager.InstantiateBall();
		// An extra ball placed low on the left lands on the player's own side.
		ball.Transform.position = new Vector3(-3f, -2.4f, 0);
		RunUntil(() => loads == 1, 5f);
		Assert.Equal("TutorialSuperpowerUsage", ActiveScene);
		// The old controller has been destroyed, which Unity's == reports as null.
		Assert.True(usage == null);
		Assert.True(Failed("TutorialUseSuperPower"));
		Assert.Equal(money, Saved().money);
		Assert.True(Player.showSuperPowerTutorial);
		Assert.Null(Find<WinLoseCanvas>());
	}

	[Fact]
	public void SuperpowerUsage_AReplayFromTheOptionsRestartedFromItsPausePanelWinsNoRewards()
	{
		Singleton<Globals>.instance.tutorialFromOptionsButton = true;
		int money = Player.money, xp = Player.xp.GetXp();
		SuperpowerUsageTutorialGameController first = LoadSuperpowerUsage();
		Frames(20);
		Click(Find<GameUserInterface>(), "PauseButton");
		Frames(5);
		Click(Find<UI_PausePanel>(), "RestartButton");
		// Waits until the restart has built a new controller, then rebinds the fields to it.
		RunUntil(() => Find<SuperpowerUsageTutorialGameController>() is SuperpowerUsageTutorialGameController now && now != first, 5f);
		UseSuperpowerUsage();
		Frames(20);
		ActivatePower();
		Ball ball = FirstBall;
		Play(PlayGround, () => ball.GetVelocity() != Vector3.zero, 3f);
		WinLoseCanvas canvas = ResultScreen();
		// The restarted scene shows one result screen.
		Assert.Single(Object.FindObjectsOfType<WinLoseCanvas>());
		Assert.Equal(money, Saved().money);
		Assert.Equal(xp, Player.xp.GetXp());
		Assert.Empty(canvas.rewardsTransform.GetComponentsInChildren<Text>());
		Assert.False(Started("TutorialUseSuperPower"));
	}

	[Fact]
	public void Helpers_PanelsShowAndHideArrowsBobAndFadeAndTheStoperParksABallUntilAnAirHit()
	{
		LoadBasics();
		Frames(2);
		TutorialMessagePanel panel = references.serveTutorialPanel;
		panel.ShowPanel();
		Frames(16);
		Assert.Equal(1f, Alpha(panel));
		panel.HidePanel();
		Frames(16);
		Assert.Equal(0f, Alpha(panel));
		// Hiding only fades the panel; its object stays active.
		Assert.True(panel != null && panel.gameObject.activeSelf);
		// With an argument of 1 the panel is still shown at 1.2 s and hidden by 1.6 s.
		panel.ShowPanel(1f);
		Host.Run(1.2f);
		Assert.Equal(1f, Alpha(panel));
		Host.Run(0.4f);
		Assert.Equal(0f, Alpha(panel));

		TutorialArrow arrow = references.airHitBallArrow;
		arrow.gameObject.SetActive(true);
		Vector3 start = arrow.transform.position;
		arrow.PlayAnimation();
		Host.Run(0.5f);
		// The arrow bobs 1 unit down in half a second and back up in the next half.
		Assert.Equal(start.y - 1f, arrow.transform.position.y, 1);
		Host.Run(0.5f);
		Assert.Equal(start.y, arrow.transform.position.y, 1);
		arrow.HideArrow();
		Host.Run(0.6f);
		Assert.Equal(0f, arrow.GetComponent<SpriteRenderer>().color.a);

		Ball ball = controller.BallsManager.InstantiateBall();
		ball.Transform.position = new Vector3(5f, 0f, 0);
		ball.HitBall(new Vector3(-6f, 4f, 0));
		ball.gameObject.AddComponent<TutorialAttackBallStoper>().SetPoint(references.airHitBallPosition);
		// The stoper removes itself once it has parked the ball.
		RunUntil(() => ball.GetComponent<TutorialAttackBallStoper>() == null, 4f);
		Vector3 parked = ball.Transform.position;
		Assert.True(Vector3.Distance(references.airHitBallPosition.position, parked) < 1f);
		Host.Run(2f);
		// A parked ball keeps its place with no gravity until an air hit frees it.
		Assert.Equal(parked, ball.Transform.position);
		Assert.Equal(0f, ball.GetGravitationModifier());

		Play(() => PlayAir(ball), () => ball.GetVelocity() != Vector3.zero, 5f);
		Assert.Equal(1f, ball.GetGravitationModifier());
		Assert.Empty(Host.Exceptions);
	}
}
