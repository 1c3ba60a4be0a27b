/*
 * Wraps CanvasPanelAnimation for tutorial messages. ShowPanel and HidePanel fade directly, while
 * ShowPanel(time) fades in and then hides the panel time seconds after the show completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class TutorialMessagePanel : MonoBehaviour
{
    private CanvasPanelAnimation panelAnimation;

    /// <summary>
    /// Seconds the panel stays visible after showing; each ShowPanel(time) call replaces it.
    /// </summary>
    private float delayTime = 1.0f;

    private void Awake()
    {
        panelAnimation = GetComponent<CanvasPanelAnimation>();
    }

    public void ShowPanel()
    {
        panelAnimation.FadeIn();
    }

    public void HidePanel()
    {
        panelAnimation.FadeOut();
    }

    public void ShowPanel(float time)
    {
        delayTime = time;
        ShowPanel();
        // Registered after FadeIn starts. It acts once, because OnPanelVisible unregisters itself.
        panelAnimation.OnPanelShow.Register(OnPanelVisible);
    }

    private void OnPanelVisible()
    {
        panelAnimation.OnPanelShow.Unregister(OnPanelVisible);
        StartCoroutine(DelayPanelHide());
    }

    private IEnumerator DelayPanelHide()
    {
        yield return new WaitForSeconds(delayTime);
        HidePanel();
    }
}
