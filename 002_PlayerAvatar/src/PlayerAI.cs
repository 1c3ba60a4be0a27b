/*
 * Drives an AI-controlled player through a chain of AIState objects. Update runs the current
 * state's OnStateUpdate every frame and switches when it returns a new state. A coroutine started
 * in Start calls CheckStateTransitConditions every 0.05 seconds. Start picks ServeAIState for the
 * left side and IdleAIState otherwise, then subscribes to game events that keep opponent-action
 * flags and a hit count for states to read. OnDisable removes those subscriptions.
 */
using PlayerAvatar;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public class PlayerAI : MonoBehaviour
{
	/// <summary>
	/// IdleToMoveConditions uses this as the half-width of the player's landing reach.
	/// </summary>
	public const float movementThreshold = 0.08f;

	private PlayerAvatar.Player player;
	private AIState state;

	[HideInInspector]
	public AIParameters AIParameters;

	public bool opponentDidUseAirAttack;
	public bool opponentDidServe;
	public int currentSuccessfulHits;
	public bool airAttackLobbed;

	private void Awake()
	{
		player = GetComponent<PlayerAvatar.Player>();
		// The superpower module is added and linked to the player fetched just above, so
		// GetComponent must run first.
		AddSuperPowerUsageController();
	}

	private void Start()
	{
		StartCoroutine(StateTransitConditionsUpdate());
		player.Stamina.StmainaModifier = 2f;

		// The left-side AI starts by serving and the other side starts idle.
		if (player.CourtSide == CourtSide.Left)
			SetState(new ServeAIState(GetComponent<PlayerAvatar.Player>()));
		else
			SetState(new IdleAIState(GetComponent<PlayerAvatar.Player>()));

		GameFlowObservers.OnBallHitFloor.Register(OnBallHitFloor);
		PlayerObservers.OnPlayerPositionSetToServe.Register(OnPlayerServe);
		PlayerObservers.OnPlayerAirAttackBallHit.Register(OnAirAttackBallHit);
		PlayerObservers.OnPlayerGroundBallHit.Register(OnGroundBallHit);
		PlayerObservers.OnPlayerLobbedAirAttack.Register(OnAirAttackLobbed);
	}

	private void AddSuperPowerUsageController()
	{
		AISuperpowerUsage AISuperpowerModule = gameObject.AddComponent<AISuperpowerUsage>();
		AISuperpowerModule.LinkPlayer(player);
	}

	private void OnDisable()
	{
		GameFlowObservers.OnBallHitFloor.Unregister(OnBallHitFloor);
		PlayerObservers.OnPlayerPositionSetToServe.Unregister(OnPlayerServe);
		PlayerObservers.OnPlayerAirAttackBallHit.Unregister(OnAirAttackBallHit);
		PlayerObservers.OnPlayerGroundBallHit.Unregister(OnGroundBallHit);
		PlayerObservers.OnPlayerLobbedAirAttack.Unregister(OnAirAttackLobbed);
	}

	void OnAirAttackBallHit(Player player, Ball ball)
	{
		// An opponent's air attack clears the serve and lob flags, while the AI's own air attack
		// counts as a successful hit.
		if (player.Id != this.player.Id)
		{
			opponentDidUseAirAttack = true;
			opponentDidServe = false;
			airAttackLobbed = false;
		}

		if (player.Id == this.player.Id)
		{
			currentSuccessfulHits += 1;
		}
	}

	void OnAirAttackLobbed(Player player, Ball ball)
	{
		if (player.Id != this.player.Id)
		{
			airAttackLobbed = true;
		}
	}

	void OnGroundBallHit(Player player, Ball ball)
	{
		if (player.Id != this.player.Id)
		{
			opponentDidUseAirAttack = false;
			opponentDidServe = false;
			airAttackLobbed = false;
		}

		if (player.Id == this.player.Id)
		{
			currentSuccessfulHits += 1;
		}
	}

	/// <summary>
	/// Any floor hit ends the rally, so the hit count starts again from zero.
	/// </summary>
	void OnBallHitFloor(Ball ball, Floor floor, Vector3 position)
	{
		currentSuccessfulHits = 0;
	}

	void OnPlayerServe(Player player)
	{
		// If this AI is the server it enters ServeAIState; otherwise it goes idle and records that
		// the opponent serves. Either way, the air-attack flag is cleared.
		if (player == GetComponent<PlayerAvatar.Player>())
			SetState(new ServeAIState(GetComponent<PlayerAvatar.Player>()));
		else
		{
			SetState(new IdleAIState(GetComponent<PlayerAvatar.Player>()));
			opponentDidServe = true;
		}

		opponentDidUseAirAttack = false;
	}

	public void SetState(AIState newState)
	{
		// A null state is ignored, so the current state keeps running.
		if (null == newState)
			return;

		if (state != null)
			state.OnStateExit();

		state = newState;
		// Parameters are passed before OnStateEnter, so a state can use them on entry.
		state.PassAIParameters(AIParameters);
		state.OnStateEnter();
	}

	void Update()
	{
		AIState newState = state.OnStateUpdate();
		if (newState != null)
		{
			SetState(newState);
		}
	}

	/// <summary>
	/// A state that holds movement input at zero and never asks for a transition.
	/// </summary>
	class FakeAIState : AIStateImplementation
	{
		public FakeAIState(Player player) : base(player)
		{
		}

		public override void CheckStateTransitConditions()
		{
		}

		public override void OnStateEnter()
		{
		}

		public override void OnStateExit()
		{
		}

		public override AIState OnStateUpdate()
		{
			Player.SetMovementInput(0);
			return null;
		}

		public override AIStateType StateType()
		{
			return AIStateType.Fake;
		}
	}

	IEnumerator StateTransitConditionsUpdate()
	{
		while (true)
		{
			if (state != null)
				state.CheckStateTransitConditions();
			// Transition checks run about twenty times a second, separately from the per-frame
			// state update.
			yield return new WaitForSeconds(0.05f);
		}
	}
}
