/*
 * An armed vanishing-ball power for one player. The constructor registers for OnPlayerHitBall,
 * plays the activation sound and attaches activator effects to both hand bones. When that player
 * next hits a ball, it adds a VanishingBallController to that ball with the vanishing time and
 * minimum alpha, then disposes. Dispose runs at most once: it raises OnSuperPowerUsed for the
 * player, which resets their loading bar, unregisters, clears the player and destroys the
 * activators.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

using PlayerAvatar;

namespace SuperPowers
{
    public class VanishingBallSuperPower : ISuperPower
    {
        private const string VANISHINGBALL_ACTIVATOR_PREFAB = "SuperPowers/VanishingBallActivator";

        private readonly string[] followBones = { "hand_right", "hand_left" };
        private Player _player;
        private float _vanishingTime;
        /// <summary>
        /// Passed to the controller as its minimum alpha.
        /// </summary>
        private float _invisibleValue;
        private bool _expired = false;

        private List<GameObject> vanishingBallActivators;

        public VanishingBallSuperPower(Player player, float vanishingTime, float invisibleValue)
        {
            _vanishingTime = vanishingTime;
            _invisibleValue = invisibleValue;
            _player = player;

            PlayerObservers.OnPlayerHitBall.Register(OnPlayerHitBall);

            AudioController.instance.Play("snd_super_power_activate_standard");

            SpawnActivator();
        }

        private void OnPlayerHitBall(PlayerAvatar.Player player, Ball ball)
        {
            if (Expired)
            {
                return;
            }

            // Unlike the fireball power, the player's state is not checked here.
            if (player == _player)
            {
                // Initialize runs after Awake, which AddComponent triggers, so the overlay already
                // exists when the vanishing time and minimum alpha are set.
                ball.gameObject.AddComponent<VanishingBallController>().Initialize(_vanishingTime, _invisibleValue);
                // Dispose sets _player to null, so it comes after every use of it.
                Dispose();
                AudioController.instance.Play("snd_super_power_dissapearing_ball_on_shoot");
            }
        }

        /// <summary>
        /// If the prefab is missing, vanishingBallActivators stays null, and Dispose checks for
        /// that.
        /// </summary>
        private void SpawnActivator()
        {
            var prefab = Resources.Load<BoneFollower>(VANISHINGBALL_ACTIVATOR_PREFAB);
            if (prefab == null)
            {
                return;
            }

            vanishingBallActivators = new List<GameObject>();
            for (int i = 0; i < followBones.Length; ++i)
            {
                var boneFollower = GameObject.Instantiate(prefab, _player.transform);
                boneFollower.skeletonRenderer = _player.Animator.SkeletonAnimation;
                boneFollower.followBoneRotation = true;
                boneFollower.SetBone(followBones[i]);
                vanishingBallActivators.Add(boneFollower.gameObject);
            }
        }

        public void Dispose()
        {
            if (Expired)
            {
                return;
            }
            // Raised here rather than at activation, so the loading bar resets only when the shot
            // is made.
            PlayerObservers.OnSuperPowerUsed.Rise(_player);
            PlayerObservers.OnPlayerHitBall.Unregister(OnPlayerHitBall);
            _expired = true;
            _player = null;
            if (vanishingBallActivators != null)
            {
                foreach (var go in vanishingBallActivators)
                {
                    GameObject.Destroy(go);
                }
            }
        }


        public SuperPower PowerType
        {
            get
            {
                return SuperPower.VanishingBall;
            }
        }

        public bool Expired
        {
            get
            {
                return _expired;
            }
        }
    }
}
