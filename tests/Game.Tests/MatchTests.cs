// A match against the AI in the scene GameRoomSinglePlayer, from setup to the result screen: the
// test does the scene's part (MatchScene), runs frames and presses the on-screen controls.
using System.Collections.Generic;
using System.Linq;
using PlayerAvatar;
using Spine.Unity;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
	GameController controller;
	readonly Dictionary<Player, AvatarStateType> states = new Dictionary<Player, AvatarStateType>();
	readonly List<Player> servesSet = new List<Player>();

	public MatchTests() : base("GameRoomSinglePlayer")
	{
		PlayerObservers.OnPlayerStateChanged.Register(OnStateChanged);
		PlayerObservers.OnPlayerPositionSetToServe.Register(OnServePosition);
	}

	public override void Dispose()
	{
		PlayerObservers.OnPlayerStateChanged.Unregister(OnStateChanged);
		PlayerObservers.OnPlayerPositionSetToServe.Unregister(OnServePosition);
		base.Dispose();
	}

	void OnStateChanged(Player player, AvatarStateType type) => states[player] = type;

	void OnServePosition(Player player) => servesSet.Add(player);

	Player Local => controller.GetPlayer(GameController.LOCAL_PLAYER_ID);
	Player Ai => controller.GetPlayer(GameController.AI_PLAYER_ID);
	List<Ball> Balls => controller.BallsManager.GetAllBallsInScene();
	ScreenInputManager ScreenInput => Find<ScreenInputManager>();
	ScoreBoard Board => Find<ScoreBoard>();

	void Start(int worldId = 1)
	{
		controller = MatchScene.Load(worldId);
		Frames(2);
		Assert.Empty(Host.Exceptions);
	}

	void Press(string child)
	{
		ExecutePointer(child, (IPointerDownHandler h, PointerEventData d) => h.OnPointerDown(d));
	}

	void Release(string child)
	{
		ExecutePointer(child, (IPointerUpHandler h, PointerEventData d) => h.OnPointerUp(d));
	}

	void ExecutePointer<T>(string child, System.Action<T, PointerEventData> action)
	{
		T handler = ScreenInput.transform.FindDeepChild(child).GetComponent<T>();
		action(handler, new PointerEventData(Find<EventSystem>()));
	}

	void Tap(string child)
	{
		Press(child);
		Frames(1);
		Release(child);
	}

	// A ball dropped just above the floor on one side, as a rally ends there.
	void Land(float x)
	{
		int before = Score(CourtSide.Left) + Score(CourtSide.Right);
		Ball ball = controller.BallsManager.InstantiateBall();
		ball.Transform.position = new Vector3(x, -2.4f, 0);
		RunUntil(() => Score(CourtSide.Left) + Score(CourtSide.Right) > before, 2f);
	}

	int Score(CourtSide side) => int.Parse("0" + PointsText(side == CourtSide.Left ? "LeftSmallPoints" : "RightSmallPoints").text);

	Text PointsText(string name) => Board.transform.FindDeepChild(name).GetComponent<Text>();

	// Waits until both players are back in place and the server holds the next ball.
	void WaitForServe(Player server)
	{
		int before = servesSet.Count;
		RunUntil(() => servesSet.Count > before, 6f);
		Assert.Same(server, servesSet.Last());
	}

	// Plays the match to its end: every rally lands on the loser's side.
	void PlayTo(CourtSide winner, int points = 6)
	{
		Player server = winner == CourtSide.Left ? Local : Ai;
		for (int i = 0; i < points; i++)
		{
			// The AI's serve is under way before the rally ends, as it would be.
			if (i > 0 && server == Ai) RunUntil(() => states[Ai] != AvatarStateType.ServeOverhead, 4f);
			Land(winner == CourtSide.Left ? 4.2f : -4.2f);
			if (i < points - 1) WaitForServe(server);
		}
	}

	WinLoseCanvas ResultScreen()
	{
		RunUntil(() => Find<WinLoseCanvas>() != null, 4f);
		Host.Run(2f);
		return Find<WinLoseCanvas>();
	}

	static GameObject Child(Component root, string name) => root.transform.FindDeepChild(name).gameObject;

	static void Click(Component root, string name) => Child(root, name).GetComponent<Button>().onClick.Invoke();

	[Fact]
	public void Setup_LocalPlayerServesOnTheLeftAgainstTheWorldsAi()
	{
		Player.skins.UnlockSkin(3);
		Player.skins.SetSkin(3);
		Start();

		Assert.Equal(CourtSide.Left, Local.CourtSide);
		Assert.Equal(CourtSide.Right, Ai.CourtSide);
		Assert.Equal(AvatarStateType.ServeOverhead, states[Local]);
		Assert.Equal(new Vector3(-6.1f, -3f, 0), Local.Position);
		Assert.Equal(new Vector3(3f, -3f, 0), Ai.Position);
		Assert.Equal(PlayerSkinsHelper.IdToSkin(3), Local.GetComponent<SkeletonAnimation>().skeleton.SkinName);
		Assert.Equal(Player.playerSuperPowers.GetInUseSuperPower(), Local.SuperPowerController.PowerType);
		Assert.Equal(Singleton<PlayerBaseStatisticsManager>.instance.GetStatistics().maximalStamina.Value, Local.Stamina.MaximalStamina);

		AIStatistics ai = Singleton<AIStatisticsManager>.instance.GetAIStatistics(1, 0);
		Assert.Same(ai.Parameters, Ai.GetComponent<PlayerAI>().AIParameters);
		Assert.Equal(ai.SuperPower.superPowerType, Ai.SuperPowerController.PowerType);
		Assert.Equal("Court_1(Clone)", Find<CourtZonesController>().transform.parent.name);

		Ball ball = Assert.Single(Balls);
		Assert.Equal(Local.transform.FindDeepChild("BallInHandOrigin").position, ball.Transform.position);
	}

	[Fact]
	public void BallLandingOnTheLeft_GivesTheAiThePointAndItsServe()
	{
		Start();
		Tap("HitButton");
		Ball ball = Balls[0];
		Frames(6);
		Assert.True(ball.GetVelocity().y > 0);

		RunUntil(() => Score(CourtSide.Right) == 1, 3f);
		Assert.Empty(Balls);
		Assert.True(ball == null);
		Assert.NotNull(Find<DestroyedVolleyBall>());
		Assert.Equal(0, Score(CourtSide.Left));

		WaitForServe(Ai);
		Assert.Equal(new Vector3(6.1f, -3f, 0), Ai.Position);
		Assert.Equal(new Vector3(-3f, -3f, 0), Local.Position);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void WinningSixToNothing_PaysTheWinAndShowsIt()
	{
		Start();
		int money = Player.money, xp = Player.xp.GetXp();
		PlayTo(CourtSide.Left);

		Assert.Equal(1, Player.completedGamesNumber);
		Assert.Equal(1, Player.winGamesNumber);
		Assert.Equal(money + 50, Player.money);
		Assert.Equal(xp + 20, Player.xp.GetXp());
		Assert.Equal(1, Singleton<LootBoxesManager>.instance.GetLootBoxesInInventoryCount());
		Assert.Equal(1, Singleton<Progress.WorldsProgress>.instance.GetWorldProgress(1).LevelsCompleted);

		WinLoseCanvas canvas = ResultScreen();
		Assert.Equal(1, Player.aiStatisticsModifier);
		Assert.Equal("1:0", Child(canvas, "ScoreText").GetComponent<Text>().text);
		Assert.Same(canvas.winHeaderSprite, Child(canvas, "HeaderImage").GetComponent<Image>().sprite);
		Assert.Equal(new[] { "50", "20" }, canvas.rewardsTransform.GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.True(Child(canvas, "Slot3").transform.GetChild(0).gameObject.activeSelf);
		Assert.True(Child(canvas, "ContinueButton").activeSelf);
		Assert.True(Child(canvas, "WatchAdButton").activeSelf);
		Assert.False(Child(canvas, "MenuButton").activeSelf);
		Assert.Equal(Vector3.one, Child(canvas, "ContinueButton").transform.localScale);
		Assert.True(Camera.main.orthographicSize < 5f);

		Assert.NotEmpty(System.IO.Directory.GetFiles(DataPath, "*", System.IO.SearchOption.AllDirectories));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LosingSixToNothing_PaysTheLossAndEasesTheAi()
	{
		Start();
		int money = Player.money, xp = Player.xp.GetXp();
		PlayTo(CourtSide.Right);

		WinLoseCanvas canvas = ResultScreen();
		Assert.Equal(1, Player.completedGamesNumber);
		Assert.Equal(0, Player.winGamesNumber);
		Assert.Equal(money + 10, Player.money);
		Assert.Equal(xp + 5, Player.xp.GetXp());
		Assert.Equal(0, Singleton<LootBoxesManager>.instance.GetLootBoxesInInventoryCount());
		Assert.Equal(0, Singleton<Progress.WorldsProgress>.instance.GetWorldProgress(1).LevelsCompleted);
		Assert.Equal(-2, Player.aiStatisticsModifier);
		Assert.Equal("0:1", Child(canvas, "ScoreText").GetComponent<Text>().text);
		Assert.Same(canvas.loseHeaderSprite, Child(canvas, "HeaderImage").GetComponent<Image>().sprite);
		Assert.True(Child(canvas, "MenuButton").activeSelf);
		Assert.True(Child(canvas, "RestartButton").activeSelf);
		Assert.False(Child(canvas, "ContinueButton").activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ContinueAfterAWin_LoadsTheMainMenu()
	{
		Start();
		PlayTo(CourtSide.Left);
		Click(ResultScreen(), "ContinueButton");
		RunUntil(() => ActiveScene == "MainMenu", 5f);
	}

	[Fact]
	public void RestartAfterALoss_ReloadsTheMatch()
	{
		Start();
		PlayTo(CourtSide.Right);
		int loads = 0;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loads++;
		Click(ResultScreen(), "RestartButton");
		RunUntil(() => loads == 1, 5f);
		Assert.Equal("GameRoomSinglePlayer", ActiveScene);
		Assert.True(controller == null);
	}

	[Fact]
	public void WatchingTheAdAfterAWin_PaysTheCoinsOnceMore()
	{
		Start();
		PlayTo(CourtSide.Left);
		WinLoseCanvas canvas = ResultScreen();
		int money = Player.money;

		Click(canvas, "WatchAdButton");
		Frames(3);
		Assert.Equal(money + 50, Player.money);
		Assert.False(Child(canvas, "WatchAdButton").activeSelf);
		Assert.Equal("100", Child(canvas, "Slot1").GetComponentInChildren<Text>().text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ForcedOffAdButton_IsNotOfferedAfterAWin()
	{
		Start();
		Find<WinLoseController>().ForceDisableShowAdButton();
		PlayTo(CourtSide.Left);
		WinLoseCanvas canvas = ResultScreen();
		Assert.True(Child(canvas, "ContinueButton").activeSelf);
		Assert.False(Child(canvas, "WatchAdButton").activeSelf);
	}

	[Fact]
	public void FifthWin_AsksForARating()
	{
		Player.winGamesNumber = 4;
		Start();
		PlayTo(CourtSide.Left);
		ResultScreen();
		Assert.NotNull(Find<RateAppPanelController>());
	}

	[Fact]
	public void SecondGame_ShowsAnInterstitial()
	{
		AATKitBinding.Shown.Clear();
		AATKitBinding.CreatePlacement("FullscreenPlacement", AATKitBinding.PlacementSize.Fullscreen);
		AATKitBinding.StartPlacementAutoReload("FullscreenPlacement");
		try
		{
			Player.completedGamesNumber = 1;
			Start();
			PlayTo(CourtSide.Right);
			ResultScreen();
			Assert.Contains("FullscreenPlacement", AATKitBinding.Shown);
			Assert.Null(Find<RateAppPanelController>());
		}
		finally
		{
			AATKitBinding.Placements.Clear();
			AATKitBinding.AutoReloading.Clear();
			AATKitBinding.Shown.Clear();
		}
	}

	// Player control. The local player is put back in its half without a ball, as between rallies.
	void StandLocal(float x = -3f)
	{
		controller.BallsManager.ClearBalls();
		Local.Reset(new Vector3(x, -3f, 0));
		Frames(2);
	}

	// A ball flying toward the local player's hand from the net side.
	Ball IncomingBall(float y)
	{
		Ball ball = controller.BallsManager.InstantiateBall();
		ball.Transform.position = new Vector3(-1.5f, y, 0);
		ball.SetVelocity(new Vector3(-3f, 0, 0));
		return ball;
	}

	[Fact]
	public void Arrows_MoveThePlayerWithinItsHalf()
	{
		Start();
		StandLocal();
		Press("LeftArrow");
		Host.Run(1.5f);
		Assert.InRange(Local.Position.x, -6.4f, -6.2f);
		Release("LeftArrow");
		Press("RightArrow");
		Host.Run(1.5f);
		Assert.InRange(Local.Position.x, -0.6f, -0.5f);
		Release("RightArrow");
		Frames(2);
		float x = Local.Position.x;
		Host.Run(0.5f);
		Assert.Equal(x, Local.Position.x);
		Assert.Equal(AvatarStateType.Standing, states[Local]);
	}

	[Fact]
	public void Jump_RisesAndLandsSpendingStamina()
	{
		Start();
		StandLocal();
		Tap("JumpButton");
		Assert.Equal(AvatarStateType.Jump, states[Local]);
		Assert.Equal(0.91f, Local.Stamina.StaminaPercent, 3);
		float top = -3f;
		RunUntil(() => { top = Mathf.Max(top, Local.Position.y); return states[Local] == AvatarStateType.Moving; }, 2f);
		Assert.InRange(top, -1.6f, -1.0f);
		Assert.Equal(-3f, Local.Position.y, 3);
		Host.Run(0.5f);
		Assert.True(Local.Stamina.StaminaPercent > 0.91f);
	}

	[Fact]
	public void HitInTheAir_Attacks()
	{
		Start();
		StandLocal();
		Tap("JumpButton");
		Frames(10);
		Tap("HitButton");
		Assert.Equal(AvatarStateType.AirAttack, states[Local]);
		Assert.Equal(0.80f, Local.Stamina.StaminaPercent, 3);
	}

	[Fact]
	public void HitOnTheGround_ReturnsAHighBallWithATopHit()
	{
		Start();
		StandLocal();
		Ball ball = IncomingBall(-1.2f);
		Press("HitButton");
		Assert.Equal(AvatarStateType.TopHit, states[Local]);
		Assert.Equal(0.91f, Local.Stamina.StaminaPercent, 3);
		RunUntil(() => ball.GetVelocity().x > 0, 1f);
		Release("HitButton");
		RunUntil(() => ball == null || ball.Transform.position.x > 0.5f, 3f);
		Assert.True(ball != null, "the ball fell before the net");
	}

	[Fact]
	public void HitOnTheGround_ReturnsALowBallWithABottomHit()
	{
		Start();
		StandLocal();
		Ball ball = IncomingBall(-2.4f);
		Press("HitButton");
		Assert.Equal(AvatarStateType.BottomHit, states[Local]);
		RunUntil(() => ball.GetVelocity().x > 0, 1f);
		Release("HitButton");
		RunUntil(() => ball == null || ball.Transform.position.x > 0.5f, 3f);
		Assert.True(ball != null, "the ball fell before the net");
	}

	[Fact]
	public void Serve_ThrowsOnTheFirstPressAndHitsOnTheSecond()
	{
		Start();
		int roundsStarted = 0;
		System.Action onRound = () => roundsStarted++;
		GameFlowObservers.OnRoundStarted.Register(onRound);
		try
		{
			Ball ball = Balls[0];
			Press("HitButton");
			Assert.Equal(Mathf.Sqrt(2 * 1.4f * 9.81f), ball.GetVelocity().y, 3);
			Assert.Equal(0f, ball.GetVelocity().x);
			Assert.Equal(1, roundsStarted);
			Frames(1);
			Release("HitButton");
			Frames(15);
			Press("HitButton");
			RunUntil(() => ball.GetVelocity().x > 0, 1f);
			Frames(6);
			Release("HitButton");
			RunUntil(() => ball == null || ball.Transform.position.x > 0.5f, 3f);
			Assert.True(ball != null, "the serve fell before the net");
			RunUntil(() => states[Local] == AvatarStateType.Standing, 2f);
		}
		finally
		{
			GameFlowObservers.OnRoundStarted.Unregister(onRound);
		}
	}

	[Fact]
	public void LowStamina_SlowsThePlayerUntilItIsRegained()
	{
		Start();
		StandLocal();
		float speed = Local.PlayerStatistics.groundVelocity.Value;
		Local.ConsumeStamina(75f);
		Assert.Equal(speed * 0.75f, Local.PlayerStatistics.groundVelocity.Value, 3);
		Local.ConsumeStamina(30f);
		Assert.Equal(speed * 0.56f, Local.PlayerStatistics.groundVelocity.Value, 3);
		Host.Run(3f);
		Assert.True(Local.Stamina.StaminaPercent > 0.3f);
		Assert.Equal(speed, Local.PlayerStatistics.groundVelocity.Value, 3);
	}

	// Ball and point.
	[Fact]
	public void Ball_FliesUnderTheGamesGravityAndBouncesOffTheNet()
	{
		Start();
		StandLocal();
		Ball ball = controller.BallsManager.InstantiateBall();
		ball.Transform.position = new Vector3(-2f, -1.5f, 0);
		ball.SetVelocity(new Vector3(4f, 2f, 0));
		float start = Time.time;
		Frames(12);
		float elapsed = Time.time - start;
		Assert.InRange(ball.GetVelocity().y, 2f - 9.81f * (elapsed + Time.fixedDeltaTime), 2f - 9.81f * (elapsed - Time.fixedDeltaTime));
		RunUntil(() => ball.GetVelocity().x < 0, 1f);
		Assert.True(ball.Transform.position.x < 0);
		Assert.Equal(-4f * 0.8f, ball.GetVelocity().x, 2);
	}

	[Fact]
	public void LandingPlace_IsWhereTheAiExpectsIt()
	{
		Start();
		StandLocal();
		Vector3 landed = Vector3.zero;
		System.Action<Ball, Floor, Vector3> onFloor = (b, f, p) => landed = p;
		GameFlowObservers.OnBallHitFloor.Register(onFloor);
		try
		{
			Ball ball = controller.BallsManager.InstantiateBall();
			ball.Transform.position = new Vector3(-5f, 1f, 0);
			ball.SetVelocity(new Vector3(-1f, 3f, 0));
			float predicted = new BallLandingPlaceCalculator { ballGravitationModifier = 1 }.ApproximateBallHorizontalPosition(new Vector2(-5f, 1f), new Vector2(-1f, 3f), -3f + 0.2f);
			RunUntil(() => Score(CourtSide.Right) == 1, 3f);
			Assert.Equal(predicted, landed.x, 0);
		}
		finally
		{
			GameFlowObservers.OnBallHitFloor.Unregister(onFloor);
		}
	}

	// Set and match rules.
	static Match Play(Match match, params CourtSide[] points)
	{
		foreach (CourtSide side in points) match.OnScoreGain(side);
		return match;
	}

	static CourtSide[] Points(int left, int right) =>
		Enumerable.Repeat(CourtSide.Left, left).Concat(Enumerable.Repeat(CourtSide.Right, right)).ToArray();

	[Fact]
	public void Set_IsWonAtTheFinishScoreOnlyWithATwoPointLead()
	{
		Match match = Play(new Match(new MatchData(1, 6), new MatchPlayer(1), new MatchPlayer(2)), Points(5, 5));
		Assert.False(match.IsSetBall || match.IsMatchBall);
		Play(match, CourtSide.Left);
		Assert.True(match.IsMatchBall);
		Assert.False(match.IsSetBall);
		Play(match, CourtSide.Right, CourtSide.Right);
		Assert.False(match.IsSetFinished);
		Play(match, CourtSide.Right);
		Assert.True(match.IsSetFinished && match.IsMatchFinished);
		Assert.Equal(1, match.PlayerSets(2));
		Assert.Equal(CourtSide.Right, match.GameSetLeaderSide);
	}

	[Fact]
	public void MultiSetMatch_CountsSetsAndRaisesSetAndMatchBalls()
	{
		Match match = Play(new Match(new MatchData(3, 6), new MatchPlayer(1), new MatchPlayer(2)), Points(5, 2));
		Assert.True(match.IsSetBall);
		Assert.False(match.IsMatchBall);
		Play(match, CourtSide.Left);
		Assert.True(match.IsSetFinished);
		Assert.False(match.IsMatchFinished);

		match.StartNextSet();
		Assert.Equal(2, match.GameSetID);
		Assert.Equal(1, match.PlayerSets(CourtSide.Left));
		Assert.Equal(0, match.GetGameSetPlayerScore(CourtSide.Left));
		Play(match, Points(5, 0));
		Assert.True(match.IsMatchBall);
		Play(match, CourtSide.Left);
		Assert.True(match.IsMatchFinished);
		Assert.Equal(2, match.PlayerSets(1));
	}

	[Fact]
	public void HitComputer_AimsOverTheNetAtTheTargetOrFindsNoShot()
	{
		HitComputer computer = new HitComputer(7.5f, 10.9f, 30f, 75f);
		Vector2 net = new Vector2(0, -0.1f), from = new Vector2(-3f, -1.5f), target = new Vector2(3f, -3f);
		Vector2 v = computer.CalculateHitVelocity(target, net, 9.81f, from, 1f, 0.5f);
		Assert.True(v.magnitude <= 10.9f + 0.01f);
		float timeAtNet = -from.x / v.x;
		Assert.True(from.y + v.y * timeAtNet - 9.81f / 2 * timeAtNet * timeAtNet > net.y);
		float landingX = new BallLandingPlaceCalculator { ballGravitationModifier = 1 }.ApproximateBallHorizontalPosition(from, v, target.y);
		Assert.Equal(target.x, landingX, 0);

		Assert.Equal(Vector2.negativeInfinity, computer.CalculateHitVelocity(new Vector2(40f, -3f), net, 9.81f, from, 1f, 0.5f));
	}

	[Fact]
	public void EnableCollider_SwitchesTheNamedBodyPart()
	{
		GameObject player = Spawn(MatchScene.Folder + "Player");
		BodyParts parts = new BodyParts();
		parts.ExtractBodyPartTrackersFromObject(player);
		parts.EnableCollider(false, TriggerType.AirAttack);
		Assert.False(parts.GetBodyPartTracker(TriggerType.AirAttack).GetComponent<CapsuleCollider2D>().enabled);
		Assert.True(parts.GetBodyPartTracker(TriggerType.RightHand).GetComponent<CapsuleCollider2D>().enabled);
	}

	// The AI.
	AIParameters AiParameters => Ai.GetComponent<PlayerAI>().AIParameters;

	void Serve()
	{
		Tap("HitButton");
		Frames(15);
		Press("HitButton");
		Frames(6);
		Release("HitButton");
	}

	[Fact]
	public void Ai_MovesToTheServeAndReturnsIt()
	{
		Start();
		AiParameters.overheadServeReboundChance = 1f;
		AiParameters.successfulReboundOfGroundHitChance = 1f;
		Player hitter = null;
		System.Action<Player, Ball> onHit = (p, b) => hitter = p;
		PlayerObservers.OnPlayerGroundBallHit.Register(onHit);
		try
		{
			float start = Ai.Position.x;
			Serve();
			RunUntil(() => hitter == Ai, 4f);
			Assert.NotEqual(start, Ai.Position.x);
			Ball ball = Balls.Single();
			RunUntil(() => ball.GetVelocity().x < 0, 1f);
		}
		finally
		{
			PlayerObservers.OnPlayerGroundBallHit.Unregister(onHit);
		}
	}

	[Fact]
	public void Ai_FakesTheReturnByItsChance()
	{
		Start();
		AiParameters.minimalSuccessfulHits = 0;
		AiParameters.successfulReboundOfGroundHitChance = 0f;
		Player swung = null;
		System.Action<Player, AvatarStateType> onState = (p, type) => { if (type == AvatarStateType.TopHit || type == AvatarStateType.BottomHit) swung = p; };
		PlayerObservers.OnPlayerStateChanged.Register(onState);
		try
		{
			Serve();
			RunUntil(() => Score(CourtSide.Left) == 1, 5f);
			Assert.Equal(0, Score(CourtSide.Right));
			Assert.Same(Ai, swung);
		}
		finally
		{
			PlayerObservers.OnPlayerStateChanged.Unregister(onState);
		}
	}

	[Fact]
	public void Ai_ServesAfterScoring()
	{
		Start();
		Tap("HitButton");
		RunUntil(() => Score(CourtSide.Right) == 1, 3f);
		WaitForServe(Ai);
		Ball ball = Balls.Single();
		RunUntil(() => ball == null || ball.Transform.position.x < -0.5f, 6f);
		Assert.True(ball != null, "the AI's serve fell on its own side");
	}

	// Pause.
	UI_PausePanel Pause()
	{
		Click(Find<GameUserInterface>(), "PauseButton");
		Frames(2);
		UI_PausePanel panel = Find<UI_PausePanel>();
		Assert.NotNull(panel);
		Assert.Equal(0f, Time.timeScale);
		return panel;
	}

	[Fact]
	public void Pause_StopsTimeUntilTheBackKeyClosesIt()
	{
		Start();
		UI_PausePanel panel = Pause();
		float time = Time.time;
		Host.Run(1f);
		Assert.Equal(time, Time.time);
		Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
		Assert.Contains(StandIn.Android.JavaRegistry.Calls, c => c.Method == "showFullAd");

		Input.PressKey(KeyCode.Escape);
		Frames(1);
		Input.ReleaseKey(KeyCode.Escape);
		RunUntil(() => panel == null, 1f);
		Assert.Equal(1f, Time.timeScale);
		Frames(2);
		Assert.True(Time.time > time);
	}

	[Fact]
	public void PausePanelMenu_LoadsTheMainMenu()
	{
		Start();
		Click(Pause(), "MenuButton");
		RunUntil(() => ActiveScene == "MainMenu", 5f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PausePanelRestart_ReloadsTheMatch()
	{
		Start();
		int loads = 0;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loads++;
		Click(Pause(), "RestartButton");
		RunUntil(() => loads == 1, 5f);
		Assert.Equal("GameRoomSinglePlayer", ActiveScene);
		Assert.True(controller == null);
		Assert.Equal(1f, Time.timeScale);
	}

	// The versus splash.
	[Fact]
	public void VersusSplash_ShowsBothPlayersAndSurvivesTheLoadOfTheMatch()
	{
		SuperPowers.SuperPower power = Player.playerSuperPowers.GetInUseSuperPower();
		VersusCanvasController splash = Object.Instantiate(Resources.Load<VersusCanvasController>("VersusCanvas"));
		splash.Initialize();
		splash.SetLeftCharacterData(2, "Ann", power);
		splash.SetRightCharacterData(5, "Bob", power);
		splash.GoToSceneInTime("GameRoomSinglePlayer", 2.5f);
		int loads = 0;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loads++;

		Assert.Equal("Ann", Child(splash, "LeftNickname").GetComponent<Text>().text);
		Assert.Equal("Bob", Child(splash, "RightNickname").GetComponent<Text>().text);
		Assert.Equal(PlayerSkinsHelper.IdToSkin(5), Child(splash, "RightSpineCharacter").GetComponent<SkeletonAnimation>().skeleton.SkinName);
		Assert.NotNull(Child(splash, "LeftSuperpowerIcon").GetComponent<Image>().sprite);

		Host.Run(2.4f);
		Assert.Equal(0, loads);
		RunUntil(() => loads == 1, 0.5f);
		Assert.True(splash != null);
		RunUntil(() => splash == null, 2f);
		Assert.Empty(Host.Exceptions);
	}

	// A whole match: the local player serves when it holds the ball and otherwise stands; the AI plays.
	[Fact]
	public void FullMatch_AgainstTheAi_ReachesTheResultScreen()
	{
		Start();
		for (int frame = 0; frame < 60 * 180 && Find<WinLoseCanvas>() == null; frame++)
		{
			if (states[Local] == AvatarStateType.ServeOverhead && Balls.Count == 1 && Balls[0].GetVelocity() == Vector3.zero
				&& Balls[0].Transform.position == Local.transform.FindDeepChild("BallInHandOrigin").position)
				Serve();
			Frames(1);
		}
		Assert.NotNull(Find<WinLoseCanvas>());
		Assert.Equal(1, Player.completedGamesNumber);
		Assert.Empty(Host.Exceptions);
	}
}
