/*
 * Shows a new set pop-up with the same show, wait and fade-out cycle as the match message.
 * SetGameSet fills its text with the set number.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasPanelAnimation))]
public class UI_SetMessage : MonoBehaviour
{
    private const string SET_SECTION = "GameMessage_Set";

    [SerializeField] Text _setText;
    [SerializeField] float _visibleTime = 1.0f;

    private CanvasPanelAnimation _panelAnimation;
    
    private void Awake()
    {
        _panelAnimation = GetComponent<CanvasPanelAnimation>();
    }

    private void Start()
    {
        _panelAnimation.FadeIn();
        _panelAnimation.OnPanelShow.Register(OnPanelShow);

        Singleton<AudioController>.instance.Play("snd_pop_up_set_one", null, false, false);
    }

    private void OnPanelShow()
    {
        // The handler removes itself, so later show events do not start a second hide timer.
        _panelAnimation.OnPanelShow.Unregister(OnPanelShow);
        StartCoroutine(HidePanelEnumerator());
    }

    private IEnumerator HidePanelEnumerator()
    {
        yield return new WaitForSeconds(_visibleTime);
        _panelAnimation.FadeOut();
    }

    public void SetGameSet(int set)
    {
        // Appends the number to the localized text for the GameMessage_Set key, so set 2 gives
        // that text followed by 2.
        _setText.text = Singleton<LanguageController>.instance.GetStringWithSpaces(SET_SECTION) + set.ToString();
    }
}
