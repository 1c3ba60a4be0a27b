/*
 * Decides whether an idle AI player should jump at the ball and, if so, when, writing timeToJump
 * as a side effect. UpdateBallComponent must supply the ball first; CheckConditions returns false
 * while none is set. It also needs zero vertical velocity, a jumpHeight stat of at least 10, the
 * ball heading toward the player's side, an opponent not updating a ball trajectory, and a
 * predicted moment when the ball enters a box around the air-attack trigger.
 */
using UnityEngine;
using PlayerAvatar;

public class IdleToJumpConditions : AIStateTransitConditions {
	PlayerAvatar.Player player;
	Ball ball;
	public float timeToJump;
    

    /// <summary>
    /// These bound the time to reach the top of a jump; the jumpHeight stat interpolates between
    /// them.
    /// </summary>
    float maxTimeToReachMaxHeight = 0.30f;
    float minTimeToReachMaxHeight = 0.15f;

    float minAvailableJumpHeight = 10f;
    
	BallBehaviourComputations ballBehaviourComputations;


	public IdleToJumpConditions(PlayerAvatar.Player player)
	{
		this.player = player;
		ballBehaviourComputations = new BallBehaviourComputations();
	}

    public void UpdateBallComponent(Ball ball)
    {
        this.ball = ball;
    }

	public bool CheckConditions()
	{
        if (ball == null)
            return false;

        // The conditions short-circuit in order, so IsBallGonnaBeWithinRect, which sets timeToJump
        // and draws debug lines, only runs when all earlier checks pass.
        if ((ball != null) &&
            (player.GetVelocity().y == 0) &&
			(player.PlayerStatistics.jumpHeight.Value >= minAvailableJumpHeight) &&
           (this.ballBehaviourComputations.IsBallGoingTowardsPlayer(this.ball.GetVelocity(), player.CourtSide)) &&
            IsBallGonnaBeWithinRect() &&
            !player.Opponent.IsBallTrajectoryUpdating)
        {
            return true;
        }
		return false;
	}

	bool IsBallGonnaBeWithinRect()
	{
		CapsuleCollider2D airAttackTrigger = this.player.BodyParts.GetBodyPartTracker(TriggerType.AirAttack).CapsuleCollider;
		// This allows AI to make adjustments and corrections for jump in the air
		Vector2 playerPosition = this.player.Position.ToVector2() + Vector2.up * 2f + airAttackTrigger.offset + Vector2.Scale(Vector2.up, airAttackTrigger.transform.localPosition.ToVector2());

		Rect jumpHitRect = new Rect();
		// Difference from player center: -0.45, 0.35
		jumpHitRect.xMin = playerPosition.x - 0.45f;
		jumpHitRect.xMax = playerPosition.x + 0.35f;
        // The vertical bounds sit 0.8 above and 1 below the raised reference point, and the height
        // ratio later measures from yMax.
        jumpHitRect.yMin = playerPosition.y + 0.8f;
        jumpHitRect.yMax = playerPosition.y - 1;

        Vector3 leftBotton = new Vector3(jumpHitRect.xMin, jumpHitRect.yMin, 0);
        Vector3 rightBotton = new Vector3(jumpHitRect.xMax, jumpHitRect.yMin, 0);
        Vector3 leftTop = new Vector3(jumpHitRect.xMin, jumpHitRect.yMax, 0);
        Vector3 rightTop = new Vector3(jumpHitRect.xMax, jumpHitRect.yMax, 0);

        // Outlines the box in the Scene view for two seconds on each check that gets this far.
        Debug.DrawLine(leftBotton, rightBotton, Color.red, 2f);
        Debug.DrawLine(leftBotton, leftTop, Color.red, 2f);
        Debug.DrawLine(rightBotton, rightTop, Color.red, 2f);
        Debug.DrawLine(leftTop, rightTop, Color.red, 2f);

        Vector2 ballPosition;
        float timeWhenBallIsWithinRect = this.ballBehaviourComputations.GetTimeWhenBallIsWithinRect(this.ball, jumpHitRect, out ballPosition);

        
        // An infinite time means the ball is never predicted to enter the box, so no jump is
        // planned.
        if (!float.IsInfinity(timeWhenBallIsWithinRect))
        {

            // For example, jumpHeight 11 gives a multiplier of 0.5 and a rise time of 0.15 + 0.15
            // × 0.5 = 0.225 s. The result is not clamped, so jumpHeight 14 gives 0.45 s.
            float rangeMultiplier = (player.PlayerStatistics.jumpHeight.Value - minAvailableJumpHeight) / 2;
            float timeToReachMaxHeight = minTimeToReachMaxHeight + (maxTimeToReachMaxHeight - minTimeToReachMaxHeight) * rangeMultiplier;

            float percentageHeight = (ballPosition.y - jumpHitRect.yMax) / (2.80f - 1f); // 2.80f - assumed max height for jump (2f) + radius of ball (0.5f) + distanceFromPlayerRect (0.3f)
            // The jump starts early by the share of rise time that matches the ball's height above
            // yMax. For example, a ball 0.9 above yMax gives 0.9 / 1.8 = 0.5 of the rise time.
            float delay = timeToReachMaxHeight * percentageHeight;
            // This can be negative when the delay is longer than the time until the ball arrives.
            this.timeToJump = timeWhenBallIsWithinRect - delay;
            return true;
        }
        return false;
	}
}
