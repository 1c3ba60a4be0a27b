/*
 * Drives each thrown rock. Initialize stores the thrower, stun time and owning
 * RockThrowSuperPower, scales the rock, adds a trigger circle collider and plays an appear sound
 * after 0.3 s. On contact with an opposing player who is not already stunned, it stuns them.
 * Contact with an opposing player or a Floor reports the rock to its parent and destroys it
 * shortly after. OnDestroy spawns hit particles that live 0.75 s.
 */
using System.Collections;
using UnityEngine;
using PlayerAvatar;

namespace SuperPowers
{
    public class RockController : MonoBehaviour
    {

        [SerializeField]
        private GameObject _hitParticles;

        private PlayerAvatar.Player _player;
        private float _stunTime;
        private RockThrowSuperPower _parentSuperPower;

        private Vector3 _otherPosition;
        private Transform _transform;

        /// <summary>
        /// Set in Initialize and read again in OnDestroy.
        /// </summary>
        public Transform Transform
        {
            get
            {
                return _transform;
            }

            set
            {
                _transform = value;
            }
        }

        public void Initialize(PlayerAvatar.Player player, float stunTime, float scale, RockThrowSuperPower rockSuperPower)
        {
            _player = player;
            _stunTime = stunTime;
            _parentSuperPower = rockSuperPower;

            Transform = GetComponent<Transform>();
            Transform.localScale = new Vector3(scale, scale, 1);

            // The collider is a trigger, so rocks pass through things and only raise
            // OnTriggerEnter2D.
            var collider = gameObject.AddComponent<CircleCollider2D>();
            collider.isTrigger = true;

            StartCoroutine(PlaySpawnRockSound());
        }

        IEnumerator PlaySpawnRockSound()
        {
            yield return new WaitForSeconds(0.3f);
            AudioController.instance.Play("snd_super_power_rocks_appear_on_screen");
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            var player = other.gameObject.GetComponentInParent<Player>();
            // The thrower is never stunned by their own rocks.
            if (player != null && player != _player)
            {
                // An already stunned player is not stunned again, but the rock still breaks on
                // them below.
                if (player.PlayerStateType != AvatarStateType.OnStun)
                {
                    AudioController.instance.Play("snd_super_power_rocks_touch_opponent");
                    player.SetState(new StunState(player, _stunTime));
                }
            }

            // Any other collider is passed through without effect.
            if ((player != null && player != _player) || other.gameObject.GetComponent<Floor>() != null)
            {
                AudioController.instance.Play("snd_super_power_rocks_touch_ground");
                // Stored so OnDestroy can angle the particles using the position of what was hit.
                _otherPosition = other.transform.position;
                _parentSuperPower.OnRockDestroyed(this);
                Destroy(gameObject, 0.1f);
                // The collider is turned off at once so that further contacts during the 0.1 s
                // delay can't report or stun twice.
                GetComponent<Collider2D>().enabled = false;
            }
        }

        /// <summary>
        /// The particle rotation is the angle in degrees between the two positions taken as vectors
        /// from the origin.
        /// </summary>
        private void OnDestroy()
        {
            GameObject.Destroy(
                    GameObject.Instantiate(
                        _hitParticles,
                        Transform.position,
                        Quaternion.Euler(0, 0, Vector3.Angle(Transform.position, _otherPosition))),
            0.75f);
        }
    }
}
