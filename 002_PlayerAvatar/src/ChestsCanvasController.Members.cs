using UnityEngine;

public partial class ChestsCanvasController
{
    private void DefineConnections()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvas = GetComponent<Canvas>();
        shopPanel = transform.FindDeepChild("ShopPanel");
        equipmentPanel = transform.FindDeepChild("EquipmentPanel");
    }

    /// <summary>
    /// On the first opening in a run the equipment is shown when it holds loot boxes, otherwise the
    /// shop; later openings keep the panels as they are.
    /// </summary>
    private void DecideWhichPanelToShow()
    {
        if (firstOpenInGameRun) {
            bool showEquipment = Singleton<LootBoxesManager>.instance.GetLootBoxesInInventoryCount() > 0;
            equipmentPanel.gameObject.SetActive(showEquipment);
            shopPanel.gameObject.SetActive(!showEquipment);
            firstOpenInGameRun = false;
        }
    }
}
