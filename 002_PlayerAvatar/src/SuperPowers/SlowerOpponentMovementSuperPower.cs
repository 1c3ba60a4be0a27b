/*
 * A timed power that slows the opponent. The constructor adds one Modifier built from the amount
 * to both the opponent's ground and jump velocity. It also tints the opponent's skeleton, spawns
 * an effect bound to the opponent's bones, raises OnSuperPowerUsed and calls
 * SetBackgroundMusicSpeed(0.7, 0.5). Update counts down the duration and calls Dispose. Dispose
 * removes the same Modifier from both stats, restores white, destroys the effect and resets the
 * music. It is guarded by Expired, so the modifier is removed only once.
 */
using PlayerAvatar;
using Spine.Unity;
using UnityEngine;

namespace SuperPowers
{
    public class SlowerOpponentMovementSuperPower : ISuperPower, ITimedSuperPower
    {
        private const string SLOWER_MOVEMENT_PREFAB = "SuperPowers/SlowerMovementSuperPowerEffect";

        private bool _expired;
        private Player _opponent;
        /// <summary>
        /// The same instance goes on both stats, and removal depends on passing this reference
        /// back.
        /// </summary>
        private Modifier _movementModifier;
        private float _time;
        private GameObject _slowerMovementEffect;
        /// <summary>
        /// Makes sure the music reset happens at most once.
        /// </summary>
        private bool setToNormalMusic;

        public bool Expired
        {
            get
            {
                return _expired;
            }
        }

        public SuperPower PowerType
        {
            get
            {
                return SuperPower.SlowerOpponentMovement;
            }
        }

        public SlowerOpponentMovementSuperPower(Player player, Player opponent, float time, float amount)
        {
            _opponent = opponent;
            _time = time;
            _movementModifier = new Modifier(amount);
            _opponent.PlayerStatistics.groundVelocity.AddModifier(_movementModifier);
            _opponent.PlayerStatistics.jumpVelocity.AddModifier(_movementModifier);
            var slowerColor = new Color(0.6f, 0.6f, 1f);
            // Takes the first SkeletonAnimation under the opponent; Dispose uses the same lookup
            // to restore white.
            _opponent.GetComponentInChildren<SkeletonAnimation>().skeleton.SetColor(slowerColor);
            PlayerObservers.OnSuperPowerUsed.Rise(player);

            CreateSlowOpponentParticles();
            AudioController.instance.Play("snd_super_power_activate_slowing_up");
            AudioController.instance.SetBackgroundMusicSpeed(0.7f, 0.5f);
        }

        void SetBackgroundMusicSpeedToNormal()
        {
            if (!setToNormalMusic)
            {
                AudioController.instance.SetBackgroundMusicSpeed(1, 0.5f);
                setToNormalMusic = true;
            }
        }

        private void CreateSlowOpponentParticles()
        {
            var prefab = Resources.Load<GameObject>(SLOWER_MOVEMENT_PREFAB);
            if (prefab != null)
            {
                _slowerMovementEffect = GameObject.Instantiate(prefab, _opponent.transform);
                // Each bone follower in the effect is pointed at the opponent's skeleton so the
                // particles track its bones.
                var followers = _slowerMovementEffect.GetComponentsInChildren<BoneFollower>();
                foreach (var boneFollower in followers)
                {
                    boneFollower.skeletonRenderer = _opponent.Animator.SkeletonAnimation;
                }
            }
        }

        public void Update(float time)
        {
            if (Expired)
            {
                return;
            }

            _time -= time;
            // The check is strictly below zero, so a remaining time of exactly 0 lasts one more
            // frame.
            if (_time < 0f)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            if (!Expired)
            {
                _opponent.PlayerStatistics.groundVelocity.RemoveModifier(_movementModifier);
                _opponent.PlayerStatistics.jumpVelocity.RemoveModifier(_movementModifier);
                _opponent.GetComponentInChildren<SkeletonAnimation>().skeleton.SetColor(Color.white);
                // Cleared after both removals, which must happen before this.
                _movementModifier = null;
                if (_slowerMovementEffect != null)
                {
                    GameObject.Destroy(_slowerMovementEffect);
                }
                _expired = true;


                SetBackgroundMusicSpeedToNormal();
            }
        }
    }
}
