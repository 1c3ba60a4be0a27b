/*
 * Fades the rate-app panel in at Start and out on either button; the rate button first records and
 * saves gameRated, then opens the Android link on Android and the iOS link on every other
 * platform.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add a CanvasPanelAnimation, so the GetComponent in Awake finds one.
/// </summary>
[RequireComponent(typeof(CanvasPanelAnimation))]
public class RateAppPanelController : MonoBehaviour {

    private CanvasPanelAnimation panelAnimation;

    private void Awake()
    {
        panelAnimation = GetComponent<CanvasPanelAnimation>();
    }

    private void Start()
    {
        panelAnimation.FadeIn();
    }

    /// <summary>
    /// User pressed RATE US game button
    /// </summary>
    public void OnRateUsButtonPressed()
    {
        Singleton<UserPreferences>.instance.playerData.gameRated = true;
        Singleton<UserPreferences>.instance.Save();

        if (Application.platform == RuntimePlatform.Android)
            Application.OpenURL(Globals.instance.rateAppLink_Android);
        else
            Application.OpenURL(Globals.instance.rateAppLink_iOS);

        panelAnimation.FadeOut();
    }

    public void OnCancelButtonPressed()
    {
        panelAnimation.FadeOut();
    }
}
