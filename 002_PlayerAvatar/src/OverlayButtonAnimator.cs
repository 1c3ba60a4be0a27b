/*
 * Animates a menu tab button between inactive (0) and active (1) and hosts a count badge for it.
 * One normalized state drives the panel position, panel alpha, icon scale and label colour through
 * AnimatingTween, which iTween calls by name on each update. The badge loads from Resources on the
 * first nonzero count under notificationSpawnPoint, which follows the panel, and coroutines slide
 * it between its spawn position and that position plus notifcationShowOfsset. The assigned source
 * supplies the count at Start and is told when the button animates to active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OverlayButtonAnimator : MonoBehaviour, IMainMenuNotificator {

    public ButtonType buttonType;
    public RectTransform inactivePanelTransform;
    public RectTransform activePanelTransform;
    private Image activePanelImage;
    public Transform iconTransform;
    public Text labelText;

    public RectTransform notificationSpawnPoint;

    public Color activeTextColor = Color.white;
    public Color inactiveTextColor = Color.gray;

    public Vector2 notifcationShowOfsset = new Vector2(0, 82);

    public Vector2 buttonOnOffset = new Vector2(6, 22);

    Vector2 activePanelStartPosition;
    Vector2 activePanelFinalPosition;
    public float enableAnimationTime = 0.1f;
    public float disableAnimationTime = 0.15f;
    public float disableIconSize = 0.87f;
    public float enbaleIconSize = 1;

    float animationState = 0;

    GameObject notificationObject;

    Vector3 initialNotificationObjectPosition;
    Vector3 finalNotificationObjectPosition;
    bool isNotification = false;

    public MainMenuNoticationsInterface notifications;

    public bool IsAnimating { get { return animationState != 0 && animationState != 1; } }
    /// <summary>
    /// Any state above 0 counts as active, so a button partway through activating already reports
    /// true.
    /// </summary>
    public bool IsActive { get { return animationState > 0; } }

    void Awake() {
        DefineConnections();
        activePanelStartPosition = activePanelTransform.localPosition;
        // Example: start (10,0) with offset (6,22) gives a final position of (16,22).
        activePanelFinalPosition = activePanelStartPosition + buttonOnOffset;
        // Runs in Awake, so the button starts with its panel at the start position, zero alpha,
        // icon at disableIconSize and the inactive text colour.
        SetToInactive();
    }


    void Start() {
        InitializeNotifications();
    }

    void InitializeNotifications() {
        if (notifications != null) {
            notifications.InitializeNotifications(this);
        }
    }

    private void DefineConnections() {
        activePanelImage = activePanelTransform.GetComponent<Image>();
    }

    public void SetToActive() {
        AnimatingTween(1);
    }

    public void SetToInactive() {
        AnimatingTween(0);
    }

    [ContextMenu("AnimateToActive")]
    public void AnimateToActive() {
        // The tween starts from the current state, so reversing midway continues from there
        // instead of jumping.
        iTween.ValueTo(gameObject, iTween.Hash("from", animationState,
            "to", 1f,
            "onupdate", "AnimatingTween", "time", enableAnimationTime));

        // The source is told on every call, even when the button is already active.
        if (notifications != null) {
            notifications.OnTargetButtonPressed(this);
        }
    }

    [ContextMenu("AnimateToInactive")]
    public void AnimateToInactive() {
        iTween.ValueTo(gameObject, iTween.Hash("from", animationState,
            "to", 0f,
            "onupdate", "AnimatingTween", "time", disableAnimationTime));
    }

    void AnimatingTween(float value) {
        Vector3 oldPosition = activePanelTransform.localPosition;
        // Linear interpolation: value 0.5 between (10,0) and (16,22) places both panels at
        // (13,11).
        Vector2 newPosition = activePanelStartPosition + (activePanelFinalPosition - activePanelStartPosition) * value;

        activePanelTransform.localPosition = newPosition;
        inactivePanelTransform.localPosition = newPosition;


        // Shifts the spawn point by the same delta the panel moved, so the badge rides along with
        // the button.
        notificationSpawnPoint.anchoredPosition += (Vector2)(activePanelTransform.localPosition - oldPosition);

        SetImageAlpha(activePanelImage, value);
        // Example: sizes 0.87 and 1 at value 0.5 give a scale of 0.935.
        iconTransform.localScale = Vector3.one * (disableIconSize + (enbaleIconSize - disableIconSize) * value);
        MixTextColor(labelText, value);
        animationState = value;
    }

    void SetImageAlpha(Image image, float alpha) {
        Color newColor = image.color;
        newColor.a = alpha;
        image.color = newColor;
    }

    void MixTextColor(Text text, float value) {
        text.color = Color.Lerp(inactiveTextColor, activeTextColor, value);
    }

    /// <summary>
    /// Context-menu helper; integer Random.Range excludes its upper bound, so counts run from 1 to
    /// 9.
    /// </summary>
    [ContextMenu("ShowNotifications")]
    void SetRandomNotifications() {
        SetNotifications(Random.Range(1, 10));

    }

    public void SetNotifications(int value) {
        StartCoroutine(SettingNotifications(value));
    }

    IEnumerator SettingNotifications(int value) {
        // Everything waits 0.1 s first, and a zero count then does nothing.
        yield return new WaitForSeconds(0.1f);
        if (value != 0) {
            if (notificationObject == null) {
                notificationObject = Instantiate(Resources.Load("UI/MainMenu/NotificationObject"), notificationSpawnPoint) as GameObject;
                yield return new WaitForSeconds(0.1f);
                // The hidden position is read from the freshly spawned badge after a second wait.
                // The shown position adds notifcationShowOfsset, so (0,0) becomes (0,82).
                initialNotificationObjectPosition = notificationObject.GetComponent<RectTransform>().anchoredPosition;
                finalNotificationObjectPosition = initialNotificationObjectPosition + (Vector3)notifcationShowOfsset;
            }

            SetNumberOnNotification(value);

            // The slide resumes from the badge's current normalized position rather than from 0.
            float curPosition = CalculateNormalizedNotificationPosition();
            StartCoroutine(MovingNotification(curPosition, 1));
            isNotification = true;
        }
    }

    public void SetNumberOnNotification(int number) {
        if (notificationObject != null) {
            if (number > 0) {
                // A badge still near hidden (below 0.1) is shown again through SetNotifications.
                // Otherwise only its text changes.
                if (CalculateNormalizedNotificationPosition() < 0.1f) {
                    SetNotifications(number);
                } else {
                    Text notificationText = notificationObject.transform.FindDeepChild("NotificationPanelText").gameObject.GetComponent<Text>();
                    notificationText.text = number.ToString();
                }
            } else {
                // Zero or negative counts hide the badge.
                DiscardNotifications();
            }
        } else {
            // With no badge yet, SetNotifications spawns one after its delay, for any nonzero
            // number.
            SetNotifications(number);
        }
    }

    [ContextMenu("HideNotifications")]
    public void DiscardNotifications() {
        if (isNotification) {
            // A show still running is stopped, so only the hide moves the badge.
            StopAllCoroutines();
            StartCoroutine(MovingNotification(CalculateNormalizedNotificationPosition(), 0));
        }
    }

    IEnumerator MovingNotification(float from, float to) {
        // Showing advances 5 per second (about 0.2 s from 0 to 1) and is clamped at 1. Hiding
        // moves 10 per second (about 0.1 s) unclamped, so the last frame can place the badge
        // slightly past its hidden position.
        if (from < to) {
            while (from < to) {
                from += 5f * Time.deltaTime;
                MovingNotificationTween(Mathf.Min(from, 1));
                yield return null;
            }
        } else {
            while (from > to) {
                from -= 10f * Time.deltaTime;
                MovingNotificationTween(from);
                yield return null;
            }
        }

    }

    void MovingNotificationTween(float value) {
        // Value 0 gives the hidden position and value 1 the shown one, interpolating the full
        // vector.
        notificationObject.GetComponent<RectTransform>().anchoredPosition = initialNotificationObjectPosition + (finalNotificationObjectPosition - initialNotificationObjectPosition) * value;
    }

    float CalculateNormalizedNotificationPosition() {
        float result = 0;
        if (notificationObject != null) {
            // Inverts MovingNotificationTween on y only and clamps to 0..1; with no badge the
            // result is 0. Example: y 41 between 0 and 82 gives 0.5.
            result = (notificationObject.GetComponent<RectTransform>().anchoredPosition.y - initialNotificationObjectPosition.y) / (finalNotificationObjectPosition.y - initialNotificationObjectPosition.y);
            result = Mathf.Clamp(result, 0, 1);
        }
        return result;
    }


    public enum ButtonType {
        Career,
        Chests
    }
}
