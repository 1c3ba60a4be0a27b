/// <summary>
/// Rarity tiers a card reward can have; Special is the default value.
/// </summary>
public enum CardRewardType
{
    Special, 
    Legendary, 
}
