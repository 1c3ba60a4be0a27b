/*
 * Popup shown when no loot box slot is free. It fades in and records in player data that it has
 * been shown. The play button fades it out and then runs every action added through
 * SetActionOnPlayButtonClick, since actions are combined with +=.
 */
using UnityEngine;
using UnityEngine.Events;

public class NoFreeLootBoxSlotsMessage : MonoBehaviour
{
    UnityAction actionOnPlayButtonClick;
    UserPreferences userPreferences;

    private void Awake()
    {
        userPreferences = FindObjectOfType<UserPreferences>();
    }

    private void Start()
    {
        GetComponent<CanvasPanelAnimation>().FadeIn();
        userPreferences.playerData.noFreeLootBoxMessageShown = true;
    }

    public void OnCloseButtonClick()
    {
        GetComponent<CanvasPanelAnimation>().FadeOut();
    }

    public void SetActionOnPlayButtonClick(UnityAction action)
    {
        actionOnPlayButtonClick += action;
    }

    public void OnPlayButtonClick()
    {
        GetComponent<CanvasPanelAnimation>().FadeOut();

        if(actionOnPlayButtonClick != null)
        {
            actionOnPlayButtonClick();
        }
    }
}
