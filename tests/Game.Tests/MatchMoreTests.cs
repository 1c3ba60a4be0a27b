// More of the match in the scene GameRoomSinglePlayer: the AI's air attack by its parameters, the
// floater and jump serves, the stamina HUD and the top bar, each driven as the scene joins them.
using System.Collections.Generic;
using System.Linq;
using PlayerAvatar;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MatchMoreTests : GameTest
{
	GameController controller;
	readonly List<(Player player, AvatarStateType state)> states = new List<(Player, AvatarStateType)>();

	public MatchMoreTests() : base("GameRoomSinglePlayer")
	{
		PlayerObservers.OnPlayerStateChanged.Register(OnStateChanged);
	}

	public override void Dispose()
	{
		PlayerObservers.OnPlayerStateChanged.Unregister(OnStateChanged);
		base.Dispose();
	}

	void OnStateChanged(Player player, AvatarStateType type) => states.Add((player, type));

	Player Local => controller.GetPlayer(GameController.LOCAL_PLAYER_ID);
	Player Ai => controller.GetPlayer(GameController.AI_PLAYER_ID);

	IEnumerable<AvatarStateType> StatesOf(Player player) => states.Where(s => s.player == player).Select(s => s.state);

	void Start()
	{
		controller = MatchScene.Load();
		Frames(2);
		Assert.Empty(Host.Exceptions);
	}

	void Press(string child) => Pointer(child, (IPointerDownHandler h, PointerEventData d) => h.OnPointerDown(d));

	void Release(string child) => Pointer(child, (IPointerUpHandler h, PointerEventData d) => h.OnPointerUp(d));

	void Pointer<T>(string child, System.Action<T, PointerEventData> action)
	{
		action(Find<ScreenInputManager>().transform.FindDeepChild(child).GetComponent<T>(), new PointerEventData(Find<EventSystem>()));
	}

	void Tap(string child)
	{
		Press(child);
		Frames(1);
		Release(child);
	}

	// The local player back in its half without a ball, as between rallies.
	void StandLocal()
	{
		controller.BallsManager.ClearBalls();
		Local.Reset(new Vector3(-3f, -3f, 0));
		Frames(2);
	}

	[Theory]
	[InlineData(1f)]
	[InlineData(0f)]
	public void Ai_JumpsToAttackABallComingIntoReachByItsAirAttackChance(float airAttackChance)
	{
		// The match's AI comes from the cached statistics of world 1, level 0.
		Singleton<AIStatisticsManager>.instance.GetAIStatistics(1, 0).Parameters.airAttackChance = airAttackChance;
		Start();
		StandLocal();
		Player hitter = null;
		System.Action<Player, Ball> onHit = (p, b) => hitter = p;
		PlayerObservers.OnPlayerAirAttackBallHit.Register(onHit);
		try
		{
			// A ball over the net, falling into the AI's reach above its head.
			Ball ball = controller.BallsManager.InstantiateBall();
			ball.Transform.position = new Vector3(0.5f, 1.5f, 0);
			ball.SetVelocity(new Vector3(3f, 3f, 0));
			Host.RunUntil(() => hitter == Ai, 2f);

			if (airAttackChance == 1f)
			{
				Assert.Same(Ai, hitter);
				Assert.Equal(new[] { AvatarStateType.Jump, AvatarStateType.AirAttack }, StatesOf(Ai).SkipWhile(s => s != AvatarStateType.Jump).Take(2));
				Assert.True(ball.GetVelocity().x < 0);
			}
			else
			{
				Assert.Null(hitter);
				Assert.DoesNotContain(AvatarStateType.Jump, StatesOf(Ai));
			}
			Assert.Empty(Host.Exceptions);
		}
		finally
		{
			PlayerObservers.OnPlayerAirAttackBallHit.Unregister(onHit);
		}
	}

	[Theory]
	[InlineData(1, AvatarStateType.FloaterServe, 2.5f)]
	[InlineData(2, AvatarStateType.JumpServe, 3.4f)]
	public void FloaterAndJumpServes_ThrowTheBallUpThenJumpAndHitItOverTheNet(int serveTechnique, AvatarStateType serve, float throwHeight)
	{
		Player.playerSkills.SetSkillLevel(SkillTypes.ServeTechnique, serveTechnique);
		Start();
		Assert.Equal(serve, StatesOf(Local).Last());
		Ball ball = controller.BallsManager.GetAllBallsInScene().Single();
		Player hitter = null;
		System.Action<Player, Ball> onHit = (p, b) => hitter = p;
		PlayerObservers.OnPlayerHitBall.Register(onHit);
		try
		{
			Press("HitButton");
			Assert.Equal(Mathf.Sqrt(2 * throwHeight * 9.81f), ball.GetVelocity().y, 3);
			Assert.Equal(0f, ball.GetVelocity().x);
			Frames(1);
			Release("HitButton");
			Frames(15);
			Press("HitButton");
			Frames(2);
			Assert.True(Local.GetVelocity().y > 0);
			RunUntil(() => hitter == Local, 1f);
			Assert.True(Local.Position.y > -3f);
			Frames(6);
			Release("HitButton");
			RunUntil(() => ball == null || ball.Transform.position.x > 0.5f, 3f);
			Assert.True(ball != null, "the serve fell before the net");
			RunUntil(() => StatesOf(Local).Last() == AvatarStateType.Standing, 2f);
			Assert.Empty(Host.Exceptions);
		}
		finally
		{
			PlayerObservers.OnPlayerHitBall.Unregister(onHit);
		}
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
		Assert.Equal(0.94f, bar.fillAmount, 3);
		Assert.Equal(0.95f, yellow.fillAmount, 3);

		Tap("JumpButton");
		Frames(8);
		float spent = 0.05f + 0.89f * 0.91f;
		Assert.Equal(spent, bar.fillAmount, 2);
		Assert.Equal(0.95f, yellow.fillAmount, 3);
		Assert.Equal(0.95f, white.fillAmount, 3);
		Host.Run(0.6f);
		Assert.Equal(bar.fillAmount + 0.01f, yellow.fillAmount, 2);

		RunUntil(() => Local.Stamina.StaminaPercent == 1f, 3f);
		Frames(2);
		Assert.Equal(0.94f, bar.fillAmount, 2);
		Assert.Equal(0.95f, yellow.fillAmount, 2);
		Assert.Equal(0.94f, Find<GameUserInterface>().transform.FindDeepChild("RightStaminaIndicator").FindDeepChild("StaminaBar").GetComponent<Image>().fillAmount, 3);
		Assert.Empty(Host.Exceptions);
	}

	static GameObject TopBarPart(GameObject topBar, string side, string part) => topBar.transform.Find(side + "Avatar/" + part).gameObject;

	[Fact]
	public void TopBar_ShowsEachPlayersOutfitAndPowerGlowsWhenFullAndLocksTheOpponent()
	{
		Player.skins.UnlockSkin(3);
		Player.skins.SetSkin(3);
		Player.playerSuperPowers.SetInUseSuperPower(SuperPowers.SuperPower.DisableOpponentPower);
		controller = MatchScene.Load();
		GameObject topBar = Spawn(MatchScene.Folder + "TopBar");
		Frames(2);

		SuperPowerDataManager powers = Singleton<SuperPowerDataManager>.instance;
		Assert.Same(Resources.Load<Sprite>(Singleton<SkinsManager>.instance.GetSkin(3).shopImage), TopBarPart(topBar, "Left", "Avatar").GetComponent<Image>().sprite);
		Assert.Same(powers.GetBaseSuperPowerList(SuperPowers.SuperPower.DisableOpponentPower).GetIcon(), TopBarPart(topBar, "Left", "SuperPower").GetComponent<Image>().sprite);
		Assert.StartsWith("skin", TopBarPart(topBar, "Right", "Avatar").GetComponent<Image>().sprite.name);
		Assert.Same(powers.GetBaseSuperPowerList(Ai.SuperPowerController.PowerType).GetIcon(), TopBarPart(topBar, "Right", "SuperPower").GetComponent<Image>().sprite);
		Assert.Same(Resources.Load<Sprite>("UI/GameRoom/TopBarFrameInactive"), TopBarPart(topBar, "Left", "Frame").GetComponent<Image>().sprite);
		GameObject leftGlow = TopBarPart(topBar, "Left", "Glow");
		GameObject rightLock = TopBarPart(topBar, "Right", "Locked");
		Assert.False(leftGlow.activeSelf);
		Assert.False(rightLock.activeSelf);

		// The serve's throw starts the round; the meter fills and the power is used from the HUD.
		Tap("HitButton");
		Local.SuperPowerLoadingController.UpdatePowerProgress(1000);
		Frames(1);
		Assert.Same(Resources.Load<Sprite>("UI/GameRoom/TopBarFrameActive"), TopBarPart(topBar, "Left", "Frame").GetComponent<Image>().sprite);
		Assert.True(leftGlow.activeSelf);
		Find<SuperPowerButtonController>().superPowerButton.button.onClick.Invoke();
		Frames(1);
		Assert.Same(Resources.Load<Sprite>("UI/GameRoom/TopBarFrameInactive"), TopBarPart(topBar, "Left", "Frame").GetComponent<Image>().sprite);
		Assert.False(leftGlow.activeSelf);
		Assert.True(rightLock.activeSelf);
		Assert.False(TopBarPart(topBar, "Left", "Locked").activeSelf);

		// The point ends the round and its powers: the lock goes.
		RunUntil(() => Find<ScoreBoard>().transform.FindDeepChild("RightSmallPoints").GetComponent<Text>().text == "1", 3f);
		Assert.False(rightLock.activeSelf);
		Assert.Empty(Host.Exceptions);
	}
}
