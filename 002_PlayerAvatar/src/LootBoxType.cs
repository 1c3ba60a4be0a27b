/// <summary>
/// Loot box rarities, numbered one to three.
/// </summary>
public enum LootBoxType
{
    COMMON = 1,
    EPIC = 2,
    LEGENDARY = 3
}
