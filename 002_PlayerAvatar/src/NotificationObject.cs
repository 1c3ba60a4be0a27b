/*
 * Shows a numeric badge under a spawn point. Start asks the assigned notification source to
 * initialize, and that source calls SetNotifications back with a count. Each nonzero count updates
 * the badge text and tweens the badge up to the shown offset. DiscardNotifications tweens it to
 * the mirrored offset below.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationObject : MonoBehaviour, IMainMenuNotificator {

    public Transform notificationSpawnPoint;
    public MainMenuNoticationsInterface notifications;
    public Canvas canvas;

    /// <summary>
    /// Local position of the shown badge; its negation is where a discarded badge goes.
    /// </summary>
    Vector3 offsetNotification = new Vector3(0, 60, 0);

    GameObject notificationObject = null;
    bool isNotification = false;

    void Start() {
        InitializeNotifications();
    }

    void InitializeNotifications() {
        if (notifications != null) {
            notifications.InitializeNotifications(this);
        }
    }

    public void DiscardNotifications() {
        // Hides over 0.5 s, and isNotification stays true afterwards.
        if (isNotification)
            iTween.MoveTo(notificationObject, iTween.Hash("position", -offsetNotification, "time", 0.5f, "islocal", true));
    }

    public void SetNotifications(int value) {
        // A zero count changes nothing, so an existing badge keeps its last text and position.
        if (value != 0) {
            if (notificationObject == null) {
                // The first nonzero count spawns the badge from Resources and pins its pivot and
                // anchors to top-center at local (0,0).
                notificationObject = Instantiate(Resources.Load("Overlay/NotificationObject"), notificationSpawnPoint) as GameObject;
                RectTransform notificationRectTransform = notificationObject.GetComponent<RectTransform>();
                notificationRectTransform.pivot = new Vector2(0.5f, 1f);
                notificationRectTransform.anchorMax = notificationRectTransform.pivot;
                notificationRectTransform.anchorMin = notificationRectTransform.pivot;
                notificationRectTransform.localPosition = new Vector2(0f, 0f);
            }

            notificationObject.transform.FindDeepChild("NotificationPanelText").GetComponent<Text>().text = value.ToString();

            iTween.MoveTo(notificationObject, iTween.Hash("position", offsetNotification, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
            isNotification = true;
        }
    }
}
