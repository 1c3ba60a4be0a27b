/// <summary>
/// Skin rarities, numbered one to three like loot boxes.
/// </summary>
public enum SkinType
{
    NORMAL = 1, 
    SPECIAL = 2,
    LEGENDARY = 3,
}
