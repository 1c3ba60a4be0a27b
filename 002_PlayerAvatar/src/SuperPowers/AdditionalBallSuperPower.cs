/*
 * Does all its work in the constructor: it spawns and launches one extra ball, raises the
 * power-used event and plays sounds. That is why it reports itself expired at once and has nothing
 * to dispose.
 */
using PlayerAvatar;

using UnityEngine;

namespace SuperPowers
{
    public class AdditionalBallSuperPower : ISuperPower
    {
        private Vector3 ballVelocity = new Vector3(7f, 7f, 0f);

        public bool Expired
        {
            get { return true; }
        }

        public SuperPower PowerType
        {
            get { return SuperPower.AdditionalBall; }
        }

        public AdditionalBallSuperPower(Player player, BallsManager ballsManager)
        {
            // A left-side player gives multiplier 1, so spawn position (-8, 1, 0) and velocity (7,
            // 7, 0); a right-side player gets (8, 1, 0) and (-7, 7, 0). The offset is assigned as
            // an absolute position.
            var sideMultipler = player.CourtSide == CourtSide.Left ? 1 : -1;
            var spawnPositionOffset = Vector3.right * 8f * -sideMultipler + Vector3.up;
            ballVelocity.Scale(new Vector3(sideMultipler, 1f, 1f));

            var ball = ballsManager.InstantiateBall();
            ball.HitBall(ballVelocity);
            ball.Transform.position = spawnPositionOffset;

            PlayerObservers.OnSuperPowerUsed.Rise(player);
            AudioController.instance.Play("snd_super_power_activate_standard");
            ball.PlaySpawnAdditionalBallSound();
        }

        public void Dispose()
        {
        }
    }
}
