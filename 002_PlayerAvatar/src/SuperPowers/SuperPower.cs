namespace SuperPowers
{
    /// <summary>
    /// Saved as its number in the player data, so the order must not change. None is the empty
    /// slot; the rest follow the data asset's fields and the factory's cases.
    /// </summary>
    public enum SuperPower
    {
        None = 0,
        FireBall,
        FakeBalls,
        VanishingBall,
        FasterMovement,
        RestoreStamina,
        SlowerOpponentMovement,
        RockThrow,
        InstantBlock,
        DisableOpponentPower,
        AdditionalBall
    }
}
