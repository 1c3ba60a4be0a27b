/*
 * An instant power: all the work happens in the constructor, and Expired is always true, so it
 * needs no update and Dispose does nothing.
 */
using UnityEngine;
using PlayerAvatar;

namespace SuperPowers
{
    public class RestoreStaminaSuperPower : ISuperPower
    {
        private const string RESTORE_STAMINA_EFFECT = "SuperPowers/RestoreStaminaSuperPowerEffect";

        public bool Expired
        {
            get { return true; }
        }

        public SuperPower PowerType
        {
            get { return SuperPower.RestoreStamina; }
        }

        public RestoreStaminaSuperPower(Player player, float amount)
        {
            // Any overflow above MaximalRegenerationStamina first raises that cap. For example,
            // current 60, amount 50 and cap 80 give 110, so the bonus is 30; it is 0 when the
            // refill fits.
            float stamina = player.Stamina.CurrentStamina + amount;
            float recoveryBonus = Mathf.Max(0, stamina - player.Stamina.MaximalRegenerationStamina);

            player.Stamina.RecoverMaximalStamina(recoveryBonus);

            player.AddStamina(amount);
            PlayerObservers.OnSuperPowerUsed.Rise(player);

            SpawnEffects(player);
            AudioController.instance.Play("snd_super_power_activate_stamina_refill");
        }

        /// <summary>
        /// The effect is optional and is destroyed after five seconds.
        /// </summary>
        private static void SpawnEffects(Player player)
        {
            var effectPrefab = Resources.Load<GameObject>(RESTORE_STAMINA_EFFECT);
            if (effectPrefab != null)
            {
                var effect = GameObject.Instantiate(effectPrefab, player.transform);
                GameObject.Destroy(effect, 5);
            }
        }

        public void Dispose()
        {
            // no logic needed
        }
    }
}
