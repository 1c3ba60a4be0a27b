// The game's test scenes and debug components, each scene's part (its objects and inspector
// values) done by the test; the power tools work on the players of a loaded match.
using System;
using System.IO;
using System.Linq;
using PlayerAvatar;
using SuperPowers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestSceneTests : GameTest
{
	/// <summary>The local player and the AI of a match loaded as the game loads it, the serve's throw starting the round.</summary>
	static (Player, Player) MatchPlayers()
	{
		GameController match = MatchTests.LoadMatch();
		Press("HitButton");
		return (match.GetPlayer(GameController.LOCAL_PLAYER_ID), match.GetPlayer(GameController.AI_PLAYER_ID));
	}

	[Fact]
	public void TestLootBoxDropWritesEachBoxTypesDropCountsToACsv()
	{
		TestLootBoxDrop scene = new GameObject("TestLootBoxDrop").AddComponent<TestLootBoxDrop>();
		SetField(scene, "openCount", 2000);

		StandIn.Host.Run(0.2f);

		Assert.Empty(StandIn.Host.Exceptions);
		foreach (LootBoxType type in Enum.GetValues(typeof(LootBoxType)))
		{
			string[][] rows = File.ReadAllLines(Path.Combine(DataPath, type + ".csv")).Select(l => l.Split(';')).ToArray();
			int[] counts = rows.Select(r => int.Parse(r[2])).ToArray();

			Assert.Equal(2000, counts.Sum());
			Assert.Equal(counts.OrderByDescending(c => c), counts);
			Assert.Equal(rows.Length, rows.Select(r => r[0] + ";" + r[1]).Distinct().Count());
			Assert.All(rows, r => Assert.True(Enum.IsDefined(typeof(ItemType), Enum.Parse<ItemType>(r[0]))));
			// Coins are each box's most likely drop.
			Assert.Equal("MONEY", rows[0][0]);
		}
	}

	[Fact]
	public void TestSelectPowerListsEveryPowerAndThePickIsThePowerThePlayerUses()
	{
		Singleton<UserPreferences>.instance.playerData.playerSuperPowers.SetSuperPowerLevel(SuperPower.FireBall, 1);
		(Player player, Player _) = MatchPlayers();
		GameObject menu = new GameObject("SelectPower");
		Dropdown dropdown = menu.AddComponent<Dropdown>();
		TestSelectPower select = menu.AddComponent<TestSelectPower>();
		select.Initialize(player.SuperPowerController);

		Assert.Equal(Enum.GetNames(typeof(SuperPower)), dropdown.options.Select(o => o.text));

		dropdown.onValueChanged.Invoke(dropdown.options.FindIndex(o => o.text == "RestoreStamina"));

		Assert.Equal(SuperPower.RestoreStamina, player.SuperPowerController.PowerType);
		Assert.Equal(1, player.SuperPowerController.PowerLevel);

		// The picked power, at the kept level (40 stamina), is what the HUD's power button fires.
		player.SuperPowerLoadingController.UpdatePowerProgress(1000);
		StandIn.Host.Run(1.2f);
		player.ConsumeStamina(80);
		float stamina = player.Stamina.CurrentStamina;
		Find<SuperPowerButtonController>().superPowerButton.button.onClick.Invoke();

		Assert.Equal(stamina + 40, player.Stamina.CurrentStamina, 0);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void TestAbilityPowerLoadingIndicatorFollowsItsPlayersChargeOnly()
	{
		(Player player, Player opponent) = MatchPlayers();
		Image image = new GameObject("Indicator").AddComponent<Image>();
		image.gameObject.AddComponent<TestAbilityPowerLoadingIndicator>().Initialize(player);

		// Half the player's charge, while the opponent's is full.
		opponent.SuperPowerLoadingController.UpdatePowerProgress(1000);
		player.SuperPowerLoadingController.UpdatePowerProgress(player.SuperPowerController.Cooldown / player.PlayerStatistics.superPowerRestoreSpeed.Value / 2);
		Frames();
		Assert.True(opponent.IsSuperPowerReady);
		Assert.InRange(image.fillAmount, 0.48f, 0.52f);

		player.SuperPowerLoadingController.UpdatePowerProgress(1000);
		RunUntil(() => player.IsSuperPowerReady, 2);
		Assert.Equal(1f, image.fillAmount);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void TestSceneSOControllerStartsTheBackgroundMusicOnSpace()
	{
		new GameObject("TestScene").AddComponent<TestSceneSOController>();
		Frames(2);
		AudioSource music = Singleton<AudioController>.instance.background;
		Assert.False(music.isPlaying);

		Input.PressKey(KeyCode.Space);
		Frames(1);

		Assert.True(music.isPlaying);
		Assert.StartsWith("snd_background_music_", Path.GetFileName(music.clip.name));
	}

	[Fact]
	public void BallSpawnerTestBallIsRespawnedByTheResetTrigger()
	{
		new GameObject("Physics").AddComponent<PhysicManager>();
		SpriteRenderer bar = new GameObject("HitForceBar").AddComponent<SpriteRenderer>();
		bar.size = new Vector2(3, 0.5f);

		GameObject zone = new GameObject("ResetZone");
		zone.transform.position = new Vector3(-6, 0, 0);
		BoxCollider2D zoneCollider = zone.AddComponent<BoxCollider2D>();
		zoneCollider.size = new Vector2(1, 20);
		zoneCollider.isTrigger = true;
		zone.AddComponent<BallResetOntrigger>();

		GameObject ballObject = new GameObject("Ball");
		ballObject.transform.position = new Vector3(2, 1, 0);
		ballObject.AddComponent<CircleCollider2D>();
		Rigidbody2D body = ballObject.AddComponent<Rigidbody2D>();
		body.isKinematic = true;
		body.useFullKinematicContacts = true;
		ballObject.AddComponent<Ball>();
		ballObject.AddComponent<BallSpawnerTest>();

		Frames(1);
		Assert.Equal(0, bar.size.x);
		Assert.InRange(ballObject.GetComponent<Ball>().GetVelocity().x, -8.5f, -4.5f);

		// Flying left, it meets the zone and starts again from where it was placed.
		bar.size = new Vector2(3, 0.5f);
		float left = 2;
		Assert.True(StandIn.Host.RunUntil(() =>
		{
			left = Mathf.Min(left, ballObject.transform.position.x);
			return bar.size.x == 0;
		}, 3));

		Assert.True(left < -4.5f);
		Assert.True(ballObject.transform.position.x > 1.5f);
		Assert.Empty(StandIn.Host.Exceptions);
	}

	[Fact]
	public void ThrowControllerThrowLandsWhereItAimsOverTheNet()
	{
		new GameObject("Physics").AddComponent<PhysicManager>();
		GameObject ballObject = new GameObject("Ball");
		ballObject.transform.position = new Vector3(-4, -1, 0);
		ballObject.AddComponent<CircleCollider2D>();
		ballObject.AddComponent<Rigidbody2D>().isKinematic = true;
		Ball ball = ballObject.AddComponent<Ball>();
		ThrowController thrower = ballObject.AddComponent<ThrowController>();
		SetField(thrower, "distance", 7f);
		Frames(1);
		ballObject.transform.position = new Vector3(-4, -1, 0);

		thrower.Recalculate();

		Assert.True(ball.GetVelocity().y > 0);
		// The game's own flight: followed until it falls back to the height it left from.
		float heightAtNet = float.NaN;
		Vector3 previous = ballObject.transform.position;
		Assert.True(StandIn.Host.RunUntil(() =>
		{
			Vector3 now = ballObject.transform.position;
			if (previous.x < 0.02f && now.x >= 0.02f) heightAtNet = now.y;
			bool landed = now.y <= -1 && ball.GetVelocity().y < 0;
			previous = now;
			return landed;
		}, 5));

		Assert.InRange(ballObject.transform.position.x, 2.8f, 3.2f);
		Assert.True(heightAtNet > 0.32f, "passes " + heightAtNet + " at the net");
	}

	[Fact]
	public void ThrowCloseToTheNetIsLiftedToClearIt()
	{
		GameObject ballObject = new GameObject("Ball");
		ballObject.transform.position = new Vector3(-1, -1, 0);
		ballObject.AddComponent<CircleCollider2D>();
		ballObject.AddComponent<Rigidbody2D>().isKinematic = true;
		Ball ball = ballObject.AddComponent<Ball>();
		ThrowController thrower = ballObject.AddComponent<ThrowController>();
		SetField(thrower, "distance", 2f);

		thrower.Recalculate();

		// By the projectile formula: the slowest throw to x = 1 would pass the net (0.02, 0.32) at
		// about -0.5, so the arc is raised to just clear it and still comes down at x = 1.
		Vector3 v = ball.GetVelocity();
		float g = -Physics2D.gravity.y;
		Func<float, float> heightAt = x => -1 + v.y * (x + 1) / v.x - g * Mathf.Pow((x + 1) / v.x, 2) / 2;
		Assert.Equal(-1f, heightAt(1f), 3);
		Assert.Equal(0.32f, heightAt(0.02f), 3);
	}
}
