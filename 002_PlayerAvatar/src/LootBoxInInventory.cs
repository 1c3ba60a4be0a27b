/*
 * Serializable save data for the loot boxes held in inventory slots. Each record keeps its slot,
 * box type, whether the unlock timer was started and when, readiness, and the last known server
 * time. LootBoxesInInventory wraps the list in a class so that Unity's JsonUtility, which cannot
 * serialize a bare top-level list, can store it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LootBoxInInventory
{
    public int slotId;
    public LootBoxType lootBoxType;
    public string dateTimeStartClickOnLootBox;
    public bool isClickedOnLootBoxToStartTimer = false;
    public bool isReadyToOpen = false;
    public string lastKnownServerTime;
    public bool chestHaveFallenOnLog = false;
    public uint lootBoxesOpenedCount;

    public LootBoxInInventory(int slotId, LootBoxType lootBoxType)
    {
        this.lootBoxType = lootBoxType;
        this.slotId = slotId;
    }

    /// <summary>
    /// Marks the timer as started and records the start date string together with the opened-boxes
    /// count passed in at that moment.
    /// </summary>
    public void ClickToStartTimerToOpenLootBox(string startDate, uint lootBoxesOpenedCount)
    {
        isClickedOnLootBoxToStartTimer = true;
        dateTimeStartClickOnLootBox = startDate;
        this.lootBoxesOpenedCount = lootBoxesOpenedCount;
    }

    public void SetLastKnownServerTime(string lastKnownServerTime)
    {
        this.lastKnownServerTime = lastKnownServerTime;
    }
}

[System.Serializable]
public class LootBoxesInInventory
{
    [SerializeField]public List<LootBoxInInventory> lootBoxes = new List<LootBoxInInventory>();
}
