/*
 * Tracks one player's super power bar from 0 to 1, filling only between round start and round stop
 * events. After an OnSuperPowerUsed event for that player, the bar drops to 0 and waits one
 * second. Then elapsed time, scaled by superPowerRestoreSpeed, builds up toward the cooldown. Each
 * change is broadcast through OnPlayerSuperPowerLoading, and OnPlayerSuperPowerFilled fires on
 * reaching 1. InitializeSuperPowerLoadingController must run first, since it sets the target and
 * registers the listeners that OnDestroy removes; the owner calls UpdatePowerProgress each frame.
 */
using UnityEngine;
using PlayerAvatar;

namespace SuperPowers
{
    public class SuperPowerLoadingController : MonoBehaviour
    {
        private Player _target;
        private float _fillProgress;
        private float _recoveryTime;
        private float _cooldown;
        private float _recoveryDelay;
        private bool _roundActive;

        public bool IsReady
        {
            get
            {
                // An exact compare works because SetProgress clamps progress to 1.
                return _fillProgress == 1;
            }
        }

        public void InitializeSuperPowerLoadingController(Player player, float cooldown)
        {
            _target = player;
            _cooldown = cooldown;

            PlayerObservers.OnSuperPowerUsed.Register(OnPowerUsed);

            GameFlowObservers.OnRoundStarted.Register(OnRoundStarted);
            GameFlowObservers.OnRoundStopped.Register(OnRoundStopped);

            SetProgress(0);
        }

        private void OnPowerUsed(Player player)
        {
            if (player != _target)
                return;

            SetProgress(0);
            _recoveryTime = 0;
            // A one-second pause, counted down only while a round is active.
            _recoveryDelay = 1;
        }

        public void UpdatePowerProgress(float time)
        {
            if (!_roundActive)
                return;

            if (_fillProgress == 1)
                return;

            if (_recoveryDelay > 0)
            {
                _recoveryDelay -= time;
                return;
            }

            // For example, cooldown 10 and restore speed 2 fill the bar after 5 s of active round,
            // once the delay has passed.
            _recoveryTime += time * _target.PlayerStatistics.superPowerRestoreSpeed.Value;
            float progress = _recoveryTime / _cooldown;
            SetProgress(progress);

            // Fires once per fill, since the early return at 1 stops updates until the next reset.
            if (_fillProgress == 1)
            {
                PlayerObservers.OnPlayerSuperPowerFilled.Rise(_target);
            }
        }

        private void SetProgress(float progress)
        {
            _fillProgress = Mathf.Clamp(progress, 0, 1);
            PlayerObservers.OnPlayerSuperPowerLoading.Rise(_target, _fillProgress);
        }

        public void OnDestroy()
        {
            PlayerObservers.OnSuperPowerUsed.Unregister(OnPowerUsed);
            GameFlowObservers.OnRoundStarted.Unregister(OnRoundStarted);
            GameFlowObservers.OnRoundStopped.Unregister(OnRoundStopped);
        }

        private void OnRoundStopped()
        {
            _roundActive = false;
        }

        private void OnRoundStarted()
        {
            _roundActive = true;
        }
    }
}
