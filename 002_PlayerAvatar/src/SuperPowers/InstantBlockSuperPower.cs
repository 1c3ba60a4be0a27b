/*
 * A timed power that at once spawns an instant-block object near the net on the player's side,
 * initializes it with the height and show speed, and raises OnSuperPowerUsed. Update counts down a
 * fixed four seconds and then disposes, which destroys the block. Dispose is guarded so it runs
 * only once.
 */
using UnityEngine;
using PlayerAvatar;

namespace SuperPowers
{
    public class InstantBlockSuperPower : ISuperPower, ITimedSuperPower
    {
        private const string INSTANT_BLOCK_PREFAB = "SuperPowers/InstantBlockPower";

        private Player _player;

        private float _time;
        private float _maxHeight;
        private bool _expired = false;

        private InstantBlockController instantBlock;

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
                return SuperPower.InstantBlock;
            }
        }

        public InstantBlockSuperPower(PlayerAvatar.Player player, float maxHeight, float showSpeed)
        {

            _player = player;

            _time = 4f;

            _maxHeight = maxHeight;

            // The left side gives -1, so the block sits 0.3 units left of the net centre and 5
            // units up; the right side mirrors it.
            int direction = _player.CourtSide == CourtSide.Left ? -1 : 1;

            Vector3 position = _player.Court.NetCenter + 0.3f * Vector3.right * direction + Vector3.up * 5;
            instantBlock = GameObject.Instantiate(Resources.Load<InstantBlockController>(INSTANT_BLOCK_PREFAB), position, Quaternion.identity);
            instantBlock.Initialize(_player, maxHeight, showSpeed);
            PlayerObservers.OnSuperPowerUsed.Rise(player);
        }

        public void Update(float time)
        {
            if (Expired)
            {
                return;
            }

            // For example, with 0.02 s frames, 200 updates bring 4 down to 0 and trigger Dispose.
            _time -= time;
            if (_time <= 0)
            {
                Dispose();
                return;
            }
        }

        public void Dispose()
        {
            if (!Expired)
            {
                _expired = true;
                instantBlock.Destroy();
                instantBlock = null;
            }
        }
    }
}
