/*
 * Arms the player's next ball hit to spawn decoys. The constructor registers for hit events, plays
 * the activation sound and attaches activator objects to both hands. When that player hits a ball,
 * copies spawn at the ball's position with changed vertical speed. Dispose then unregisters,
 * raises the used event, drops the player reference and destroys the activators, and until then
 * Expired stays false.
 */
using System.Collections.Generic;
using System.Linq;

using PlayerAvatar;

using Spine.Unity;

using UnityEngine;

namespace SuperPowers
{
    public class FakeBallsSuperPower : ISuperPower
    {
        private const string FAKEBALL_ACTIVATOR_PREFAB = "SuperPowers/FakeBallsActivator";
        private const string FAKE_BALL_PREFAB = "SuperPowers/FakeBall";
        private readonly string[] followBones = {"hand_right", "hand_left"};

        private int _count = 1;
        private Player _player;
        private bool _expired;
        /// <summary>
        /// This is empty, so no player state blocks the trigger.
        /// </summary>
        private AvatarStateType[] dissallowedStates = new AvatarStateType[] { };
        private float _duration = 1;
        private List<GameObject> fakeBallActivators;

        public bool Expired
        {
            get { return _expired; }
        }

        public SuperPower PowerType
        {
            get { return SuperPower.FakeBalls; }
        }

        public FakeBallsSuperPower(Player targetPlayer, int count, float duration)
        {
            _player = targetPlayer;
            _count = count;
            _duration = duration;
            PlayerObservers.OnPlayerHitBall.Register(OnPlayerHitBall);
            AudioController.instance.Play("snd_super_power_activate_standard");
            SpawnActivator();
        }

        private void OnPlayerHitBall(Player player, Ball ball)
        {
            if (Expired)
                return;

            // Hits by other players are ignored, and the power stays armed for its own player.
            if (player == _player && !dissallowedStates.Contains(player.PlayerStateType))
            {
                Vector3 targetBallVelocity = ball.GetVelocity();
                Vector3 ballPosition = ball.Transform.position;
                
                CreateFakeBalls(targetBallVelocity, ballPosition);
                // Disposing after the first qualifying hit makes the power one-shot, and the
                // expired check above drops any later events.
                Dispose();
                
                AudioController.instance.Play("snd_super_power_fake_ball_multiplicate");
            }
        }

        private void CreateFakeBalls(Vector3 targetBallVelocity, Vector3 ballPosition)
        {
            FakeBallsController fakeBallPrefab = Resources.Load<FakeBallsController>(FAKE_BALL_PREFAB);

            for (int i = 0; i < _count; i++)
            {
                FakeBallsController fakeBallsController = Object.Instantiate(fakeBallPrefab, ballPosition, Quaternion.identity);
                fakeBallsController.SetVelocity(FakeBallVeloicty(targetBallVelocity));
                // Each copy keeps the real ball's horizontal speed with only the vertical part
                // changed, and all copies share one fade duration.
                fakeBallsController.SetDuration(_duration);
            }
        }

        private Vector3 FakeBallVeloicty(Vector3 ballVelocity)
        {
            // The int Random.Range gives 0 to 99, so 51 of 100 draws push vertical speed up and
            // the rest push it down, each by 0.75 to 3. With y = 5, a copy gets 5.75 to 8 or 2 to
            // 4.25.
            if (Random.Range(0, 100) <= 50)
                ballVelocity.y = Random.Range(ballVelocity.y + 0.75f, ballVelocity.y + 3f);
            else
                ballVelocity.y = Random.Range(ballVelocity.y - 3f, ballVelocity.y - 0.75f);
            return ballVelocity;
        }

        private void SpawnActivator()
        {
            var activatorPrefab = Resources.Load<BoneFollower>(FAKEBALL_ACTIVATOR_PREFAB);

            // Without the prefab no activators are made and the list stays null, which Dispose
            // checks for.
            if (activatorPrefab == null) return;

            fakeBallActivators = new List<GameObject>();

            foreach (var followBone in followBones)
            {
                // Each follower is parented to the player and bound to the player's Spine
                // skeleton, and tracks its hand bone's position and rotation.
                var followActivator = Object.Instantiate(activatorPrefab,_player.transform);
                followActivator.skeletonRenderer = _player.Animator.SkeletonAnimation;
                followActivator.followBoneRotation = true;
                followActivator.SetBone(followBone);
                fakeBallActivators.Add(followActivator.gameObject);
            }
        }

        public void Dispose()
        {
            if (Expired)
                return;
            PlayerObservers.OnPlayerHitBall.Unregister(OnPlayerHitBall);
            PlayerObservers.OnSuperPowerUsed.Rise(_player);
            _expired = true;
            _player = null;

            if (fakeBallActivators != null) foreach (var fakeBallActivator in fakeBallActivators) 
                Object.Destroy(fakeBallActivator);

        }
    }
}
