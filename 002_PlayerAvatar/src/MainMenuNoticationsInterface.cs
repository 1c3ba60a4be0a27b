/*
 * Base for badge count sources, which a notificator component initializes and tells about button
 * presses.
 */
using UnityEngine;

public abstract class MainMenuNoticationsInterface : MonoBehaviour {

    public abstract void OnTargetButtonPressed(IMainMenuNotificator notificator);
    public abstract void InitializeNotifications(IMainMenuNotificator notificator);
}
