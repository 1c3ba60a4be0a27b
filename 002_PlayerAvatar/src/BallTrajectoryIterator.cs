/*
 * Searches launch angles for a shot that starts at the ball position, passes through the hit
 * position and rises above the net, and returns the launch velocity as a vector. The constructor
 * fixes gravity, the three positions, the angle range, the direction sign and the speed cap.
 * FindPossibleShotAtProgress tests the range in 2-degree steps and keeps each angle whose required
 * speed is finite, within the cap and clears the net. It then picks one of the kept shots by a
 * progress value. If no angle qualifies, it scans up to 20 degrees past the maximum and takes the
 * first angle that passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallTrajectoryIterator
{
    private Vector3 ballPosition;
    private Vector2 hitPosition;
    private Vector2 netPosition;
    private float shotAngle;
    private float shotVelocity;
    private float gravityForce;
    private float hitDirection;
    private float minHitAngle;
    private float maxHitAngle;
    private float maxHitMagnitude;

    public BallTrajectoryIterator(float gravityForce, Vector3 ballPosition, Vector2 hitPosition, Vector2 netPosition, float minHitAngle, float maxHitAngle, float hitDirection, float maxHitMagnitude)
    {
        this.ballPosition = ballPosition;
        this.gravityForce = gravityForce;
        this.hitPosition = hitPosition;
        this.netPosition = netPosition;
        this.minHitAngle = minHitAngle;
        this.maxHitAngle = maxHitAngle;
        this.hitDirection = hitDirection;
        this.maxHitMagnitude = maxHitMagnitude;
    }

    public Vector2 FindPossibleShotAtProgress(float hitProgress)
    {
        List<Vector2> possibleTrajectories = new List<Vector2>();

        // The step is 2 degrees and includes the end value when it is reached, so a range of 20 to
        // 30 tests 20, 22, 24, 26, 28 and 30.
        for (float currAngle = minHitAngle; currAngle <= maxHitAngle; currAngle += 2)
        {
            float angle = currAngle;
            // A negative direction mirrors the angle across the vertical, so 30 becomes 150 and
            // the shot heads toward negative x.
            if (hitDirection < 0)
            {
                angle = 180 - angle;
            }

            float velocity = FindVelocityAtAngle(angle);

            // The speed is NaN when the angle is too flat for the velocity formula's denominator
            // to be positive, and infinite when that denominator is zero.
            if (!(float.IsNaN(velocity) ||
                float.IsInfinity(velocity) ||
                !IsVelocityInRange(velocity) ||
                !IsTrajectoryClearingNet(velocity, angle)))
            {
                // The unit right vector is turned by the angle about z, then scaled by the speed.
                Vector3 direction = Quaternion.Euler(0, 0, angle) * Vector3.right;
                possibleTrajectories.Add(direction * velocity);
            }
        }

        if (possibleTrajectories.Count > 0)
        {
            // Progress picks among the kept shots in angle order. With 4 shots, progress 0.5 gives
            // round(2) - 1 = 1 and progress 1 gives 3, the last shot. Progress 0 gives -1, which
            // is raised to 0.
            int index = Mathf.RoundToInt(hitProgress * possibleTrajectories.Count) - 1;
            if (index < 0)
            {
                index = 0;
            }

            return possibleTrajectories[index];
        }
        else
        {
            return FindFirstPossibleShotWithingAngles(maxHitAngle, maxHitAngle + 20);
        }
    }

    private Vector2 FindFirstPossibleShotWithingAngles(float minAngle, float maxAngle)
    {
        for (float currAngle = minAngle; currAngle <= maxAngle; currAngle += 2)
        {
            float angle = currAngle;
            if (hitDirection < 0)
                angle = 180 - angle;

            float velocity = FindVelocityAtAngle(angle);

            if (!(float.IsNaN(velocity) ||
                    float.IsInfinity(velocity) ||
                    !IsVelocityInRange(velocity) ||
                    !IsTrajectoryClearingNet(velocity, angle)))
            {
                Vector3 direction = Quaternion.Euler(0, 0, angle) * Vector3.right;
                return direction * velocity;
            }
        }

        return GetDefaultTrajectory();
    }

    private Vector2 GetDefaultTrajectory()
    {
        // Returned when no angle qualifies, so both components are negative infinity.
        return Vector2.negativeInfinity;
    }

    private bool IsVelocityInRange(float velocity)
    {
        if (velocity <= maxHitMagnitude)
        {
            return true;
        }
        return false;
    }

    private bool IsTrajectoryClearingNet(float velocity, float angle)
    {
        // Heights are measured from the ball. The arc's height at the net's x offset must be
        // strictly greater than the net's height offset.
        float distanceX = netPosition.x - ballPosition.x;

        float netHeightAtDistance = GetHeightAtDistance(distanceX, velocity, angle);
        float netHeight = netPosition.y - ballPosition.y;
        if (netHeightAtDistance > netHeight)
        {
            return true;
        }
        return false;
    }

    public float FindVelocityAtAngle(float angle)
    {
        float distanceX = hitPosition.x - ballPosition.x;
        float distanceY = hitPosition.y - ballPosition.y;
        angle = Mathf.Deg2Rad * angle;

        // This is the projectile equation solved for speed, v² = g·x² / (x·sin2θ − 2y·cos²θ). With
        // x = 4, y = 0, g = 10 and θ = 45°, it gives sqrt(160 / 4), about 6.32.
        return Mathf.Sqrt((distanceX * distanceX * gravityForce) / (distanceX * Mathf.Sin(2 * angle) - 2f * distanceY * Mathf.Cos(angle) * Mathf.Cos(angle)));
    }

    private float GetHeightAtDistance(float distance, float velocity, float angle)
    {
        angle = Mathf.Deg2Rad * angle;
        // Standard projectile height at a horizontal distance: x·tanθ − g·x² / (2v²cos²θ).
        return Mathf.Tan(angle) * distance - ((gravityForce / (2f * velocity * velocity * Mathf.Cos(angle) * Mathf.Cos(angle))) * distance * distance);
    }
}
