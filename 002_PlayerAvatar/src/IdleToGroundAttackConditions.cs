/*
 * Decides whether an idle AI player should switch to a ground attack. It needs an incoming ball
 * moving toward the player's court side, a predicted collision with the right-hand collider in
 * under 0.27 seconds, and a grounded player. The predicted time is left in the public
 * timeToBallCollision field.
 */
using UnityEngine;
using PlayerAvatar;

public class IdleToGroundAttackConditions : AIStateTransitConditions
{

	BallBehaviourComputations ballBehaviourComputations;
	PlayerAvatar.Player player;

	public float timeToBallCollision;

	public IdleToGroundAttackConditions(PlayerAvatar.Player player)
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
		// The hand collider is looked up by name on every check.
		CapsuleCollider2D playerRightHand = player.transform.FindDeepChild("RightHandTracker").GetComponent<CapsuleCollider2D>();
		float idleToScreenRefreshDiffrence = 0.27f;

		// Only this path writes timeToBallCollision, so it keeps its old value when there is no
		// incoming ball or the ball moves away.
		timeToBallCollision = ballBehaviourComputations.GetTimeInWhichBallCollides(ball, playerRightHand);
		if (timeToBallCollision < idleToScreenRefreshDiffrence)
		{
			return true;
		}
		return false;
	}
}
