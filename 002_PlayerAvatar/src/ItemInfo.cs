/// <summary>
/// Immutable description of one droppable item: its type, drop chance, value and alternative prize,
/// all fixed when it is constructed.
/// </summary>
public class ItemInfo
{
    public readonly int chanceToDrop;
    public readonly ItemType itemType;
    public readonly int alternativePrize;
    public readonly int value;

    public ItemInfo(ItemType itemType, int chanceToDrop, int value, int alternativePrize)
    {
        this.itemType = itemType;
        this.chanceToDrop = chanceToDrop;
        this.alternativePrize = alternativePrize;
        this.value = value;
    }
}
