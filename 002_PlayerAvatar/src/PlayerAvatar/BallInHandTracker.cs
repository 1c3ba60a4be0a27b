/*
 * Finds, once at construction, the transform named "BallInHandOrigin" under the player via
 * FindDeepChild and exposes it; ServeOverheadState pins the held ball there.
 */
using UnityEngine;

namespace PlayerAvatar
{
    public class BallInHandTracker
    {
        Transform originPoint;

        public Transform OriginPoint
        {
            get { return originPoint; }
        }

        public BallInHandTracker(Transform playerTransform)
        {
            FindBallInHandOriginPoint(playerTransform);
        }

        private void FindBallInHandOriginPoint(Transform playerTransform)
        {
            originPoint = playerTransform.FindDeepChild("BallInHandOrigin");
        }

    }
}
