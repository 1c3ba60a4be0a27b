using UnityEngine;
using PlayerAvatar;

/// <summary>
/// Same test as the idle case, but with a 0.3 s window because the player is already moving.
/// </summary>
public class MoveToGroundAttackConditions : AIStateTransitConditions
{
	BallBehaviourComputations ballBehaviourComputations;
	PlayerAvatar.Player player;

	public float timeToBallCollision;

	public MoveToGroundAttackConditions(PlayerAvatar.Player player)
	{
		this.player = player;
		this.ballBehaviourComputations = new BallBehaviourComputations();
	}

	public bool CheckConditions()
	{
		Ball ball = this.player.GetIncomingBall();
		bool hasIncomingBall = (ball != null);
		if (hasIncomingBall)
		{
			if (IsBallGoingTowardsPlayer(ball)
				&& WillBallCollideInTime(ball)
				&& player.IsGrounded)
			{
				return true;
			}
		}
		return false;
	}


	bool IsBallGoingTowardsPlayer(Ball ball)
	{
		return ballBehaviourComputations.IsBallGoingTowardsPlayer(ball.GetVelocity(), player.CourtSide);
	}


	bool WillBallCollideInTime(Ball ball)
	{
		// The hand collider is looked up by name on every check, so the child must be called
		// exactly RightHandTracker.
		CapsuleCollider2D playerRightHand = player.transform.FindDeepChild("RightHandTracker").GetComponent<CapsuleCollider2D>();
	
		// This a time constraint, will prevent playes from running to ball and hit it with hand to aggressivly
		// The value has been acquired from experiments with player movement and is equal to "half" of speed of idle->move transition (which is only transition to move animation)
		// Example: wait until ball is at half of move speed gait... 
		float idleToScreenRefreshDiffrence = 0.3f; 

		timeToBallCollision = ballBehaviourComputations.GetTimeInWhichBallCollides(ball, playerRightHand);
		// Only collision times under 0.3 s pass; a larger value lets the AI swing earlier from
		// farther away.
		if (timeToBallCollision < idleToScreenRefreshDiffrence)
		{
			return true;
		}
		return false;
	}
}
