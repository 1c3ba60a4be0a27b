/*
 * Bounces a ball off the net. When the ball's centre is at or above the net's top, the rebound's
 * sideways speed depends on how high it struck. Any other first contact uses a plain reflection,
 * and later contacts reuse the floor's settling rules.
 */
using UnityEngine;

public class PhysicCollisionBallNet : PhysicCollisionBallFloor
{
    private float minXVelocity = 1;
    private const float minNormalize = 0.1f;
    private const float maxNormalize = 1;

    public PhysicCollisionBallNet() : base()
    {

    }

    protected override void CalculateForcesOnFirstTouch(PhysicObjectBase obj1, PhysicObjectBase obj2)
    {
        var ball = obj1.GetCollider();
        var net = obj2.GetCollider();

        // If ball is on top of the net, calculate reflection 
        // with linear dependence to 'hit position' - closeness to net horizontal line, closer is lower.
        var yDiff = ball.bounds.center.y - net.bounds.max.y;
        if (yDiff >= 0 || Mathf.Approximately(yDiff, 0))
        {
            var ballHalfheight = ball.bounds.max.y - ball.bounds.center.y;
            // normalizedYDiff is 0 when the ball's centre is level with the net top and 1 when it
            // is a half-height above. Normalize then maps 0..1 onto 0.1..1, so a hit at 0 gives
            // 0.1 and a hit at 1 gives 1.
            var normalizedYDiff = maxNormalize * yDiff / ballHalfheight;

            var reflectVectWhenOnTop = Quaternion.Euler(obj2.GetTransform().rotation.eulerAngles) * new Vector3(1, 0);
            var newXVelocity = Normalize(normalizedYDiff, 0, 1, minNormalize, maxNormalize);

            var speedAfterReflect = new Vector3();
            var ballVelocity = obj1.GetVelocity();
            if (ballVelocity.y > 0)
            {
                speedAfterReflect = ballVelocity * obj2.GetBounciness();
            }
            else
            {
                speedAfterReflect = Vector3.Reflect(ballVelocity, reflectVectWhenOnTop) * obj2.GetBounciness();
            }

            // Example with an unrotated net, net bounciness 0.5, velocity (-4,-3) and the centre
            // level with the top: the reflection flips x, giving (2,-1.5). x becomes 0.1·2 = 0.2,
            // and the lost 1.8 is added to y, giving 0.3. Since 0.2 is below the minimum, x is
            // raised to 1, so the result is (1, 0.3).
            var verticalXVelocity = newXVelocity * speedAfterReflect.x;
            var verticalYVelocity = speedAfterReflect.y + Mathf.Abs(verticalXVelocity - speedAfterReflect.x);
            var verticalXVelocityAbs = Mathf.Abs(verticalXVelocity);
            // Mathf.Sign returns 1 for zero, so a zero x speed becomes +minXVelocity.
            if (verticalXVelocityAbs < minXVelocity || Mathf.Approximately(verticalXVelocityAbs, minXVelocity))
            {
                verticalXVelocity = Mathf.Sign(verticalXVelocity) * minXVelocity;
            }

            obj1.SetVelocity(new Vector3(verticalXVelocity, verticalYVelocity));
            return;
        }

        // Default reflect
        var reflectVect = Quaternion.Euler(obj2.GetTransform().rotation.eulerAngles) * new Vector3(0, 1);
        var newVelocity = Vector3.Reflect(obj1.GetVelocity(), reflectVect) * obj1.GetBounciness();

        obj1.SetVelocity(newVelocity);
    }

    private float Normalize(float x, float xmin, float xmax, float a, float b)
    {
        return a + (x - xmin) * (b - a) / (xmax - xmin);
    }
}
