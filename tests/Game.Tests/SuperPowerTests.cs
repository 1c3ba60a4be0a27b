// Superpowers: the menu's grid, preview, upgrade and choice, the powers unlocked by a level, and in
// the match the meter, the HUD button, activation, the ten powers and the AI's use of its power.
using System.Collections.Generic;
using System.Linq;
using PlayerAvatar;
using Spine.Unity;
using SuperPowers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises superpowers in two halves. The menu half builds the superpower panel and its preview
/// from the player's saved levels and coins. The match half loads a match, gives each side a power
/// and drives it through PlayerObservers events. StartRound records every player state change,
/// loads the match, sets the AI's power and serves; Serve then clears the served ball and places
/// both players, so each match test begins on an empty court. Activate fills a meter and raises the
/// same activation request the HUD button and the AI raise, and the tests read the outcome from
/// player statistics, spawned effect objects or observer counters.
/// </summary>
public class SuperPowerTests : GameTest
{
	/// <summary>
	/// Transform.Find returns null for a missing path, so a wrong path throws here instead of
	/// passing quietly.
	/// </summary>
	static string Text(Component root, string path)
	{
		return root.transform.Find(path).GetComponent<Text>().text;
	}

	/// <summary>
	/// Uses activeInHierarchy, so a child counts as hidden when any of its parents is inactive.
	/// </summary>
	static bool Shown(Component root, string path)
	{
		return root.transform.Find(path).gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Counts the level pips that report themselves active under the path; two upgrades light two
	/// pips.
	/// </summary>
	static int LitPips(Component root, string path)
	{
		return root.transform.Find(path).GetComponentsInChildren<UI_SuperPowerLevel>().Count(p => p.IsActive);
	}

	/// <summary>
	/// Cards come back in the grid's child order, which the first test checks is the unlock-level
	/// order.
	/// </summary>
	static UI_SuperPower[] Cards(UI_SuperPowersPanel panel)
	{
		return panel.transform.Find("Grid").GetComponentsInChildren<UI_SuperPower>();
	}

	[Fact]
	public void GridListsTheTenByUnlockLevelWithLocksAndTheOneInUseMarked()
	{
		// Level 5 leaves the first five powers unlocked. FasterMovement in use and FireBall at
		// level 2 give three different card states to check.
		Player.xp.SetCurrentLevel(5);
		Player.playerSuperPowers.SetInUseSuperPower(SuperPower.FasterMovement);
		Player.playerSuperPowers.SetSuperPowerLevel(SuperPower.FireBall, 2);
		bool closed = false;
		CharacterDevelopmentObservers.SuperPowersPanelClosed.Register(() => closed = true);

		UI_SuperPowersPanel panel = UI_SuperPowersPanel.CreatePanel();
		Frames(30);

		UI_SuperPower[] cards = Cards(panel);
		Assert.Equal(new[] { SuperPower.FireBall, SuperPower.FasterMovement, SuperPower.RestoreStamina, SuperPower.FakeBalls,
			SuperPower.SlowerOpponentMovement, SuperPower.VanishingBall, SuperPower.RockThrow, SuperPower.InstantBlock,
			SuperPower.DisableOpponentPower, SuperPower.AdditionalBall }, cards.Select(c => c.GetSuperPower()));
		// FireBall is owned but not in use, and shows two lit pips and the same sprite as the data
		// manager's base entry.
		Assert.True(Shown(cards[0], "Owned") && !Shown(cards[0], "InUse") && !Shown(cards[0], "Locked"));
		Assert.Equal(2, LitPips(cards[0], "Owned/Levels"));
		Assert.Same(Singleton<SuperPowerDataManager>.instance.GetBaseSuperPowerList(SuperPower.FireBall).GetIcon(),
			cards[0].transform.Find("Owned/Icon/Image").GetComponent<Image>().sprite);
		Assert.True(Shown(cards[1], "InUse") && !Shown(cards[1], "Owned"));
		Assert.True(Shown(cards[4], "Owned"));
		Assert.True(Shown(cards[5], "Locked") && !Shown(cards[5], "Owned"));
		// Locked cards show their unlock level: VanishingBall unlocks at 6 and AdditionalBall at
		// 12.
		Assert.Equal("Unlocks at level 6", Text(cards[5], "Locked/UnlockLevel"));
		Assert.Equal("Unlocks at level 12", Text(cards[9], "Locked/UnlockLevel"));

		// The back action closes the panel: the closed observer fires, and the destroyed panel
		// compares equal to null under Unity's overloaded ==.
		Singleton<Globals>.instance.backManager.InvokeBackAction();
		Frames(30);
		Assert.True(closed);
		Assert.True(panel == null);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void PreviewShowsRowsAndPriceUpgradeSpendsCoinsAndUseSetsThePowerInUse()
	{
		Player.playerSuperPowers.SetInUseSuperPower(SuperPower.FasterMovement);
		Player.xp.SetCurrentLevel(2);
		UI_SuperPowersPanel grid = UI_SuperPowersPanel.CreatePanel();
		Frames(30);
		// Level 2 keeps FireBall unlocked; its card, the first one, opens the preview.
		Cards(grid)[0].GetComponent<Button>().onClick.Invoke();
		Frames(30);
		UI_SuperPowerPreviewPanel preview = Find<UI_SuperPowerPreviewPanel>();

		Assert.Equal("Fireball", Text(preview, "Window/Title"));
		Assert.Equal("Your next hit sets the ball on fire. An opponent who touches it is stunned.", Text(preview, "Window/Description"));
		// Each row reads as description, a bar, then the next-level change. At level 0 FireBall
		// charges in 20 s and stuns for 1 s, and each upgrade takes 2 s off and adds 0.25 s.
		Assert.Equal(new[] { "Charging time: 20 s|- 2 s", "Stun time: 1 s|+ 0.25 s" }, Rows(preview));
		Assert.Equal("150", Text(preview, "Window/Upgrade/UpgradeButton/Price"));
		Assert.True(Shown(preview, "Window/SelectButton") && !Shown(preview, "Window/InUseText"));

		// The purchase goes through the button. Paying 150 leaves 350, so the balance here starts
		// at 500. The rows move to 18 s and 1.25 s, and the next price doubles to 300.
		preview.transform.Find("Window/Upgrade/UpgradeButton").GetComponent<Button>().onClick.Invoke();
		Frames();
		Assert.Equal(350, Saved().money);
		Assert.Equal(1, Player.playerSuperPowers.GetPlayerSuperPower(SuperPower.FireBall).currentLevel);
		Assert.Equal(new[] { "Charging time: 18 s|- 2 s", "Stun time: 1.25 s|+ 0.25 s" }, Rows(preview));
		Assert.Equal("300", Text(preview, "Window/Upgrade/UpgradeButton/Price"));
		// The pip counts on both the preview and the grid card update to the new level.
		Assert.Equal(1, LitPips(preview, "Window/Levels"));
		Assert.Equal(1, LitPips(Cards(grid)[0], "Owned/Levels"));

		// Select saves FireBall as the power in use and moves the InUse marker off
		// FasterMovement's card, which turns back to Owned. It also closes the preview.
		preview.transform.Find("Window/SelectButton").GetComponent<Button>().onClick.Invoke();
		Frames(30);
		Assert.Equal(SuperPower.FireBall, Saved().playerSuperPowers.GetInUseSuperPower());
		Assert.True(Shown(Cards(grid)[0], "InUse") && !Shown(Cards(grid)[1], "InUse") && Shown(Cards(grid)[1], "Owned"));
		Assert.True(preview == null);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void UpgradeWithoutEnoughCoinsOpensTheCoinShopAndKeepsTheLevel()
	{
		// 100 coins is below the 150 upgrade price, so the purchase must open the coin shop and
		// leave the money and the level unchanged.
		Player.money = 100;
		UI_SuperPowersPanel grid = UI_SuperPowersPanel.CreatePanel();
		Frames(30);
		Cards(grid)[0].GetComponent<Button>().onClick.Invoke();
		Frames(30);

		Find<UI_SuperPowerPreviewPanel>().BuyUpgradeSuperPower();
		Frames(30);

		Assert.NotNull(Find<UI_IAPPanel>());
		Assert.Equal(100, Player.money);
		Assert.Equal(0, Player.playerSuperPowers.GetPlayerSuperPower(SuperPower.FireBall).currentLevel);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	static string[] Rows(UI_SuperPowerPreviewPanel preview)
	{
		// Reads each parameter row as Description, a bar, then NextValue, in child order, the form
		// the preview test compares.
		return preview.transform.Find("Window/Params").GetComponentsInChildren<UI_SuperPowerParam>()
			.Select(r => Text(r, "Description") + "|" + Text(r, "NextValue")).ToArray();
	}

	[Fact]
	public void LevelUpListsThePowersTheReachedLevelsUnlock()
	{
		// 40 + 70 + 100 = 210 experience is expected to reach level 4 exactly, and the three
		// powers unlocked on the way are listed in unlock order.
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(40 + 70 + 100);

		Assert.Equal(4, Player.xp.GetCurrentLevel());
		Assert.Equal(new[] { SuperPower.FasterMovement, SuperPower.RestoreStamina, SuperPower.FakeBalls },
			Singleton<Globals>.instance.rewardsLevelUp.unlockedSuperPowers);

		// From level 6, 230 experience reaches level 7, which unlocks nothing. The list is then
		// empty rather than still holding the earlier three.
		Player.xp.SetCurrentLevel(6);
		Singleton<PlayerXpManager>.instance.AddExpAndUpdatePlayerData(230);
		Assert.Equal(7, Singleton<Globals>.instance.rewardsLevelUp.currentLevel);
		Assert.Empty(Singleton<Globals>.instance.rewardsLevelUp.unlockedSuperPowers);
	}

	// ---- Match: the powers played in the match, loaded as the game loads it. The local player's
	// serve throw starts the round; the served ball is taken off and both players stand in their halves.

	PlayerAvatar.Player Local, Ai;
	GameController Controller;
	/// <summary>
	/// The latest state per player. The dictionary indexer in State throws if a player has not
	/// changed state since StartRound.
	/// </summary>
	readonly Dictionary<PlayerAvatar.Player, AvatarStateType> states = new Dictionary<PlayerAvatar.Player, AvatarStateType>();

	AvatarStateType State(PlayerAvatar.Player player)
	{
		return states[player];
	}

	void StartRound(SuperPower aiPower = SuperPower.FireBall)
	{
		// Registered before the match loads, so the states set during loading are recorded too.
		PlayerObservers.OnPlayerStateChanged.Register((p, state) => states[p] = state);
		Controller = MatchTests.LoadMatch();
		Local = Controller.GetPlayer(GameController.LOCAL_PLAYER_ID);
		Ai = Controller.GetPlayer(GameController.AI_PLAYER_ID);
		// The AI plays the given power, as the test scene's power picker sets it.
		Ai.SuperPowerController.Initialize(Ai, aiPower, 0);
		Serve();
	}

	void Serve()
	{
		// The press and release throw the local serve that starts the round. The served ball is
		// then removed, and the players are put back at x = -5 and x = 5 on y = -3.
		Press("HitButton");
		Release("HitButton");
		Controller.BallsManager.ClearBalls();
		Local.Reset(new Vector3(-5, -3, 0));
		Ai.Reset(new Vector3(5, -3, 0));
	}

	/// <summary>A ball landing on the AI's side ends the round; the local player serves the next one.</summary>
	void PointAndNextServe()
	{
		// A ball at x = 4 falls on the AI's half. The wait ends when the local player is back in
		// the overhead serve state, and then the next serve is thrown.
		MakeBall(new Vector3(4, -2.4f, 0));
		RunUntil(() => State(Local) == AvatarStateType.ServeOverhead, 6);
		Serve();
	}

	[Fact]
	public void MeterFillsDuringRoundsByCooldownAndRestoreSpeedAndEmptiesOnUse()
	{
		Player.playerSuperPowers.SetSuperPowerLevel(SuperPower.FireBall, 1);
		StartRound();
		float fill = -1;
		int filled = 0;
		PlayerObservers.OnPlayerSuperPowerLoading.Register((p, v) => { if (p == Local) fill = v; });
		PlayerObservers.OnPlayerSuperPowerFilled.Register(p => { if (p == Local) filled++; });
		// The time to fill at level 1 is the 18 s charge divided by the restore speed; a speed of
		// 2, for example, gives 9 s.
		float seconds = 18f / Local.PlayerStatistics.superPowerRestoreSpeed.Value;

		// Half that time gives about half a meter, and the point and the new serve keep that level
		// rather than resetting it.
		StandIn.Host.Run(seconds / 2);
		Assert.InRange(fill, 0.45f, 0.55f);
		PointAndNextServe();
		Assert.InRange(fill, 0.45f, 0.55f);
		// The other half plus 0.1 s fills the meter, and the filled event is counted once even
		// after one more second.
		StandIn.Host.Run(seconds / 2 + 0.1f);
		Assert.Equal(1, fill);
		Assert.True(Local.IsSuperPowerReady);
		StandIn.Host.Run(1);
		Assert.Equal(1, filled);

		// Using the power empties the meter, and 1.5 s of charging is expected to leave a small
		// fill above zero.
		PlayerObservers.OnSuperPowerUsed.Rise(Local);
		Frames();
		Assert.False(Local.IsSuperPowerReady);
		StandIn.Host.Run(1.5f);
		Assert.InRange(fill, 0.001f, 0.1f);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	void UseLocalPower(SuperPower power, int level = 0)
	{
		// Set before StartRound so the loaded match gives the local player this power at this
		// level.
		Player.playerSuperPowers.SetInUseSuperPower(power);
		Player.playerSuperPowers.SetSuperPowerLevel(power, level);
		StartRound();
	}

	/// <summary>Fills the player's meter, as the tutorial does, then asks for the power as its button does.</summary>
	static void Activate(PlayerAvatar.Player player)
	{
		// 1000 fills any of these meters, as the HUD test shows. The frame afterwards lets the
		// activation take effect before the caller checks it.
		player.SuperPowerLoadingController.UpdatePowerProgress(1000);
		PlayerObservers.SuperPowerActivateRequest.Rise(player);
		Frames();
	}

	/// <summary>A volleyball in play, as the match puts one in.</summary>
	Ball MakeBall(Vector3 position)
	{
		Ball ball = Controller.BallsManager.InstantiateBall();
		ball.Transform.position = position;
		return ball;
	}

	/// <summary>A hit, as the avatar's hit states report it: the ball gets its velocity, then the event.</summary>
	static void Hit(PlayerAvatar.Player player, Ball ball, Vector3 velocity)
	{
		ball.HitBall(velocity);
		PlayerObservers.OnPlayerHitBall.Rise(player, ball);
		Frames();
	}

	/// <summary>The power in use and asked for, and a ball in play for the local player's next hit.</summary>
	Ball ActivateWithABall(SuperPower power)
	{
		// The ball is placed on the local half at (-4, 2) before the power is asked for.
		UseLocalPower(power);
		Ball ball = MakeBall(new Vector3(-4, 2, 0));
		Activate(Local);
		return ball;
	}

	[Fact]
	public void ActivationNeedsAFullMeterBuildsThePowerAtItsLevelAndRoundEndUndoesIt()
	{
		UseLocalPower(SuperPower.FasterMovement, 1);
		float speed = Local.PlayerStatistics.groundVelocity.Value;
		int activated = 0;
		PlayerObservers.OnSuperPowerActivated.Register(p => { if (p == Local) activated++; });

		// With an empty meter the request is ignored: there is no activation and the speed is
		// unchanged.
		PlayerObservers.SuperPowerActivateRequest.Rise(Local);
		Frames();
		Assert.Equal(0, activated);
		Assert.Equal(speed, Local.PlayerStatistics.groundVelocity.Value);

		// The AI's request with its own empty meter is ignored too, and the full local meter
		// activates once. Level 1 multiplies ground speed by 1.4, against 1.3 at level 0 in the
		// speed test.
		PlayerObservers.SuperPowerActivateRequest.Rise(Ai);
		Activate(Local);
		Assert.Equal(1, activated);
		Assert.Equal(speed * 1.4f, Local.PlayerStatistics.groundVelocity.Value, 3);
		Assert.False(Local.IsSuperPowerReady);

		// The point ends the round, which restores the speed and removes the effect object.
		PointAndNextServe();
		Assert.Equal(speed, Local.PlayerStatistics.groundVelocity.Value);
		Assert.Null(Local.transform.Find("FasterMovementSuperPowerEffect(Clone)"));
		Assert.Empty(StandIn.Host.Exceptions);
	}

	static BoneFollower[] Activators(PlayerAvatar.Player player)
	{
		// The activators are picked out by their clone name among the avatar's bone followers.
		return player.GetComponentsInChildren<BoneFollower>().Where(f => f.name == "FireBallActivator(Clone)").ToArray();
	}

	[Fact]
	public void FireBallBurnsTheOwnersNextHitAndSetsTheNextHitterOnFire()
	{
		Ball ball = ActivateWithABall(SuperPower.FireBall);
		// Two activators follow the hands, and the power still reads as ready because FireBall
		// waits for the owner's next hit.
		Assert.Equal(new[] { "hand_right", "hand_left" }, Activators(Local).Select(f => f.boneName));
		Assert.True(Local.IsSuperPowerReady);

		// That hit colours the ball red and adds the fire child; the activators go and the meter
		// is spent.
		Hit(Local, ball, new Vector3(6, 6, 0));
		Assert.Equal(Color.red, ball.GetComponent<SpriteRenderer>().color);
		Assert.NotNull(ball.transform.Find("FireBall(Clone)"));
		Assert.Empty(Activators(Local));
		Assert.False(Local.IsSuperPowerReady);

		// The AI touching the burning ball is set on fire and the ball turns white again. The fire
		// child is gone 0.6 s later.
		Hit(Ai, ball, new Vector3(-6, 6, 0));
		Assert.Equal(AvatarStateType.OnFire, State(Ai));
		Assert.NotNull(Ai.transform.Find("FireBallHitSuperPowerEffect(Clone)"));
		Assert.Equal(Color.white, ball.GetComponent<SpriteRenderer>().color);
		StandIn.Host.Run(0.6f);
		Assert.Null(ball.transform.Find("FireBall(Clone)"));
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void FakeBallsSplitTheOwnersNextHitIntoCopiesThatFadeAndVanish()
	{
		Ball ball = ActivateWithABall(SuperPower.FakeBalls);

		// The hit leaves two copies. Each differs from the real ball only upward, by between 0.75
		// and 3 either way, with no x difference.
		Hit(Local, ball, new Vector3(3, 8, 0));
		FakeBallsController[] copies = UnityEngine.Object.FindObjectsOfType<FakeBallsController>();
		Assert.Equal(2, copies.Length);
		foreach (FakeBallsController copy in copies)
		{
			// Faster or slower upward than the ball, which flies under the same gravity.
			Vector3 velocity = copy.GetComponent<Ball>().GetVelocity() - ball.GetVelocity();
			Assert.Equal(0, velocity.x);
			Assert.True(velocity.y >= 0.75f && velocity.y <= 3 || velocity.y >= -3 && velocity.y <= -0.75f);
		}
		Assert.False(Local.IsSuperPowerReady);

		// After 0.3 + 0.75 = 1.05 s a copy is about half faded. One more second removes both
		// copies, while the real ball stays.
		StandIn.Host.Run(0.3f + 0.75f);
		Assert.InRange(copies[0].GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
		StandIn.Host.Run(1f);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<FakeBallsController>());
		Assert.True(ball != null);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void VanishingBallFadesTheOwnersNextHitUntilItIsHitAgain()
	{
		Ball ball = ActivateWithABall(SuperPower.VanishingBall);

		// The hit hides the ball's own sprite and fades the overlay, with alpha between 0.6 and
		// 0.8 at 0.5 s and settling at 0.4 by 1.5 s.
		Hit(Local, ball, new Vector3(6, 6, 0));
		SpriteRenderer overlay = ball.transform.Find("VanishingBall(Clone)").GetComponent<SpriteRenderer>();
		Assert.False(ball.GetComponent<SpriteRenderer>().enabled);
		StandIn.Host.Run(0.5f);
		Assert.InRange(overlay.color.a, 0.6f, 0.8f);
		StandIn.Host.Run(1f);
		Assert.Equal(0.4f, overlay.color.a, 3);

		// The AI's hit shows the sprite again and destroys the overlay; the extra frame lets Unity
		// carry out the destroy.
		Hit(Ai, ball, new Vector3(-6, 6, 0));
		Frames();
		Assert.True(ball.GetComponent<SpriteRenderer>().enabled);
		Assert.True(overlay == null);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void SpeedPowersScaleTheTargetsSpeedsForTheirDurationThenRestoreThem()
	{
		// The local player uses FasterMovement at level 0 and the AI uses SlowerOpponentMovement,
		// so both powers act on the local player's stats.
		Player.playerSuperPowers.SetInUseSuperPower(SuperPower.FasterMovement);
		StartRound(SuperPower.SlowerOpponentMovement);
		PlayerStatistics stats = Local.PlayerStatistics;
		float ground = stats.groundVelocity.Value, jump = stats.jumpVelocity.Value;
		Spine.Skeleton skeleton = Local.GetComponentInChildren<SkeletonAnimation>().skeleton;

		Activate(Local);
		Assert.Equal(ground * 1.3f, stats.groundVelocity.Value, 3);
		Assert.Equal(jump * 1.3f, stats.jumpVelocity.Value, 3);
		Assert.NotNull(Local.transform.Find("FasterMovementSuperPowerEffect(Clone)"));
		Activate(Ai);
		// The slow multiplies on top of the speed-up. A ground speed of 5, for example, becomes 5
		// × 1.3 × 0.8 = 5.2, and the skeleton is tinted to 0.6, 0.6, 1.
		Assert.Equal(ground * 1.3f * 0.8f, stats.groundVelocity.Value, 3);
		Assert.Equal(new[] { 0.6f, 0.6f, 1f }, new[] { skeleton.R, skeleton.G, skeleton.B });
		Assert.NotNull(Local.transform.Find("SlowerMovementSuperPowerEffect(Clone)"));

		// After 3.2 s the slow has ended while the speed-up remains. One more second ends that
		// too, restoring both speeds and removing its effect.
		StandIn.Host.Run(3.2f);
		Assert.Equal(ground * 1.3f, stats.groundVelocity.Value, 3);
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { skeleton.R, skeleton.G, skeleton.B });
		StandIn.Host.Run(1f);
		Assert.Equal(ground, stats.groundVelocity.Value, 3);
		Assert.Equal(jump, stats.jumpVelocity.Value, 3);
		Assert.Null(Local.transform.Find("FasterMovementSuperPowerEffect(Clone)"));
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void RestoreStaminaAddsStaminaAtOnce()
	{
		UseLocalPower(SuperPower.RestoreStamina);
		Local.ConsumeStamina(50);
		float stamina = Local.Stamina.CurrentStamina;

		Activate(Local);
		// After 50 is spent, the power adds 30 at once, compared to the nearest whole number.
		Assert.Equal(stamina + 30, Local.Stamina.CurrentStamina, 0);
		Assert.NotNull(Local.transform.Find("RestoreStaminaSuperPowerEffect(Clone)"));
		Assert.False(Local.IsSuperPowerReady);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void RockThrowThrowsRocksAtTheOpponentAndAHitStunsIt()
	{
		UseLocalPower(SuperPower.RockThrow);
		// A fixed random seed makes the rock throw repeat the same way each run.
		UnityEngine.Random.InitState(3);
		Activate(Local);
		RockController rock = Find<RockController>();
		// The rock starts near x = -7, on the local side, and moves toward the AI.
		Assert.Equal(-7, rock.transform.position.x, 1);
		Assert.True(rock.GetComponent<Rigidbody2D>().velocity.x > 0);

		// Within 3 s the AI is stunned, and within 3 s more the rock is gone.
		RunUntil(() => State(Ai) == AvatarStateType.OnStun, 3);
		RunUntil(() => Find<RockController>() == null, 3);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void InstantBlockFallsByTheNetReflectsTheOpponentsBallsThenGoes()
	{
		UseLocalPower(SuperPower.InstantBlock);
		Activate(Local);
		InstantBlockController block = Find<InstantBlockController>();
		// The block appears at x = -0.3, high at y 4 to 5, and 1.5 s later has fallen to about -3.
		Assert.Equal(-0.3f, block.transform.position.x);
		Assert.InRange(block.transform.position.y, 4, 5);
		StandIn.Host.Run(1.5f);
		Assert.InRange(block.transform.position.y, -3, -2.9f);

		// The AI's hit sends the ball left at -6, and moving it onto the block makes the block
		// reflect it.
		Ball ball = MakeBall(new Vector3(3, 1, 0));
		Hit(Ai, ball, new Vector3(-6, 2, 0));
		ball.transform.position = new Vector3(-0.3f, -2, 0);
		Frames(2);
		// Sent straight back (then a step of gravity).
		Assert.Equal(6, ball.GetVelocity().x);
		Assert.InRange(ball.GetVelocity().y, -0.5f, 0);

		// Another 3.6 s and the block is destroyed.
		StandIn.Host.Run(3.6f);
		Assert.True(block == null);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void DisableOpponentPowerLocksTheOpponentsPowerForItsDuration()
	{
		UseLocalPower(SuperPower.DisableOpponentPower);
		bool locked = false, unlocked = false, aiActivated = false;
		PlayerObservers.OnSuperPowerLocked.Register(p => locked = p == Ai);
		PlayerObservers.OnSuperPowerUnlocked.Register(p => unlocked = p == Ai);
		// Uses |= so that a later activation by the local player cannot clear a true already
		// recorded for the AI.
		PlayerObservers.OnSuperPowerActivated.Register(p => aiActivated |= p == Ai);

		// The local activation locks the AI's power, so the AI's full-meter request then does
		// nothing.
		Activate(Local);
		Assert.True(locked);
		Activate(Ai);
		Assert.False(aiActivated);

		// 5.1 s ends the lock, and the same request now activates.
		StandIn.Host.Run(5.1f);
		Assert.True(unlocked);
		Activate(Ai);
		Assert.True(aiActivated);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void AdditionalBallPutsASecondBallInPlay()
	{
		UseLocalPower(SuperPower.AdditionalBall);
		Activate(Local);

		// Serve removed the served ball, so the only Ball found is the one the power threw in.
		Ball ball = Find<Ball>();
		// Thrown in from (-8, 1) at (7, 7); a frame has passed.
		Assert.InRange(ball.transform.position.x, -8, -7.8f);
		Assert.InRange(ball.transform.position.y, 1, 1.2f);
		Assert.Equal(7, ball.GetVelocity().x);
		Assert.False(Local.IsSuperPowerReady);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void AiAsksForItsPowerARandomWhileAfterItFillsWhenItsParametersAllow()
	{
		// The AI plays RestoreStamina, and its parameters ask for a use 1 to 2 s after its meter
		// fills.
		StartRound(SuperPower.RestoreStamina);
		AIParameters parameters = Ai.GetComponent<PlayerAI>().AIParameters;
		parameters.useSuperpower = true;
		parameters.superpowerUseMinDelay = 1;
		parameters.superpowerUseMaxDelay = 2;
		int requests = 0;
		PlayerObservers.SuperPowerActivateRequest.Register(p => { if (p == Ai) requests++; });

		// No request comes within 0.9 s, and by 2.1 s there is exactly one, which spends the
		// meter.
		Ai.SuperPowerLoadingController.UpdatePowerProgress(1000);
		StandIn.Host.Run(0.9f);
		Assert.Equal(0, requests);
		StandIn.Host.Run(1.2f);
		Assert.Equal(1, requests);
		Assert.False(Ai.IsSuperPowerReady);

		// With useSuperpower off, a full meter brings no request in 3 s, so the count stays at 1.
		parameters.useSuperpower = false;
		Ai.SuperPowerLoadingController.UpdatePowerProgress(1000);
		Ai.SuperPowerLoadingController.UpdatePowerProgress(1000);
		StandIn.Host.Run(3f);
		Assert.Equal(1, requests);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void HudButtonFollowsTheMeterGlowsWhenFullAsksForThePowerAndShowsTheLock()
	{
		MatchTests.LoadMatch();
		SuperPowerButtonController hud = Find<SuperPowerButtonController>();
		PlayerAvatar.Player local = Find<GameController>().GetPlayer(GameController.LOCAL_PLAYER_ID);
		int activated = 0;
		PlayerObservers.OnSuperPowerActivated.Register(p => { if (p == local) activated++; });
		CanvasGroup group = hud.GetComponent<CanvasGroup>();
		// Before the serve, the button is dimmed and cannot be used.
		Assert.True(group.alpha < 1 && !group.interactable);

		// Pressing HitButton starts the serve and brings the button to full alpha and
		// interactable.
		Press("HitButton");
		Assert.True(group.alpha == 1 && group.interactable);
		local.SuperPowerLoadingController.UpdatePowerProgress(5);
		Frames();
		// Five units of progress give 5 × restore speed ÷ cooldown, for example 5 × 1 ÷ 20 = 0.25,
		// and the bar may run up to 0.01 ahead.
		float meter = 5 * local.PlayerStatistics.superPowerRestoreSpeed.Value / local.SuperPowerController.Cooldown;
		Assert.InRange(hud.superPowerFillBar.Fill, meter, meter + 0.01f);
		Assert.False(hud.superPowerGlow.Playing);
		// A full meter fills the bar to 1, starts the glow and enables the button.
		local.SuperPowerLoadingController.UpdatePowerProgress(1000);
		StandIn.Host.Run(1.2f);
		Assert.Equal(1, hud.superPowerFillBar.Fill);
		Assert.True(hud.superPowerGlow.Visible && hud.superPowerGlow.Playing);
		Assert.True(hud.superPowerButton.button.interactable);

		// A click activates the power once, empties the bar and disables the button.
		hud.superPowerButton.button.onClick.Invoke();
		Frames();
		Assert.Equal(1, activated);
		Assert.Equal(0, hud.superPowerFillBar.Fill);
		Assert.False(hud.superPowerButton.button.interactable);

		// The lock and unlock events show and hide the locker over the button.
		PlayerObservers.OnSuperPowerLocked.Rise(local);
		Assert.True(hud.superPowerButtonLocker.gameObject.activeSelf);
		PlayerObservers.OnSuperPowerUnlocked.Rise(local);
		Assert.False(hud.superPowerButtonLocker.gameObject.activeSelf);
		Assert.Empty(StandIn.Host.Exceptions);
	}
}
