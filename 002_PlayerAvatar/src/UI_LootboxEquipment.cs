using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of loot box slots: it fills them from the inventory, refreshes their states, and drops
/// newly won chests into them one after another.
/// </summary>
public class UI_LootboxEquipment : MonoBehaviour
{
    [SerializeField] private float delayBetweenFallingChests = 0.4f;

    private LootBoxSlot[] slots = new LootBoxSlot[0];
    private Queue<ChestOnSlot> fallingChests = new Queue<ChestOnSlot>();
    private Coroutine fallingCoroutine;

    void Start()
    {
        GetSlots();
    }

    /// <summary>
    /// Collects the active slots (a VIP slot joins once enabled) and puts each one's chest on it.
    /// </summary>
    public void GetSlots()
    {
        slots = GetComponentsInChildren<LootBoxSlot>();
        foreach (LootBoxSlot slot in slots)
        {
            slot.GetChestOnSlot();
        }
    }

    /// <summary>
    /// Decides every chest's state again, asking the server where a timer runs.
    /// </summary>
    public void UpdateSlots()
    {
        ForEachChest((slot, chest) => slot.DecideOnSlotState(chest));
    }

    /// <summary>
    /// Same from local data only; used inside a server answer.
    /// </summary>
    public void UpdateSlotsWithoutNetworkServer()
    {
        ForEachChest((slot, chest) => slot.UpdateSlotState(chest));
    }

    private void ForEachChest(System.Action<LootBoxSlot, LootBoxInInventory> action)
    {
        foreach (LootBoxSlot slot in slots)
        {
            LootBoxInInventory chest = LootBoxesManager.instance.GetLootBoxInInventoryAtSlotId(slot.slotId);
            if (chest != null)
            {
                action(slot, chest);
            }
        }
    }

    public void AddFallingAnimationToList(ChestOnSlot chest)
    {
        fallingChests.Enqueue(chest);
        if (fallingCoroutine == null)
        {
            fallingCoroutine = StartCoroutine(DropFallingChests());
        }
    }

    IEnumerator DropFallingChests()
    {
        // A frame passes first so the slots are laid out before a chest takes its landing height.
        yield return null;

        while (fallingChests.Count > 0)
        {
            fallingChests.Dequeue().AnimateChestFalling();
            yield return new WaitForSeconds(delayBetweenFallingChests);
        }

        fallingCoroutine = null;
    }

    /// <summary>
    /// Chests still waiting are put in place at once, so leaving the tab does not drop them again.
    /// </summary>
    void OnDisable()
    {
        while (fallingChests.Count > 0)
        {
            fallingChests.Dequeue().DropChestImmediately();
        }

        fallingCoroutine = null;
    }
}
