/*
 * Speeds a player up for a set time. One shared modifier is added to both ground and jump
 * velocity, a particle effect is attached to the player and the background music is sped up.
 * Update counts the time down, and Dispose reverses all three once.
 */
using UnityEngine;

namespace SuperPowers
{
    public class FasterMovementSuperPower : ISuperPower
    , ITimedSuperPower
    {
        private const string FASTER_MOVEMENT_PREFAB = "SuperPowers/FasterMovementSuperPowerEffect";

        private bool _expired;
        private float _time;
        private PlayerAvatar.Player _player;
        private PlayerAvatar.Modifier _movementAccelerationModifier;
        private GameObject _fasterMovementParticles;

        private bool setToNormalMusic = false;

        public bool Expired
        {
            get { return _expired; }
        }

        public SuperPower PowerType
        {
            get { return SuperPower.FasterMovement; }
        }

        public FasterMovementSuperPower(PlayerAvatar.Player player, float time, float amount)
        {
            _time = time;
            _player = player;

            _movementAccelerationModifier = new PlayerAvatar.Modifier(amount);
            // The same Modifier instance goes to both statistics, and Dispose must remove that
            // exact instance from each.
            player.PlayerStatistics.groundVelocity.AddModifier(_movementAccelerationModifier);
            player.PlayerStatistics.jumpVelocity.AddModifier(_movementAccelerationModifier);

            PlayerAvatar.PlayerObservers.OnSuperPowerUsed.Rise(player);

            CreateFasterMovementParticles();

            AudioController.instance.Play("snd_super_power_activate_speed_up");
            // The matching call in SetBackgroundMusicSpeedToNormal restores speed 1 with the same
            // second argument.
            AudioController.instance.SetBackgroundMusicSpeed(1.3f, 0.5f);
        }

        private void SetBackgroundMusicSpeedToNormal()
        {
            if (!setToNormalMusic)
            {
                AudioController.instance.SetBackgroundMusicSpeed(1f, 0.5f);
                setToNormalMusic = true;
            }
        }

        private void CreateFasterMovementParticles()
        {
            var fasterMovementParticlesPrefab = Resources.Load<GameObject>(FASTER_MOVEMENT_PREFAB);
            // A missing prefab just skips the effect, and Dispose checks the reference before
            // destroying it.
            if (fasterMovementParticlesPrefab != null)
            {
                _fasterMovementParticles = GameObject.Instantiate(fasterMovementParticlesPrefab, _player.transform);
            }
        }

        public void Update(float time)
        {
            if (Expired)
            {
                return;
            }

            _time -= time;
            // This is the same countdown as the other timed powers: expiry happens once the
            // remaining time falls below zero.
            if (_time < 0f)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            // The expired guard makes repeat calls do nothing, so Update and an outside Dispose
            // can both reach it.
            if (!Expired)
            {
                _player.PlayerStatistics.groundVelocity.RemoveModifier(_movementAccelerationModifier);
                _player.PlayerStatistics.jumpVelocity.RemoveModifier(_movementAccelerationModifier);
                _movementAccelerationModifier = null;

                if (_fasterMovementParticles != null)
                    GameObject.Destroy(_fasterMovementParticles);

                _expired = true;
                SetBackgroundMusicSpeedToNormal();
            }
        }
    }
}
