/*
 * Casts rays straight down against the "Ground" layer to report standing and height, with
 * groundDistance as the standing height.
 */
using UnityEngine;

namespace PlayerAvatar
{
    public class GroundChecker : MonoBehaviour
    {
        Transform bodyTransform;

        [SerializeField]
        float groundDistance;

        LayerMask layerMask;

        void Awake()
        {
            bodyTransform = transform;
            layerMask = LayerMask.GetMask(new string[1] { "Ground" });
        }

        public bool IsGrounded()
        {
            // Only 0.5 units are probed, so a groundDistance above 0.5 behaves like 0.5.
            RaycastHit2D hit = Physics2D.Raycast(bodyTransform.position, Vector2.down, 0.5f, layerMask);

            return hit.collider != null && hit.distance <= groundDistance;
        }

        public float GroundDistance()
        {
            RaycastHit2D hit = Physics2D.Raycast(bodyTransform.position, Vector2.down, 100, layerMask);

            // With groundDistance 0.1 and ground 0.4 below, this returns 0.3. The result is
            // negative when the object is closer than groundDistance, and float.MaxValue when no
            // ground lies within 100 units.
            return hit.collider == null ? float.MaxValue : hit.distance - groundDistance;
        }
    }
}
