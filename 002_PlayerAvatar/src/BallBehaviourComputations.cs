/*
 * Lets callers predict a ball's path from a Ball object by wrapping one
 * BallLandingPlaceCalculator. Before each simulation, a method copies the ball's current gravity
 * modifier into the calculator, then simulates from the ball's present position and velocity. It
 * can also tell whether a ball is moving toward a given court side.
 */
using UnityEngine;

public class BallBehaviourComputations
{
    private BallLandingPlaceCalculator ballLandingPlaceCalculator;
    
    public BallBehaviourComputations()
    {
        ballLandingPlaceCalculator = new BallLandingPlaceCalculator();
    }

    /// <summary>
    /// Gives the x the ball reaches when it first drops to the given height, or its current x when
    /// it has no horizontal motion or no gravity.
    /// </summary>
    public float GetBallHorizontalPositionAtHeight(Ball ball, float height)
    {
        ballLandingPlaceCalculator.ballGravitationModifier = ball.GetGravitationModifier();
        return ballLandingPlaceCalculator.ApproximateBallHorizontalPosition(ball.Transform.position, ball.GetVelocity(), height);
    }

    public float GetTimeInWhichBallCollides(Ball ball, Collider2D collider)
    {
        ballLandingPlaceCalculator.ballGravitationModifier = ball.GetGravitationModifier();
        return ballLandingPlaceCalculator.ApproximateTimeBallCollidesWith(ball.Transform.position, ball.GetVelocity(), collider);
    }

    public Vector2 GetBallPositionInTime(Ball ball, float time)
    {
        ballLandingPlaceCalculator.ballGravitationModifier = ball.GetGravitationModifier();
        return ballLandingPlaceCalculator.ApproximateBallPositionInTime(ball.Transform.position, ball.GetVelocity(), time);
    }
    
    public float GetTimeWhenBallIsWithinRect(Ball ball, Rect attackRange)
    {
        ballLandingPlaceCalculator.ballGravitationModifier = ball.GetGravitationModifier();
        return ballLandingPlaceCalculator.ApproximateTimeWhenBallIsWithinRect(ball.Transform.position, ball.GetVelocity(), attackRange);
    }
    
    /// <summary>
    /// Also gives the predicted position at the entry time. When the ball never enters the rect,
    /// the time is infinite and the point is Vector2.zero.
    /// </summary>
    public float GetTimeWhenBallIsWithinRect(Ball ball, Rect attackRange, out Vector2 collisionPoint)
    {
        ballLandingPlaceCalculator.ballGravitationModifier = ball.GetGravitationModifier();
        float timeInWhichBallCollides = ballLandingPlaceCalculator.ApproximateTimeWhenBallIsWithinRect(ball.Transform.position, ball.GetVelocity(), attackRange);
        if (float.IsInfinity(timeInWhichBallCollides) == false)
        {
            // This is a second simulation from the start, run up to the time the first one found.
            collisionPoint = ballLandingPlaceCalculator.ApproximateBallPositionInTime(ball.Transform.position, ball.GetVelocity(), timeInWhichBallCollides);
        }
        else
        {
            collisionPoint = Vector2.zero;
        }

        return timeInWhichBallCollides;
    }

    /// <summary>
    /// A player on the left is approached by negative x velocity and one on the right by positive
    /// x. Zero velocity, or any other side value, gives false.
    /// </summary>
    public bool IsBallGoingTowardsPlayer(Vector2 ballVelocity, CourtSide playerCourtSide)
    {
        if (playerCourtSide == CourtSide.Left)
        {
            if (ballVelocity.x < 0)
                return true;
            else
                return false;
        }
        else if (playerCourtSide == CourtSide.Right)
        {
            if (ballVelocity.x > 0)
                return true;
            else
                return false;
        }

        return false;
    }
}
