/*
 * Keeps a main-menu badge in step with the loot-box inventory. On init it stores the inventory
 * count in player data and shows it. When the target button is pressed it hides the badge, zeroes
 * the count and saves.
 */
using UnityEngine;

public class MainMenuLootBoxesNotifications : MainMenuNoticationsInterface {

    UserPreferences uPrefs;

    public override void InitializeNotifications(IMainMenuNotificator notificator) {
        uPrefs = Singleton<UserPreferences>.instance;
        if (uPrefs != null) {
            uPrefs.playerData.chestsButtonNotifications = Singleton<LootBoxesManager>.instance.GetLootBoxesInInventoryCount();
            notificator.SetNotifications(uPrefs.playerData.chestsButtonNotifications);
        }
    }


    public override void OnTargetButtonPressed(IMainMenuNotificator notificator) {
        notificator.DiscardNotifications();
        if (uPrefs != null) {
            uPrefs.playerData.chestsButtonNotifications = 0;
            uPrefs.Save();
        }
    }
}
