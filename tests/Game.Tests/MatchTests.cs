// A match against the AI in the scene GameRoomSinglePlayer, from setup to the result screen (the AI's
// play, the serves, the HUD, the top bar, the pause panel): the test loads the scene as a world
// panel leaves it, runs frames and presses the on-screen controls.
using System.Collections.Generic;
using System.Linq;
using PlayerAvatar;
using Spine.Unity;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
	/// <summary>
	/// Set by Start; the object the loaded scene holds, which compares equal to null once that
	/// scene is reloaded.
	/// </summary>
	GameController controller;
	/// <summary>
	/// Only the latest state of each player; reading a player with no recorded change throws, so it
	/// is read only after the setup has raised states.
	/// </summary>
	readonly Dictionary<Player, AvatarStateType> states = new Dictionary<Player, AvatarStateType>();
	/// <summary>
	/// Every state change in order, for checks on sequences through StatesOf.
	/// </summary>
	readonly List<(Player player, AvatarStateType state)> history = new List<(Player, AvatarStateType)>();
	/// <summary>
	/// Each player whose serve position was set, in order, so WaitForServe can detect a new entry
	/// and check its last one.
	/// </summary>
	readonly List<Player> servesSet = new List<Player>();

	public MatchTests()
	{
		// The handlers are registered before the scene loads so the setup's first states and serve
		// are recorded.
		PlayerObservers.OnPlayerStateChanged.Register(OnStateChanged);
		PlayerObservers.OnPlayerPositionSetToServe.Register(OnServePosition);
	}

	public override void Dispose()
	{
		// The observer lists are static, so the handlers are removed before the base disposal, or
		// later tests would still call this instance.
		PlayerObservers.OnPlayerStateChanged.Unregister(OnStateChanged);
		PlayerObservers.OnPlayerPositionSetToServe.Unregister(OnServePosition);
		base.Dispose();
	}

	void OnStateChanged(Player player, AvatarStateType type)
	{
		states[player] = type;
		history.Add((player, type));
	}

	/// <summary>
	/// The history is filtered to one player, keeping the order of the changes.
	/// </summary>
	IEnumerable<AvatarStateType> StatesOf(Player player) => history.Where(s => s.player == player).Select(s => s.state);

	void OnServePosition(Player player) => servesSet.Add(player);

	Player Local => controller.GetPlayer(GameController.LOCAL_PLAYER_ID);
	Player Ai => controller.GetPlayer(GameController.AI_PLAYER_ID);
	/// <summary>
	/// These properties are read again on every use, so they follow balls and objects created after
	/// the match starts.
	/// </summary>
	List<Ball> Balls => controller.BallsManager.GetAllBallsInScene();
	ScoreBoard Board => Find<ScoreBoard>();

	/// <summary>The match of a world, loaded as the world panel's versus splash loads it; a frame later it is set up.</summary>
	internal static GameController LoadMatch(int worldId = 1)
	{
		// The match data is set before the scene loads, so its setup reads this world; two frames
		// later it is set up, and any exception so far fails here.
		Singleton<Globals>.instance.gameDataDTO = new GameDataDTO(worldId);
		LoadScene("GameRoomSinglePlayer");
		Frames(2);
		Assert.Empty(Host.Exceptions);
		return Find<GameController>();
	}

	void Start(int worldId = 1) => controller = LoadMatch(worldId);

	// A ball dropped just above the floor on one side, as a rally ends there.
	void Land(float x)
	{
		// The sum of both scores is taken first, so the wait ends when the point goes to either
		// side.
		int before = Score(CourtSide.Left) + Score(CourtSide.Right);
		Ball ball = controller.BallsManager.InstantiateBall();
		// A height of -2.4 is just above the floor; a positive x is the right (AI's) half and a
		// negative x is the left.
		ball.Transform.position = new Vector3(x, -2.4f, 0);
		RunUntil(() => Score(CourtSide.Left) + Score(CourtSide.Right) > before, 2f);
	}

	/// <summary>
	/// The small points text is parsed, so a non-numeric scoreboard text throws.
	/// </summary>
	int Score(CourtSide side) => int.Parse(PointsText(side == CourtSide.Left ? "LeftSmallPoints" : "RightSmallPoints").text);

	Text PointsText(string name) => Board.transform.FindDeepChild(name).GetComponent<Text>();

	// Waits until both players are back in place and the server holds the next ball.
	void WaitForServe(Player server)
	{
		// Only serves set after this call count; up to 6 seconds are allowed for the players to be
		// placed again.
		int before = servesSet.Count;
		RunUntil(() => servesSet.Count > before, 6f);
		Assert.Same(server, servesSet.Last());
	}

	// Plays the match to its end: every rally lands on the loser's side.
	void PlayTo(CourtSide winner, int points = 6)
	{
		// The rally's winner serves the next point, as the point and serve test shows for the AI,
		// so the server is the chosen winner.
		Player server = winner == CourtSide.Left ? Local : Ai;
		for (int i = 0; i < points; i++)
		{
			// The AI's serve is under way before the rally ends, as it would be.
			if (i > 0 && server == Ai) RunUntil(() => states[Ai] != AvatarStateType.ServeOverhead, 4f);
			// A ball at 4.2 lands on the right, scoring for the left winner, and -4.2 does the
			// reverse. The last point ends the match, so no serve is awaited after it: with 6
			// points there are 6 landings and 5 waits.
			Land(winner == CourtSide.Left ? 4.2f : -4.2f);
			if (i < points - 1) WaitForServe(server);
		}
	}

	WinLoseCanvas ResultScreen()
	{
		// The canvas may take up to 4 seconds to appear, then gets 2 more to settle before its
		// contents are checked.
		RunUntil(() => Find<WinLoseCanvas>() != null, 4f);
		Host.Run(2f);
		return Find<WinLoseCanvas>();
	}

	static GameObject Child(Component root, string name) => root.transform.FindDeepChild(name).gameObject;

	/// <summary>
	/// The parameters are those on the AI player's PlayerAI component, so changes to them act on
	/// this match.
	/// </summary>
	AIParameters AiParameters => Ai.GetComponent<PlayerAI>().AIParameters;

	[Fact]
	public void Setup_LocalPlayerServesOnTheLeftAgainstTheWorldsBotMovedByTheAiModifier()
	{
		Player.skins.UnlockSkin(3);
		Player.skins.SetSkin(3);
		// World 1's bots order is 1|1|2|2|2|3|...: after five levels bot 3, one weaker by the modifier.
		Singleton<Progress.WorldsProgress>.instance.GetWorldProgress(1).LevelsCompleted = 5;
		// The modifier is set before the match loads, so the chosen bot is Bot_2 and not bot 3.
		Player.aiStatisticsModifier = -1;
		Start();

		Assert.Equal(CourtSide.Left, Local.CourtSide);
		Assert.Equal(CourtSide.Right, Ai.CourtSide);
		// The local player starts in the left half at -6.1, holding the ball for an overhead
		// serve; the AI stands at 3 in the right half.
		Assert.Equal(AvatarStateType.ServeOverhead, states[Local]);
		Assert.Equal(new Vector3(-6.1f, -3f, 0), Local.Position);
		Assert.Equal(new Vector3(3f, -3f, 0), Ai.Position);
		Assert.Equal(PlayerSkinsHelper.IdToSkin(3), Local.GetComponent<SkeletonAnimation>().skeleton.SkinName);
		Assert.Equal(Player.playerSuperPowers.GetInUseSuperPower(), Local.SuperPowerController.PowerType);
		Assert.Equal(Singleton<PlayerBaseStatisticsManager>.instance.GetStatistics().maximalStamina.Value, Local.Stamina.MaximalStamina);

		// The bot's parameters are the very asset loaded from Resources, and its super power is
		// the one in the statistics for world 1, level 5.
		Assert.Same(Resources.Load<AIParameters>("AIParameters/Bot_2"), AiParameters);
		Assert.Equal(Singleton<AIStatisticsManager>.instance.GetAIStatistics(1, 5).SuperPower.superPowerType, Ai.SuperPowerController.PowerType);
		Assert.Equal("Court_2(Clone)", Find<CourtZonesController>().transform.parent.name);
		// The four scoreboard fields, set points and small points for each side, all start at 0.
		Assert.Equal(new[] { "0", "0", "0", "0" }, new[] { "LeftGameSetPoints", "LeftSmallPoints", "RightSmallPoints", "RightGameSetPoints" }.Select(n => PointsText(n).text));

		Ball ball = Assert.Single(Balls);
		// The only ball sits at the local player's BallInHandOrigin.
		Assert.Equal(Local.transform.FindDeepChild("BallInHandOrigin").position, ball.Transform.position);
	}

	[Fact]
	public void BallLandingOnTheLeft_GivesTheAiThePointAndItsServe()
	{
		Start();
		// A single tap throws the serve up without hitting it, so the ball rises and then falls on
		// the left.
		Tap("HitButton");
		Ball ball = Balls[0];
		Frames(6);
		Assert.True(ball.GetVelocity().y > 0);

		RunUntil(() => Score(CourtSide.Right) == 1, 3f);
		// The landed ball is destroyed, so Unity's equality makes it compare to null, and a
		// DestroyedVolleyBall takes its place.
		Assert.Empty(Balls);
		Assert.True(ball == null);
		Assert.NotNull(Find<DestroyedVolleyBall>());
		Assert.Equal(0, Score(CourtSide.Left));

		WaitForServe(Ai);
		// The AI now serves from 6.1, and the local player stands at -3, mirroring the opening
		// positions.
		Assert.Equal(new Vector3(6.1f, -3f, 0), Ai.Position);
		Assert.Equal(new Vector3(-3f, -3f, 0), Local.Position);
		Assert.Empty(Host.Exceptions);
	}

	// The opponent the versus splash names and dresses, as the world panel asks for it.
	static (string, int) Opponent() => (Singleton<Globals>.instance.aiNamesController.GetAIName(), Singleton<Globals>.instance.aiSkinsPicker.GetSkinIdForAIInWorld(1));

	[Fact]
	public void WinningSixToNothing_PaysTheWinShowsItAndMeetsANewOpponent()
	{
		(string name, int skin) opponent = Opponent();
		Start();
		Assert.Equal(PlayerSkinsHelper.IdToSkin(opponent.skin), Ai.GetComponent<SkeletonAnimation>().skeleton.SkinName);
		int money = Player.money, xp = Player.xp.GetXp();
		// The controller's private current name is set to a known value, so a new draw after the
		// win can be told from the old one.
		SetField(Singleton<Globals>.instance.aiNamesController, "currentName", "Beaten");
		PlayTo(CourtSide.Left);
		Player.skins.SetSkin(opponent.skin); // a new draw never gives the player's own skin
		Assert.NotEqual("Beaten", Opponent().Item1);
		Assert.NotEqual(opponent.skin, Opponent().Item2);

		Assert.Equal(1, Player.completedGamesNumber);
		Assert.Equal(1, Player.winGamesNumber);
		// A 6:0 win pays 50 coins and 20 experience, adds one chest and completes one level of
		// world 1.
		Assert.Equal(money + 50, Player.money);
		Assert.Equal(xp + 20, Player.xp.GetXp());
		Assert.Equal(1, Singleton<LootBoxesManager>.instance.GetLootBoxesInInventoryCount());
		Assert.Equal(1, Singleton<Progress.WorldsProgress>.instance.GetWorldProgress(1).LevelsCompleted);

		WinLoseCanvas canvas = ResultScreen();
		// After a win the modifier is 1; a loss sets it to -2.
		Assert.Equal(1, Player.aiStatisticsModifier);
		// The score text counts sets, so a one-set match ends 1:0.
		Assert.Equal("1:0", Child(canvas, "ScoreText").GetComponent<Text>().text);
		Assert.Same(canvas.winHeaderSprite, Child(canvas, "HeaderImage").GetComponent<Image>().sprite);
		// The rewards' texts are read in the order of their children: coins, then experience.
		Assert.Equal(new[] { "50", "20" }, canvas.rewardsTransform.GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.True(Child(canvas, "Slot3").transform.GetChild(0).gameObject.activeSelf);
		Assert.True(Child(canvas, "ContinueButton").activeSelf);
		Assert.True(Child(canvas, "WatchAdButton").activeSelf);
		// After a win the continue and watch ad buttons show and the menu button does not.
		Assert.False(Child(canvas, "MenuButton").activeSelf);
		Assert.Equal(Vector3.one, Child(canvas, "ContinueButton").transform.localScale);
		Assert.True(Camera.main.orthographicSize < 5f);

		// The match's end must have written at least one file somewhere under DataPath.
		Assert.NotEmpty(System.IO.Directory.GetFiles(DataPath, "*", System.IO.SearchOption.AllDirectories));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LosingSixToNothing_PaysTheLossEasesTheAiAndKeepsTheOpponent()
	{
		(string, int) opponent = Opponent();
		Start();
		int money = Player.money, xp = Player.xp.GetXp();
		PlayTo(CourtSide.Right);
		// A loss leaves the AI's name and skin as they were.
		Assert.Equal(opponent, Opponent());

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
		// The handler is added after the match has loaded, so only the load caused by the button
		// is counted.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loads++;
		Click(ResultScreen(), "RestartButton");
		RunUntil(() => loads == 1, 5f);
		Assert.Equal("GameRoomSinglePlayer", ActiveScene);
		// The reload destroys the old controller, so it compares equal to null.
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
		// The ad pays the same 50 coins again, hides its button and shows 100, the two payments,
		// in the first slot.
		Assert.Equal(money + 50, Player.money);
		Assert.False(Child(canvas, "WatchAdButton").activeSelf);
		Assert.Equal("100", Child(canvas, "Slot1").GetComponentInChildren<Text>().text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ForcedOffAdButton_IsNotOfferedAfterAWin()
	{
		Start();
		// The ad button is switched off before the match ends, so the result screen shows only
		// continue.
		Find<WinLoseController>().ForceDisableShowAdButton();
		PlayTo(CourtSide.Left);
		WinLoseCanvas canvas = ResultScreen();
		Assert.True(Child(canvas, "ContinueButton").activeSelf);
		Assert.False(Child(canvas, "WatchAdButton").activeSelf);
	}

	[Fact]
	public void FifthWin_AsksForARating()
	{
		// Four earlier wins make this one the fifth.
		Player.winGamesNumber = 4;
		Start();
		PlayTo(CourtSide.Left);
		ResultScreen();
		Assert.NotNull(Find<RateAppPanelController>());
	}

	[Fact]
	public void SecondGame_ShowsAnInterstitial()
	{
		// These static lists are cleared before and after the test so neither earlier nor later
		// tests see its placements or shows.
		AATKitBinding.Shown.Clear();
		AATKitBinding.CreatePlacement("FullscreenPlacement", AATKitBinding.PlacementSize.Fullscreen);
		AATKitBinding.StartPlacementAutoReload("FullscreenPlacement");
		try
		{
			// One completed game before makes this the second.
			Player.completedGamesNumber = 1;
			Start();
			PlayTo(CourtSide.Right);
			ResultScreen();
			Assert.Contains("FullscreenPlacement", AATKitBinding.Shown);
			// This loss brings the interstitial but no rating panel.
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
		// Clearing the balls and resetting the player at y -3 gives a standing player without a
		// serve; two frames let the reset take effect.
		controller.BallsManager.ClearBalls();
		Local.Reset(new Vector3(x, -3f, 0));
		Frames(2);
	}

	// A ball flying toward the local player's hand from the net side.
	Ball IncomingBall(float y)
	{
		Ball ball = controller.BallsManager.InstantiateBall();
		// Only horizontal speed is set: the ball starts at -1.5, left of the net, moving left at 3
		// units a second, and gravity pulls it down from the given height.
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
		// Held for 1.5 seconds, the player reaches the left bound near -6.3, and going right it
		// stops near -0.55, short of the net.
		Assert.InRange(Local.Position.x, -6.4f, -6.2f);
		Release("LeftArrow");
		Press("RightArrow");
		Host.Run(1.5f);
		Assert.InRange(Local.Position.x, -0.6f, -0.5f);
		Release("RightArrow");
		Frames(2);
		// After release the position must not change over half a second, and the state must be
		// back to standing.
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
		// A jump costs 9% of stamina at once, leaving 0.91.
		Assert.Equal(0.91f, Local.Stamina.StaminaPercent, 3);
		float top = -3f;
		// The highest point is tracked every frame until the player is back to moving; it must be
		// 1.4 to 2 units above the ground at -3, and the landing must be at -3.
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
		// An attack in the air brings stamina to 0.80, 0.11 below what the jump alone leaves.
		Assert.Equal(0.80f, Local.Stamina.StaminaPercent, 3);
	}

	[Theory]
	[InlineData(-1.2f, AvatarStateType.TopHit, 0.91f)]
	[InlineData(-2.4f, AvatarStateType.BottomHit, 0.92f)]
	public void HitOnTheGround_ReturnsTheBallWithATopHitHighAndABottomHitLow(float height, AvatarStateType hit, float stamina)
	{
		Start();
		StandLocal();
		Ball ball = IncomingBall(height);
		Press("HitButton");
		// The kind of hit is chosen at the press from the ball's height: -1.2 gives a top hit
		// costing 9%, and -2.4 a bottom hit costing 8%.
		Assert.Equal(hit, states[Local]);
		Assert.Equal(stamina, Local.Stamina.StaminaPercent, 3);
		// The button is held until the ball has turned back toward the net, and then the ball must
		// either pass x 0.5 or still exist once the wait ends.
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
			// The first press throws the ball straight up at the speed that rises 1.4 units under
			// gravity 9.81: the square root of 2 × 1.4 × 9.81, about 5.24; the throw starts the
			// round once.
			Assert.Equal(Mathf.Sqrt(2 * 1.4f * 9.81f), ball.GetVelocity().y, 3);
			Assert.Equal(0f, ball.GetVelocity().x);
			Assert.Equal(1, roundsStarted);
			Frames(1);
			Release("HitButton");
			Frames(15);
			// A second press 15 frames later hits the ball; holding it for 6 frames after the ball
			// turns toward the net lets the serve cross.
			Press("HitButton");
			RunUntil(() => ball.GetVelocity().x > 0, 1f);
			Frames(6);
			Release("HitButton");
			RunUntil(() => ball == null || ball.Transform.position.x > 0.5f, 3f);
			Assert.True(ball != null, "the serve fell before the net");
			// The server returns to standing within 2 seconds of the serve.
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
		// The full speed is read before any stamina is spent, as the base for the ratios below.
		float speed = Local.PlayerStatistics.groundVelocity.Value;
		Local.ConsumeStamina(75f);
		// Spending 75 leaves 0.75 of the speed, and 30 more leaves 0.56; once stamina is regained
		// above 30% the full speed returns.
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
		// After the elapsed time t the vertical speed must be 2 − 9.81·t, allowing one fixed time
		// step either way because physics steps and frames need not line up.
		Assert.InRange(ball.GetVelocity().y, 2f - 9.81f * (elapsed + Time.fixedDeltaTime), 2f - 9.81f * (elapsed - Time.fixedDeltaTime));
		// The ball starts at -2 moving right at 4, so it reaches the net at x 0; after bouncing it
		// is back on the left with 0.8 of its speed, -3.2.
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
		// The handler keeps the ball's position where it hit the floor.
		System.Action<Ball, Floor, Vector3> onFloor = (b, f, p) => landed = p;
		GameFlowObservers.OnBallHitFloor.Register(onFloor);
		try
		{
			Ball ball = controller.BallsManager.InstantiateBall();
			ball.Transform.position = new Vector3(-5f, 1f, 0);
			ball.SetVelocity(new Vector3(-1f, 3f, 0));
			// The ball moves left from -5, so it lands on the left and scores for the right. The
			// prediction uses the floor's height, -3 + 0.2, and must match the landing point to
			// the nearest whole unit.
			float predicted = new BallLandingPlaceCalculator { ballGravitationModifier = 1 }.ApproximateBallHorizontalPosition(new Vector2(-5f, 1f), new Vector2(-1f, 3f), -3f + 0.2f);
			RunUntil(() => Score(CourtSide.Right) == 1, 3f);
			Assert.Equal(predicted, landed.x, 0);
		}
		finally
		{
			GameFlowObservers.OnBallHitFloor.Unregister(onFloor);
		}
	}

	// A ball over the net, falling into the AI's reach above its head; the AI's air attacks until it lands.
	Player BallIntoTheAisReach(float airAttackChance, out Ball ball)
	{
		// The match's AI comes from the cached statistics of world 1, level 0.
		Singleton<AIStatisticsManager>.instance.GetAIStatistics(1, 0).Parameters.airAttackChance = airAttackChance;
		// The chance is set before the match loads, so the match's AI reads the changed value.
		Start();
		StandLocal();
		Player hitter = null;
		System.Action<Player, Ball> onHit = (p, b) => hitter = p;
		PlayerObservers.OnPlayerAirAttackBallHit.Register(onHit);
		try
		{
			ball = controller.BallsManager.InstantiateBall();
			// The ball starts just past the net at 0.5 and goes up and to the right, into the AI's
			// half.
			ball.Transform.position = new Vector3(0.5f, 1.5f, 0);
			ball.SetVelocity(new Vector3(3f, 3f, 0));
			// With a chance of 0 the condition never comes true, and the other test expects this
			// to return with no hitter, so the wait here has to end without the condition.
			Host.RunUntil(() => hitter == Ai, 2f);
			Assert.Empty(Host.Exceptions);
			return hitter;
		}
		finally
		{
			PlayerObservers.OnPlayerAirAttackBallHit.Unregister(onHit);
		}
	}

	[Fact]
	public void Ai_JumpsToAttackABallComingIntoReachWhenItsAirAttackChanceIsSure()
	{
		Player hitter = BallIntoTheAisReach(1f, out Ball ball);
		Assert.Same(Ai, hitter);
		// The first jump in the AI's history must be followed directly by an air attack, and the
		// ball must then be heading back left.
		Assert.Equal(new[] { AvatarStateType.Jump, AvatarStateType.AirAttack }, StatesOf(Ai).SkipWhile(s => s != AvatarStateType.Jump).Take(2));
		Assert.True(ball.GetVelocity().x < 0);
	}

	[Fact]
	public void Ai_StaysOnTheGroundWithNoAirAttackChance()
	{
		Assert.Null(BallIntoTheAisReach(0f, out _));
		Assert.DoesNotContain(AvatarStateType.Jump, StatesOf(Ai));
	}

	[Theory]
	[InlineData(1, AvatarStateType.FloaterServe, 2.5f)]
	[InlineData(2, AvatarStateType.JumpServe, 3.4f)]
	public void FloaterAndJumpServes_ThrowTheBallUpThenJumpAndHitItOverTheNet(int serveTechnique, AvatarStateType serve, float throwHeight)
	{
		// The serve technique level chooses the serve: 1 gives a floater, 2 a jump serve.
		Player.playerSkills.SetSkillLevel(SkillTypes.ServeTechnique, serveTechnique);
		Start();
		Assert.Equal(serve, states[Local]);
		Ball ball = Balls.Single();
		Player hitter = null;
		System.Action<Player, Ball> onHit = (p, b) => hitter = p;
		PlayerObservers.OnPlayerHitBall.Register(onHit);
		try
		{
			Press("HitButton");
			// The throw's vertical speed rises to the given height: 2.5 gives about 7.00 and 3.4
			// about 8.17, from the square root of 2 × height × 9.81.
			Assert.Equal(Mathf.Sqrt(2 * throwHeight * 9.81f), ball.GetVelocity().y, 3);
			Assert.Equal(0f, ball.GetVelocity().x);
			Frames(1);
			Release("HitButton");
			Frames(15);
			Press("HitButton");
			Frames(2);
			// The second press makes the server jump, and the hit must come while the server is
			// still above the ground.
			Assert.True(Local.GetVelocity().y > 0);
			RunUntil(() => hitter == Local, 1f);
			Assert.True(Local.Position.y > -3f);
			Frames(6);
			Release("HitButton");
			RunUntil(() => ball == null || ball.Transform.position.x > 0.5f, 3f);
			Assert.True(ball != null, "the serve fell before the net");
			RunUntil(() => states[Local] == AvatarStateType.Standing, 2f);
			Assert.Empty(Host.Exceptions);
		}
		finally
		{
			PlayerObservers.OnPlayerHitBall.Unregister(onHit);
		}
	}

	// Set and match rules.
	static Match Play(Match match, params CourtSide[] points)
	{
		// Points are given in the order of the array, one OnScoreGain call each.
		foreach (CourtSide side in points) match.OnScoreGain(side);
		return match;
	}

	static CourtSide[] Points(int left, int right) =>
		Enumerable.Repeat(CourtSide.Left, left).Concat(Enumerable.Repeat(CourtSide.Right, right)).ToArray();

	[Fact]
	public void Set_IsWonAtTheFinishScoreOnlyWithATwoPointLead()
	{
		// MatchData(1, 6) is one set played to 6. At 5:5 it is neither a set nor a match ball; at
		// 6:5 it is a match ball and not a set ball, because the set is the match.
		Match match = Play(new Match(new MatchData(1, 6), new MatchPlayer(1), new MatchPlayer(2)), Points(5, 5));
		Assert.False(match.IsSetBall || match.IsMatchBall);
		Play(match, CourtSide.Left);
		Assert.True(match.IsMatchBall);
		Assert.False(match.IsSetBall);
		// 6:7 does not finish the set; 6:8, a two-point lead, finishes both the set and the match
		// for the right side, player 2.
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
		// With three sets to 6, the score 5:2 is a set ball and not a match ball; 6:2 finishes the
		// set but not the match.
		Match match = Play(new Match(new MatchData(3, 6), new MatchPlayer(1), new MatchPlayer(2)), Points(5, 2));
		Assert.True(match.IsSetBall);
		Assert.False(match.IsMatchBall);
		Play(match, CourtSide.Left);
		Assert.True(match.IsSetFinished);
		Assert.False(match.IsMatchFinished);

		// The next set is number 2; the left keeps its set and its points start from 0.
		match.StartNextSet();
		Assert.Equal(2, match.GameSetID);
		Assert.Equal(1, match.PlayerSets(CourtSide.Left));
		Assert.Equal(0, match.GetGameSetPlayerScore(CourtSide.Left));
		// At 5:0 in the second set it is a match ball for the left, one set up; its sixth point
		// wins the match with 2 sets.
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
		// The speed is checked against 10.9, the constructor's second argument, with 0.01 of
		// slack.
		Assert.True(v.magnitude <= 10.9f + 0.01f);
		// The time to reach the net is the distance to x 0 over the horizontal speed; from -3 that
		// is 3 / v.x. The height then, y0 + vy·t − 9.81·t²/2, must clear the net's height.
		float timeAtNet = -from.x / v.x;
		Assert.True(from.y + v.y * timeAtNet - 9.81f / 2 * timeAtNet * timeAtNet > net.y);
		float landingX = new BallLandingPlaceCalculator { ballGravitationModifier = 1 }.ApproximateBallHorizontalPosition(from, v, target.y);
		Assert.Equal(target.x, landingX, 0);

		// A target at x 40 cannot be reached, and negative infinity marks that no shot was found.
		Assert.Equal(Vector2.negativeInfinity, computer.CalculateHitVelocity(new Vector2(40f, -3f), net, 9.81f, from, 1f, 0.5f));
	}

	[Fact]
	public void EnableCollider_SwitchesTheNamedBodyPart()
	{
		GameObject player = Spawn("Scenes/GameRoomSinglePlayer/Player");
		BodyParts parts = new BodyParts();
		// The trackers are taken from the spawned player; switching off the air attack collider
		// leaves the right hand's collider on.
		parts.ExtractBodyPartTrackersFromObject(player);
		parts.EnableCollider(false, TriggerType.AirAttack);
		Assert.False(parts.GetBodyPartTracker(TriggerType.AirAttack).GetComponent<CapsuleCollider2D>().enabled);
		Assert.True(parts.GetBodyPartTracker(TriggerType.RightHand).GetComponent<CapsuleCollider2D>().enabled);
	}

	// The AI.
	void Serve()
	{
		// The tap throws the ball, 15 frames let it rise, and the press held for 6 frames hits it.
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
		// The chances are changed after Start on the parameters the match uses, so the AI always
		// returns the serve.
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
			// The AI must have moved from its starting place to reach the serve, and the returned
			// ball heads left.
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
		// With no minimum of successful hits and no chance of a good return, the AI swings but the
		// point goes to the left.
		AiParameters.minimalSuccessfulHits = 0;
		AiParameters.successfulReboundOfGroundHitChance = 0f;
		Player swung = null;
		// Only top and bottom hits are recorded, so the last swinging player is kept.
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
		// The serve is thrown without being hit and falls on the left, giving the AI the point and
		// the next serve.
		Tap("HitButton");
		RunUntil(() => Score(CourtSide.Right) == 1, 3f);
		WaitForServe(Ai);
		Ball ball = Balls.Single();
		// The AI's serve must cross to x -0.5 on the left, or still exist when the wait ends.
		RunUntil(() => ball == null || ball.Transform.position.x < -0.5f, 6f);
		Assert.True(ball != null, "the AI's serve fell on its own side");
	}

	// Pause.
	UI_PausePanel Pause()
	{
		// After two frames the pause panel must be found and the time scale must be 0.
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
		// With a time scale of 0, Time.time does not advance during a second of running.
		Host.Run(1f);
		Assert.Equal(time, Time.time);
		Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
		// Opening the pause panel makes the Java call showFullAd, which JavaRegistry records.
		Assert.Contains(StandIn.Android.JavaRegistry.Calls, c => c.Method == "showFullAd");

		Input.PressKey(KeyCode.Escape);
		Frames(1);
		Input.ReleaseKey(KeyCode.Escape);
		// The back key closes the panel within a second, the time scale returns to 1, and time
		// moves again.
		RunUntil(() => panel == null, 1f);
		Assert.Equal(1f, Time.timeScale);
		Frames(2);
		Assert.True(Time.time > time);
	}

	[Fact]
	public void PausePanelSoundAndMusic_SwitchOffAndOnAndAreSaved()
	{
		Start();
		UI_PausePanel panel = Pause();
		Image sound = Child(panel, "PausePanelSoundButton").GetComponent<Image>();
		Assert.Same(Resources.Load<Sprite>("UI/GameRoom/SoundOn"), sound.sprite);
		// A sound is started first, so turning sound off can be seen to stop it.
		var playing = Singleton<AudioController>.instance.Play("snd_button").GetComponent<AudioSource>();
		Click(panel, "PausePanelSoundButton");
		Click(panel, "PausePanelMusicButton");
		// Both choices are saved as off at once, the sound button shows the off sprite, and the
		// background music is muted.
		Assert.False(Saved().sound || Saved().music);
		Assert.False(playing.isPlaying);
		Assert.Same(Resources.Load<Sprite>("UI/GameRoom/SoundOff"), sound.sprite);
		Assert.True(Singleton<AudioController>.instance.background.mute);

		// Music is switched back on alone: it is saved as on, sound stays off, and the background
		// is unmuted.
		Click(panel, "PausePanelMusicButton");
		Assert.True(Saved().music);
		Assert.False(Saved().sound);
		Assert.False(Singleton<AudioController>.instance.background.mute);
	}

	[Fact]
	public void PausePanelMenu_LoadsTheMainMenu()
	{
		Start();
		Click(Pause(), "MenuButton");
		RunUntil(() => ActiveScene == "MainMenu", 5f);
		// The time scale is global, so leaving the pause panel for the menu must restore it to 1.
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
		// The restart also restores the time scale to 1.
		Assert.Equal(1f, Time.timeScale);
	}

	// The versus splash.
	[Fact]
	public void VersusSplash_ShowsBothPlayersAndSurvivesTheLoadOfTheMatch()
	{
		SuperPowers.SuperPower power = Player.playerSuperPowers.GetInUseSuperPower();
		VersusCanvasController splash = Object.Instantiate(Resources.Load<VersusCanvasController>("VersusCanvas"));
		// The splash is initialized before both players' data are set; it loads the match after
		// 2.5 seconds.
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

		// No load happens by 2.4 seconds, and one happens within the next half second.
		Host.Run(2.4f);
		Assert.Equal(0, loads);
		RunUntil(() => loads == 1, 0.5f);
		// The splash outlives the scene load, and then is destroyed within 2 seconds.
		Assert.True(splash != null);
		RunUntil(() => splash == null, 2f);
		Assert.Empty(Host.Exceptions);
	}

	// A whole match: the local player serves when it holds the ball and otherwise stands; the AI plays.
	[Fact]
	public void FullMatch_AgainstTheAi_ReachesTheResultScreen()
	{
		Start();
		// The loop is bounded at 60 × 180 frames, three minutes at 60 frames a second, and stops
		// when the result screen appears.
		for (int frame = 0; frame < 60 * 180 && Find<WinLoseCanvas>() == null; frame++)
		{
			// The local player serves only when it holds the single ball at rest at its hand;
			// otherwise it stands and the AI plays.
			if (states[Local] == AvatarStateType.ServeOverhead && Balls.Count == 1 && Balls[0].GetVelocity() == Vector3.zero
				&& Balls[0].Transform.position == Local.transform.FindDeepChild("BallInHandOrigin").position)
				Serve();
			Frames(1);
		}
		Assert.NotNull(Find<WinLoseCanvas>());
		Assert.Equal(1, Player.completedGamesNumber);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StaminaHud_DropsOnAJumpTrailsTheYellowBarAndRefillsAsStaminaIsRegained()
	{
		Start();
		StandLocal();
		Transform hud = Find<GameUserInterface>().transform.FindDeepChild("LeftStaminaIndicator");
		Image bar = hud.FindDeepChild("StaminaBar").GetComponent<Image>();
		Image yellow = hud.FindDeepChild("StaminaYellowBar").GetComponent<Image>();
		Image white = hud.FindDeepChild("StaminaWhiteBar").GetComponent<Image>();
		// At full stamina the bar fills to 0.94 and the yellow bar to 0.95.
		Assert.Equal(0.94f, bar.fillAmount, 3);
		Assert.Equal(0.95f, yellow.fillAmount, 3);

		Tap("JumpButton");
		Frames(8);
		// The bar maps stamina onto 0.05 to 0.94, so a jump leaving 0.91 gives 0.05 + 0.89 × 0.91,
		// about 0.86, while the yellow and white bars stay at 0.95.
		float spent = 0.05f + 0.89f * 0.91f;
		Assert.Equal(spent, bar.fillAmount, 2);
		Assert.Equal(0.95f, yellow.fillAmount, 3);
		Assert.Equal(0.95f, white.fillAmount, 3);
		Host.Run(0.6f);
		// After 0.6 seconds the yellow bar has come down to 0.01 above the bar.
		Assert.Equal(bar.fillAmount + 0.01f, yellow.fillAmount, 2);

		RunUntil(() => Local.Stamina.StaminaPercent == 1f, 3f);
		Frames(2);
		Assert.Equal(0.94f, bar.fillAmount, 2);
		Assert.Equal(0.95f, yellow.fillAmount, 2);
		// The AI's indicator stays at 0.94, since the AI has not spent stamina.
		Assert.Equal(0.94f, Find<GameUserInterface>().transform.FindDeepChild("RightStaminaIndicator").FindDeepChild("StaminaBar").GetComponent<Image>().fillAmount, 3);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Transform.Find follows the path "&lt;side&gt;Avatar/&lt;part&gt;" from the top bar itself,
	/// not from any depth.
	/// </summary>
	static GameObject TopBarPart(GameObject topBar, string side, string part) => topBar.transform.Find(side + "Avatar/" + part).gameObject;

	[Fact]
	public void TopBar_ShowsEachPlayersOutfitAndPowerGlowsWhenFullAndLocksTheOpponent()
	{
		Player.skins.UnlockSkin(3);
		Player.skins.SetSkin(3);
		Player.playerSuperPowers.SetInUseSuperPower(SuperPowers.SuperPower.DisableOpponentPower);
		Start();
		GameObject topBar = Find<UI_TopBarAvatar>().transform.parent.gameObject;

		SuperPowerDataManager powers = Singleton<SuperPowerDataManager>.instance;
		// The left avatar is the shop image of skin 3 and the left power icon is the chosen
		// power's; the right shows a skin sprite and the AI's power icon.
		Assert.Same(Resources.Load<Sprite>(Singleton<SkinsManager>.instance.GetSkin(3).shopImage), TopBarPart(topBar, "Left", "Avatar").GetComponent<Image>().sprite);
		Assert.Same(powers.GetBaseSuperPowerList(SuperPowers.SuperPower.DisableOpponentPower).GetIcon(), TopBarPart(topBar, "Left", "SuperPower").GetComponent<Image>().sprite);
		Assert.StartsWith("skin", TopBarPart(topBar, "Right", "Avatar").GetComponent<Image>().sprite.name);
		Assert.Same(powers.GetBaseSuperPowerList(Ai.SuperPowerController.PowerType).GetIcon(), TopBarPart(topBar, "Right", "SuperPower").GetComponent<Image>().sprite);
		// Before the meter fills, the left frame is inactive and neither the glow nor the lock
		// shows.
		Assert.Same(Resources.Load<Sprite>("UI/GameRoom/TopBarFrameInactive"), TopBarPart(topBar, "Left", "Frame").GetComponent<Image>().sprite);
		GameObject leftGlow = TopBarPart(topBar, "Left", "Glow");
		GameObject rightLock = TopBarPart(topBar, "Right", "Locked");
		Assert.False(leftGlow.activeSelf);
		Assert.False(rightLock.activeSelf);

		// The serve's throw starts the round; the meter fills and the power is used from the HUD.
		Tap("HitButton");
		// Progress of 1000 fills the meter, so after a frame the left frame turns active and the
		// glow shows.
		Local.SuperPowerLoadingController.UpdatePowerProgress(1000);
		Frames(1);
		Assert.Same(Resources.Load<Sprite>("UI/GameRoom/TopBarFrameActive"), TopBarPart(topBar, "Left", "Frame").GetComponent<Image>().sprite);
		Assert.True(leftGlow.activeSelf);
		// Using the power from its button puts the frame back to inactive, hides the glow and
		// locks only the opponent.
		Find<SuperPowerButtonController>().superPowerButton.button.onClick.Invoke();
		Frames(1);
		Assert.Same(Resources.Load<Sprite>("UI/GameRoom/TopBarFrameInactive"), TopBarPart(topBar, "Left", "Frame").GetComponent<Image>().sprite);
		Assert.False(leftGlow.activeSelf);
		Assert.True(rightLock.activeSelf);
		Assert.False(TopBarPart(topBar, "Left", "Locked").activeSelf);

		// The point ends the round and its powers: the lock goes.
		RunUntil(() => Find<ScoreBoard>().transform.FindDeepChild("RightSmallPoints").GetComponent<Text>().text == "1", 3f);
		// Once the right side's point is scored, the lock on the opponent is gone.
		Assert.False(rightLock.activeSelf);
		Assert.Empty(Host.Exceptions);
	}
}
