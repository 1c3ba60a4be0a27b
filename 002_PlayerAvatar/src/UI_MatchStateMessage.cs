/*
 * Shows a match state pop-up once. Start fades the panel in and plays its sound, and when the
 * panel reports it is shown, a coroutine waits _visibleTime seconds and fades it out.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_MatchStateMessage : MonoBehaviour
{
    [SerializeField]
    float _visibleTime = 1f;

    private CanvasPanelAnimation _panelAnimation;

    private void Awake(){
        _panelAnimation = GetComponent<CanvasPanelAnimation>();
    }

    void Start(){
        _panelAnimation.FadeIn();
        _panelAnimation.OnPanelShow.Register(OnPanelShow);

        Singleton<AudioController>.instance.Play("snd_pop_up_matchball", null, false, false);
    }

    void OnPanelShow(){
        // Unregistering here makes the hide timer start only once.
        _panelAnimation.OnPanelShow.Unregister(OnPanelShow);
        StartCoroutine(HidePanelEnumerator());
    }

    IEnumerator HidePanelEnumerator(){
        yield return new WaitForSeconds(_visibleTime);
        _panelAnimation.FadeOut();
    }
}
