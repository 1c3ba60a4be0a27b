/*
 * Resolves a ball touching the floor. The first contact snaps the ball onto the floor's top and
 * bounces it, and each later contact zeroes small leftover speeds so the ball settles.
 */
using UnityEngine;

public class PhysicCollisionBallFloor : PhysicCollisionBase
{
    protected float sensitivyX;
    protected float sensitivyY;

    public PhysicCollisionBallFloor()
    {
        this.sensitivyX = 0.1f;
        this.sensitivyY = 0.1f;
    }

    /// <summary>
    /// obj1 must be a Ball, or the final cast throws. The floor's up axis, rotated with the floor,
    /// is the reflection normal, and the ball's own bounciness scales the result.
    /// </summary>
    protected override void CalculateForcesOnFirstTouch(PhysicObjectBase obj1, PhysicObjectBase obj2)
    {
        var transform = obj1.GetTransform();
        var collider = obj1.GetCollider();

        // Puts the ball's bottom exactly on the floor collider's top edge, so the ball does not
        // stay sunk into the floor after the bounce.
        transform.localPosition = new Vector3(
           transform.localPosition.x,
           obj2.GetCollider().bounds.max.y + (obj1.GetCollider().bounds.size.y / 2),
           transform.localPosition.z);

        var reflectVect = Quaternion.Euler(obj2.GetTransform().rotation.eulerAngles) * new Vector3(0, 1);

        var newVelocity = Vector3.Reflect(obj1.GetVelocity(), reflectVect) * obj1.GetBounciness();

        obj1.SetVelocity(newVelocity);

        ((Ball)obj1).OnTouchFloor();
    }



    /// <summary>
    /// For example, a vertical speed of 0.08 is under the 0.1 threshold, so both vertical speed and
    /// vertical acceleration become 0.
    /// </summary>
    protected override void CalculateForcesOnContinousTouch(PhysicObjectBase obj1, PhysicObjectBase obj2)
    {
        var velocity = obj1.GetVelocity();
        var velocityAbsY = Mathf.Abs(velocity.y);
        var velocityAbsX = Mathf.Abs(velocity.x);

        // Low velocity, prevent endless jumping
        if (velocityAbsY <= this.sensitivyY || Mathf.Approximately(velocityAbsY, sensitivyY))
        {
            obj1.SetVelocity(new Vector3(velocity.x, 0));
            obj1.SetAacceleration(new Vector3(obj1.GetAcceleration().x, 0));
        }

        // Low velocity, prevent constant rotation
        if (velocityAbsX <= this.sensitivyX || Mathf.Approximately(velocityAbsX, sensitivyX))
        {
            ((Ball)obj1).StopRotation();
        }
    }
}
