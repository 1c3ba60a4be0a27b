/*
 * A timed power that throws a set number of rocks. Update spawns the first rock on its first call
 * and then one per spawn delay until the count is reached. Each rock spawns at x = -7 for a
 * left-side player, or +7 otherwise, and gets a random velocity of fixed length heading the other
 * way. Rocks report back through OnRockDestroyed, and the power expires once all have been spawned
 * and removed. Dispose destroys any rocks in flight and expires early.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerAvatar;

namespace SuperPowers
{
    public class RockThrowSuperPower : ISuperPower, ITimedSuperPower
    {
        private const string ROCK_PREFAB = "SuperPowers/Rock";

        private bool _expired;
        private Player _player;
        private float _delayTime;
        private int _rocksSpawned;
        private int _rocksToSpawn;
        private RockController _rockPrefab;

        private List<RockController> _rocks = new List<RockController>();

        /// <summary>
        /// The number of seconds between spawns.
        /// </summary>
        private float _spawnDelay = 0.4f;
        private float _rocksScale = 1f;
        private float _stunTime = 1f;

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
                return SuperPower.RockThrow;
            }
        }

        public RockThrowSuperPower(Player player, int count, float scale, float stunTime)
        {
            _player = player;
            // Zero makes the first Update spawn a rock immediately.
            _delayTime = 0;
            _rocksToSpawn = count;
            _rocksScale = scale;
            _stunTime = stunTime;
            _rockPrefab = Resources.Load<RockController>(ROCK_PREFAB);

            // Raised at activation, so the loading bar resets while rocks are still to come.
            PlayerObservers.OnSuperPowerUsed.Rise(player);
            AudioController.instance.Play("snd_super_power_activate_standard");
        }

        private void SpawnRock()
        {
            int direction = _player.CourtSide == CourtSide.Left ? -1 : 1;

            var spawnPosition = new Vector3(7, 0) * direction;

            var rockInstance = GameObject.Instantiate(_rockPrefab, spawnPosition, Quaternion.identity);
            rockInstance.Initialize(_player, _stunTime, _rocksScale, this);
            rockInstance.GetComponent<Rigidbody2D>().velocity = GetRandomVelocity(direction);
            _rocks.Add(rockInstance);

            _rocksSpawned++;
        }

        public void Update(float time)
        {
            if (Expired)
            {
                return;
            }

            _delayTime -= time;
            // For example, count 3 with the 0.4 s delay spawns rocks at about 0, 0.4 and 0.8 s.
            if (_delayTime <= 0 && _rocksSpawned < _rocksToSpawn)
            {
                _delayTime = _spawnDelay;
                SpawnRock();
            }
        }

        private Vector2 GetRandomVelocity(int direction)
        {
            // The int overload excludes the upper bound: x is from 7 to 14 and y from 8 to 14.
            Vector2 vel = new Vector2(UnityEngine.Random.Range(7, 15), UnityEngine.Random.Range(8, 15));
            // The smallest possible vector, (7, 8), is already longer than 10, so every result has
            // length exactly 10. For example, (12, 9) becomes (8, 6).
            vel = Vector2.ClampMagnitude(vel, 10);
            // A left-side player (-1) gets a positive x, so rocks travel away from their spawn
            // side.
            vel.x *= -direction;
            return vel;
        }

        public void OnRockDestroyed(RockController rock)
        {
            _rocks.Remove(rock);
            // Requiring all spawns to be done keeps a rock that lands before the next spawn from
            // expiring the power early.
            if (_rocks.Count == 0 && _rocksSpawned >= _rocksToSpawn)
            {
                _expired = true;
            }
        }

        public void Dispose()
        {
            if (!Expired)
            {
                foreach (var rock in _rocks)
                {
                    GameObject.Destroy(rock.gameObject);
                }
                _rocks.Clear();
                _expired = true;
            }
        }
    }
}
