/*
 * Counts how many times each loot box type has been opened, kept as a serializable list of
 * type/count pairs held in PlayerData. Lookups scan the list linearly, and a type with no entry
 * reads as zero.
 */
using System.Collections.Generic;
using UnityEngine;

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
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].lootBoxType == lootBoxType)
            {
                return list[i].count;
            }
        }

        return 0;
    }

    public void AddOpenedTimesCounter(LootBoxType lootBoxType, uint count = 1)
    {
        HowManyTimesOpenedLootBoxType entry = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].lootBoxType == lootBoxType)
            {
                entry = list[i];
                break;
            }
        }

        // The first increment for a type creates its entry at zero, so
        // AddOpenedTimesCounter(COMMON, 1) on an empty list leaves one COMMON entry with count 1.
        if (entry == null)
        {
            entry = new HowManyTimesOpenedLootBoxType(lootBoxType);
            list.Add(entry);
        }

        entry.count += count;
    }
}
