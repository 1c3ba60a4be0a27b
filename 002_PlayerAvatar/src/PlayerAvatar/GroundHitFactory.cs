/*
 * Chooses a bottom or top ground hit state from where the incoming ball will be in 0.1 seconds.
 */
using UnityEngine;

namespace PlayerAvatar
{
    internal class GroundHitFactory
    {
        public static AvatarState GetGroundHitState(Player player)
        {
            Ball incomingBall = player.GetIncomingBall();

            if (incomingBall == null)
            {
                return new GroundTopHitState(player);
            }

            // This is a straight-line guess without gravity: y 1.0 moving at -3 gives 0.7, so a
            // zone line at 0.8 picks the bottom state.
            Vector3 predictedBallPosition = incomingBall.Transform.position + incomingBall.GetVelocity() * 0.1f;

            if (predictedBallPosition.y <= player.BottomHitZoneOffset.y)
            {
                return new GroundBottomHitState(player);
            }

            return new GroundTopHitState(player);
        }
    }
}
