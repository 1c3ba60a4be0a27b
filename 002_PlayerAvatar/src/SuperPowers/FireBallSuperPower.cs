/*
 * An armed fireball power for one player. On creation it plays the activation sound, listens for
 * OnPlayerHitBall and attaches activator effects to the avatar's two hand bones. When that player
 * next hits a ball and is not in a disallowed state, it adds a FireBallController to the ball,
 * hands over the stun time and disposes itself. Dispose runs at most once: it unregisters, raises
 * OnSuperPowerUsed (which resets that player's loading bar), clears the player and destroys the
 * activators.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;
using System.Linq;
using PlayerAvatar;

namespace SuperPowers
{
    public class FireBallSuperPower : ISuperPower
    {
        private const string FIREBALL_ACTIVATOR_PREFAB = "SuperPowers/FireBallActivator";

        private readonly string[] followBones = { "hand_right", "hand_left" };

        private Player _player;
        private float _time;
        private bool _expired = false;

        private List<GameObject> fireBallActivators;
        /// <summary>
        /// The array is empty, so the state check in OnPlayerHitBall never blocks a hit.
        /// </summary>
        private AvatarStateType[] dissallowedStates = new AvatarStateType[0];

        public SuperPower PowerType
        {
            get
            {
                return SuperPower.FireBall;
            }
        }

        public bool Expired
        {
            get
            {
                return _expired;
            }
        }

        /// <summary>
        /// stunTime is forwarded to FireBallController, where it becomes the OnFireState duration.
        /// </summary>
        public FireBallSuperPower(Player targetPlayer, float stunTime)
        {
            _player = targetPlayer;
            _time = stunTime;

            PlayerObservers.OnPlayerHitBall.Register(OnPlayerHitBall);

            AudioController.instance.Play("snd_super_power_activate_standard");

            SpawnActivator();
        }

        private void OnPlayerHitBall(Player player, Ball ball)
        {
            if (Expired)
            {
                return;
            }

            if (player == _player && !dissallowedStates.Contains(player.PlayerStateType))
            {
                // Initialize must follow AddComponent so the controller has its owner and time
                // before the next hit event.
                var fireBallBehaviour = ball.gameObject.AddComponent<FireBallController>();
                fireBallBehaviour.Initialize(_player, _time);
                // Dispose sets _player to null, so it runs only after Initialize has used it.
                Dispose();
                AudioController.instance.Play("snd_super_power_fire_shoot_start");
            }
        }

        /// <summary>
        /// If the prefab is missing, fireBallActivators stays null, and Dispose checks for that.
        /// </summary>
        private void SpawnActivator()
        {
            var prefab = Resources.Load<BoneFollower>(FIREBALL_ACTIVATOR_PREFAB);
            if (prefab == null)
            {
                return;
            }

            fireBallActivators = new List<GameObject>();
            for (int i = 0; i < followBones.Length; ++i)
            {
                // One activator is created per followBones entry, parented to the player and
                // following that bone's position and rotation.
                var boneFollower = GameObject.Instantiate(prefab, _player.transform);
                boneFollower.skeletonRenderer = _player.Animator.SkeletonAnimation;
                boneFollower.followBoneRotation = true;
                boneFollower.SetBone(followBones[i]);
                fireBallActivators.Add(boneFollower.gameObject);
            }
        }

        public void Dispose()
        {
            if (Expired)
            {
                return;
            }

            PlayerObservers.OnPlayerHitBall.Unregister(OnPlayerHitBall);
            // It is raised here rather than at activation, so the power counts as used only once
            // the shot is made.
            PlayerObservers.OnSuperPowerUsed.Rise(_player);
            _expired = true;
            _player = null;
            if (fireBallActivators != null)
            {
                foreach (var go in fireBallActivators)
                {
                    GameObject.Destroy(go);
                }
            }
        }
    }
}
