/*
 * Groups item prizes and loot box prizes into one object, each prize described by read-only fields
 * that are set once in its constructor.
 */
using System.Collections.Generic;
    
public class PrizeDataDTO
{
    public readonly List<PrizeTypeItem> prizesItems = new List<PrizeTypeItem>();
    public readonly List<PrizeTypeLootBox> prizesLootBoxes = new List<PrizeTypeLootBox>();

    public PrizeDataDTO(List<PrizeTypeItem> prizesItems, List<PrizeTypeLootBox> prizesLootBoxes)
    {
        // Readonly fields can still be assigned in the constructor, so the passed list replaces
        // the initializer's empty list.
        this.prizesItems = prizesItems;

        // A null loot box list leaves the empty list from the initializer in place.
        if(prizesLootBoxes != null)
        {
            this.prizesLootBoxes = prizesLootBoxes;
        } 
    }
}


public class PrizeTypeItem
    {
        public readonly ItemType itemType;
        public readonly int value;
        public readonly bool grantItem;
        public readonly int alternativePrize;

    public PrizeTypeItem(ItemType itemType, int value, bool grantItem, int alternativePrize)
        {
            this.itemType = itemType;
            this.value = value;
            this.grantItem = grantItem;
            this.alternativePrize = alternativePrize;
        }
    }


public class PrizeTypeLootBox
    {
        public readonly LootBoxType lootBoxType;
        public readonly bool granted;

    public PrizeTypeLootBox(LootBoxType lootBoxType, bool granted)
        {
            this.lootBoxType = lootBoxType;
            this.granted = granted;
        }
    }
