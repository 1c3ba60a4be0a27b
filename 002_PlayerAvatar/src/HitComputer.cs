/*
 * Turns a hit situation into a 2D ball velocity by asking a BallTrajectoryIterator built with the
 * angle and maximum magnitude limits given at construction. Each call builds a fresh iterator from
 * its arguments, so no state carries over between calls.
 */
using UnityEngine;

public class HitComputer
{
	float minHitAngle;
	float maxHitAngle;
	float maxHitMagnitude;
    float minHitMagnitude;
    
	public HitComputer(float minHitMagnitude, float maxHitMagnitude, float minHitAngle, float maxHitAngle)
	{
		this.minHitAngle = minHitAngle;
		this.maxHitAngle = maxHitAngle;
		this.maxHitMagnitude = maxHitMagnitude;
        this.minHitMagnitude = minHitMagnitude;
	}

	public Vector2 CalculateHitVelocity(Vector2 hitPosition, Vector2 netPosition, float gravityForce, Vector2 ballPosition, float hitDirection, float hitProgress)
	{
		BallTrajectoryIterator trajectoryIterator = new BallTrajectoryIterator(
			gravityForce,
			ballPosition,
			hitPosition,
			netPosition,
			minHitAngle,
			maxHitAngle,
			hitDirection,
			maxHitMagnitude
		);

		// The velocity is whatever the iterator finds for the given hit progress value.
		return trajectoryIterator.FindPossibleShotAtProgress(hitProgress);
	}

	public Vector2 CalculateBallVelocityAfterHit(Vector2 hitPosition, Vector2 netPosition, float gravityForce, Vector2 ballPosition, float hitDirection, float hitProgress, float angle)
	{
		BallTrajectoryIterator trajectoryIterator = new BallTrajectoryIterator(
			gravityForce,
			ballPosition,
			hitPosition,
			netPosition,
			minHitAngle,
			maxHitAngle,
			hitDirection,
			maxHitMagnitude
		);

		// Rotating Vector3.right by angle degrees about z gives a unit direction; for example, 90
		// points straight up. The speed the iterator finds for that same angle then scales it.
		Quaternion angleRotation = Quaternion.Euler(0, 0, angle);
		Vector3 direction = angleRotation * Vector3.right;

		return (Vector2)(direction * trajectoryIterator.FindVelocityAtAngle(angle));
	}
}
