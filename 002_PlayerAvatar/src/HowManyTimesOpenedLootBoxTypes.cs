using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-type counters of opened loot boxes, kept in a list so Unity can serialize them.
/// </summary>
[System.Serializable]
public class HowManyTimesOpenedLootBoxTypes
{
    [SerializeField] List<HowManyTimesOpenedLootBoxType> list = new List<HowManyTimesOpenedLootBoxType>();

    [System.Serializable]
    public class HowManyTimesOpenedLootBoxType
    {
        public LootBoxType lootBoxType;
        public uint count;

        public HowManyTimesOpenedLootBoxType(LootBoxType lootBoxType, uint count = 0)
        {
            this.lootBoxType = lootBoxType;
            this.count = count;
        }
    }

    public uint GetHowManyTimesOpened(LootBoxType lootBoxType)
    {
        uint count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].lootBoxType == lootBoxType)
            {
                // Returns the first entry for the type; a type never opened counts as 0.
                return list[i].count;
            }
        }

        return count;
    }

    public void AddOpenedTimesCounter(LootBoxType lootBoxType, uint count = 1)
    {
        HowManyTimesOpenedLootBoxType obj = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].lootBoxType == lootBoxType)
            {
                obj = list[i];
                break;
            }
        }

        if (obj == null)
        {
            // Creates the entry on first use, so each type has at most one entry.
            obj = new HowManyTimesOpenedLootBoxType(lootBoxType);
            list.Add(obj);
        }

        // uint addition wraps past its maximum in unchecked code.
        obj.count += count;
    }
}
