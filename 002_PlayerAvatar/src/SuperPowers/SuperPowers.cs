/*
 * Serializable parameter records for each super power kind, each inheriting price and cooldownTime
 * from BaseSuperPowerData. Fields tagged ShowInDescriptionAsValue carry a key and a second string
 * that is either empty or an expression in x, such as "x*100".
 */
namespace SuperPowers
{
    [System.Serializable]
    public class BaseSuperPowerData
    {
        public int price;
        /// <summary>
        /// SuperPowerController.Cooldown reads this field from the level data for the current type
        /// and level.
        /// </summary>
        [ShowInDescriptionAsValue("cooldownTime", "")]
        public float cooldownTime;
    }

    [System.Serializable]
    public class FireballData : BaseSuperPowerData
    {
        [ShowInDescriptionAsValue("stunTime", "")]
        public float stunTime;
    }

    [System.Serializable]
    public class FakeBallsData : BaseSuperPowerData
    {
        [ShowInDescriptionAsValue("durationTime", "")]
        public float durationTime;
        [ShowInDescriptionAsValue("numberOfBalls", "")]
        public int numberOfBalls;
    }

    [System.Serializable]
    public class VanishingBallData : BaseSuperPowerData
    {
        /// <summary>
        /// Read as a formula in x, a maxAlpha of 0.2 gives (1 − 0.2) × 100 = 80.
        /// </summary>
        [ShowInDescriptionAsValue("maxAlpha", "(1-x)*100")]
        public float maxAlpha;
        [ShowInDescriptionAsValue("vanishingTime", "")]
        public float vanishingTime;
    }

    [System.Serializable]
    public class FasterMovementData : BaseSuperPowerData
    {
        [ShowInDescriptionAsValue("durationTime", "")]
        public float durationTime;
        /// <summary>
        /// Read the same way, a 1.5 multiplier gives 150.
        /// </summary>
        [ShowInDescriptionAsValue("speedMultiplier", "x*100")]
        public float speedMultiplier;
    }

    [System.Serializable]
    public class RestoreStaminaData : BaseSuperPowerData
    {
        [ShowInDescriptionAsValue("restoreAmount", "")]
        public float restoreAmount;
    }

    [System.Serializable]
    public class SlowerOpponentMovementData : BaseSuperPowerData
    {
        [ShowInDescriptionAsValue("durationTime", "")]
        public float durationTime;
        [ShowInDescriptionAsValue("speedMultiplier", "x*100")]
        public float speedMultiplier;
    }

    /// <summary>
    /// Unlike the other records, this one has defaults (0.3 and 1.0) that Unity uses for new
    /// instances. Its stunTime is tagged with the key rockStunTime, and numberOfRocks carries no
    /// tag.
    /// </summary>
    [System.Serializable]
    public class RockThrowData : BaseSuperPowerData
    {
        [ShowInDescriptionAsValue("rockScale", "x*10")]
        public float rockScale = 0.3f;
        [ShowInDescriptionAsValue("rockStunTime", "")]
        public float stunTime = 1.0f;
        public int numberOfRocks;
    }

    [System.Serializable]
    public class InstantBlockData : BaseSuperPowerData
    {
        [ShowInDescriptionAsValue("maxHeight", "")]
        public float maxHeight;
        [ShowInDescriptionAsValue("showSpeed", "")]
        public float showSpeed;
    }

    [System.Serializable]
    public class DisableOpponentPowerData : BaseSuperPowerData
    {
        [ShowInDescriptionAsValue("durationTime", "")]
        public float durationTime;
    }

    /// <summary>
    /// Adds nothing beyond price and cooldownTime.
    /// </summary>
    [System.Serializable]
    public class AdditionalBallData : BaseSuperPowerData
    {

    }
}
