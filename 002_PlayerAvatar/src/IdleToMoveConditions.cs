/*
 * Tells an idle AI player to start moving when it is grounded and the ball's predicted landing x
 * lies outside a band of PlayerAI.movementThreshold either side of it. The landing point is taken
 * where the ball falls to floor height plus the player's vertical center offset.
 * UpdateBallComponent supplies the ball; with none set, the ball counts as out of reach, so a
 * grounded player still passes.
 */
using UnityEngine;
using PlayerAvatar;

public class IdleToMoveConditions : AIStateTransitConditions
{
    PlayerAvatar.Player player;
    Ball ball;

    BallBehaviourComputations ballBehaviourComputations;

    public IdleToMoveConditions(PlayerAvatar.Player player)
    {
        this.player = player;
        this.ballBehaviourComputations = new BallBehaviourComputations();
    }

    public void UpdateBallComponent(Ball ball)
    {
        this.ball = ball;
    }
    
    public bool CheckConditions()
    {
        if (IsBallLandingPlaceOutsidePlayerReach() && player.IsGrounded)
        {
            return true;
        }
        return false;
    }

    bool IsBallLandingPlaceOutsidePlayerReach()
    {
        if (ball != null)
        {
            float landingPlaceX = this.ballBehaviourComputations.GetBallHorizontalPositionAtHeight(this.ball, player.Court.FloorHeight + player.VerticalCenterOffset);
            // Reach is PlayerAI.movementThreshold either side of the player's x.
            if (landingPlaceX >= player.transform.position.x - PlayerAI.movementThreshold &&
                landingPlaceX <= player.transform.position.x + PlayerAI.movementThreshold)
            {
                // The band is inclusive; for example, a player at x 3 stays put for landing x from
                // 2.92 to 3.08.
                return false;
            }
        }
        return true;
    }
}
