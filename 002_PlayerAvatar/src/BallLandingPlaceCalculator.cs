/*
 * Predicts ball motion with a stepwise simulation using Time.fixedDeltaTime. Each step adds
 * gravity, scaled by ballGravitationModifier, to the velocity, then moves the position by the new
 * velocity. Callers must set the modifier before each query, as BallBehaviourComputations does.
 * Queries stop at a target height, an elapsed time, a collider or a rect. The collider and rect
 * searches give up once the ball falls to y = -2.
 */
using UnityEngine;

public class BallLandingPlaceCalculator
{
    public float ballGravitationModifier;

    public float ApproximateBallHorizontalPosition(Vector2 ballPosition, Vector2 velocity, float heightToReach)
    {
        Vector2 simulatedBallPos = ballPosition;
        Vector2 simulatedVelocity = velocity;
        // Without horizontal motion or gravity the current x is returned, also avoiding a loop
        // that would never end when nothing falls.
        if (velocity.x == 0 || ballGravitationModifier == 0)
        {
            return ballPosition.x;
        }
        
        // The do-while always takes at least one step, so a ball already below the height still
        // moves once before its x is returned.
        do
        {
            simulatedVelocity += Physics2D.gravity * ballGravitationModifier * Time.fixedDeltaTime;
            simulatedBallPos += simulatedVelocity * Time.fixedDeltaTime;
        } while (simulatedBallPos.y > heightToReach);

        return simulatedBallPos.x;
    }
    
    public float ApproximateTimeBallCollidesWith(Vector2 ballPosition, Vector2 velocity, Collider2D collider)
    {
        if (ballGravitationModifier == 0)
        {
            // Without gravity the ball is treated as never reaching the collider.
            return float.MaxValue;
        }
        
        Vector2 simulatedBallPos = ballPosition;
        Vector2 simulatedVelocity = velocity;
        // Time is added after the overlap test, so a hit on the first step reports 0. With a step
        // of 0.02, a hit on the third step reports 0.04.
        float simulatedTime = 0;
        float simulationStep = Time.fixedDeltaTime;
        while (simulatedBallPos.y > -2f)
        {
            simulatedVelocity += Physics2D.gravity * ballGravitationModifier * simulationStep;
            simulatedBallPos += simulatedVelocity * simulationStep;

            if (collider.OverlapPoint(simulatedBallPos))
            {
                Debug.DrawLine(simulatedBallPos.ToVector3(), simulatedBallPos.ToVector3() + Vector3.down * 0.25f, Color.red, 1f);
                return simulatedTime;
            }
            
            simulatedTime += simulationStep;
        }

        // If the ball drops to -2 first, the elapsed simulated time is returned, not a marker
        // value.
        return simulatedTime; // out of simulation
    }

    public Vector2 ApproximateBallPositionInTime(Vector2 currentBallPosition, Vector2 velocity, float time)
    {
        if (ballGravitationModifier == 0)
        {
            return currentBallPosition;
        }
        
        Vector2 simulatedBallPos = currentBallPosition;
        Vector2 simulatedVelocity = velocity;
        float simulatedTime = 0;
        // At least one step runs, so even time 0 advances the ball once, and the end point can
        // overshoot the requested time by up to one step.
        do
        {
            simulatedVelocity += Physics2D.gravity * ballGravitationModifier * Time.fixedDeltaTime;
            simulatedBallPos += simulatedVelocity * Time.fixedDeltaTime;
            simulatedTime += Time.fixedDeltaTime;
        } while (simulatedTime < time);

        return simulatedBallPos;
    }

    public float ApproximateTimeWhenBallIsWithinRect(Vector2 ballPosition, Vector2 velocity, Rect rect)
    {
        if (ballGravitationModifier == 0)
        {
            return float.PositiveInfinity;
        }
        
        Vector2 simulatedBallPos = ballPosition;
        Vector2 simulatedVelocity = velocity;
        float simulatedTime = 0;
        float simulationStep = Time.fixedDeltaTime;
        while (simulatedBallPos.y > -2f)
        {
            simulatedVelocity += Physics2D.gravity * ballGravitationModifier * simulationStep;
            simulatedBallPos += simulatedVelocity * simulationStep;

            // allowInverse true also accepts rects with negative width or height.
            if (rect.Contains(simulatedBallPos, true))
            {
                return simulatedTime;
            }
            
            simulatedTime += simulationStep;
        }

        return float.PositiveInfinity; // out of simulation
    }
}
