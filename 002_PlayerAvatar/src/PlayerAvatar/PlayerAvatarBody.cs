/*
 * Holds the avatar's velocity and adds gravity to it each frame. It turns the velocity into a
 * position offset for Player.Move and forwards ground queries to the GroundChecker.
 */
using UnityEngine;

namespace PlayerAvatar
{
    internal class PlayerAvatarBody
    {
        GroundChecker groundChecker;

        Vector2 velocity = Vector2.zero;
        float gravityScale = 1f;

        public PlayerAvatarBody(GroundChecker groundChecker)
        {
            this.groundChecker = groundChecker;
        }

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public float GravityScale { get { return gravityScale; } }

        public bool IsGrounded
        {
            get { return groundChecker.IsGrounded(); }
        }

        public float GroundDistance
        {
            get { return groundChecker.GroundDistance(); }
        }

        public void Update(Player mover)
        {
            Vector2 gravityForce = GravityScale * Physics2D.gravity * Time.deltaTime;
            Velocity += gravityForce;

            // Falling onto ground keeps only the horizontal velocity. With gravity -9.81 and a
            // 0.02 s frame, each airborne frame adds about -0.2 to y.
            if (Velocity.y < 0 && groundChecker.IsGrounded())
            {
                Velocity *= Vector2.right;
            }

            Vector3 offset = (Velocity * Time.deltaTime).ToVector3();
            mover.Move(offset);
        }

        public void PutOnGround(Player mover)
        {
            float groundDistance = groundChecker.GroundDistance();

            // Drops by exactly the measured gap, so the avatar ends at the checker's standing
            // height.
            mover.Move(Vector3.down * groundDistance);
        }
    }
}
