/*
 * Locks the opponent's powers for a set time. The constructor raises the used and locked events
 * and locks the opponent, Update counts the time down, and Dispose unlocks and raises the unlocked
 * event once.
 */
namespace SuperPowers
{
    public class DisableOpponentSuperPower : ISuperPower
        , ITimedSuperPower
    {
        private PlayerAvatar.Player _opponent;
        private float _time;
        private bool _expired;

        public bool Expired
        {
            get { return _expired; }
        }

        public SuperPower PowerType
        {
            get { return SuperPower.DisableOpponentPower; }
        }

        public DisableOpponentSuperPower(PlayerAvatar.Player player, PlayerAvatar.Player opponent, float time)
        {
            _opponent = opponent;
            _time = time;

            PlayerAvatar.PlayerObservers.OnSuperPowerUsed.Rise(player);
            PlayerAvatar.PlayerObservers.OnSuperPowerLocked.Rise(_opponent);
            _opponent.SuperPowerController.PowersLocker.Lock();

            AudioController.instance.Play("snd_super_power_activate_disable_superpowers");
        }

        public void Update(float time)
        {
            if (Expired)
                return;
            
            // Time runs out only when it drops below zero: with 3 seconds and updates of 1, the
            // fourth update disposes.
            _time -= time;
            if (_time < 0f)
                Dispose();
        }

        public void Dispose()
        {
            // The expired flag makes a second Dispose, or an early Dispose followed by Update, do
            // nothing, so Unlock runs once for the one Lock.
            if (!Expired)
            {
                _opponent.SuperPowerController.PowersLocker.Unlock();
                PlayerAvatar.PlayerObservers.OnSuperPowerUnlocked.Rise(_opponent);
                _expired = true;
            }
        }
    }
}
