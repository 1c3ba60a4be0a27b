/*
 * Gates a loot box slot behind VIP status. For a VIP player, Awake destroys the locked overlay,
 * activates the normal slot and asks the equipment controller to gather its slots again. It then
 * removes only this component, not its GameObject. Otherwise the locked panel stays, and pressing
 * it opens the VIP tab of the purchase panel.
 */
using UnityEngine;

[RequireComponent(typeof(ConnectionProblemManager))]
public class VipLootBoxSlot : MonoBehaviour
{
    public GameObject lootBoxDisabledVip;
    public GameObject normalSlot;

    private void Awake()
    {
        CheckForLord();
    }

    public void CheckForLord()
    {
        UserPreferences userPreferences = UserPreferences.instance;

        if (userPreferences.playerData.vip)
        {
            DestroyVipElements();
            EnableSlotElements();
            UI_LootboxEquipment equipment = FindObjectOfType<UI_LootboxEquipment>();

            equipment.GetSlots();


            Destroy(this);
        }
    }

    private void DestroyVipElements()
    {
        Destroy(lootBoxDisabledVip);
    }

    private void EnableSlotElements()
    {
        normalSlot.SetActive(true);
    }

    public void OnVipPanelPressed()
    {
        AudioController.instance.Play("snd_button");
        UI_IAPPanel.CrateIAPPanel(UI_IAPPanel.IAPPanelTab.VIP);
    }
}
