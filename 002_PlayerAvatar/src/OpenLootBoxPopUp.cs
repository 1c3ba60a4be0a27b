/*
 * Popup component for opening a loot box. On Awake it looks up the Text components for the open
 * button time and for the time-left label and value by child name. The public methods are the
 * targets for its buttons and its initialization.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLootBoxPopUp : MonoBehaviour
{
    Text timeToOpenTextComponent;
    Text timeLeftText;
    Text timeLeftValue;

    private void Awake()
    {
        DefineConnections();
    }

    /// <summary>
    /// Each named child must exist and carry a Text component, or these lookups fail when the popup
    /// wakes.
    /// </summary>
    private void DefineConnections()
    {
        timeToOpenTextComponent = transform.FindDeepChild("OpenButtonTime").GetComponent<Text>();
        timeLeftText = transform.FindDeepChild("LeftTimeCounter_Text").GetComponent<Text>();
        timeLeftValue = transform.FindDeepChild("LeftTimeCounter_Value").GetComponent<Text>();

    }

    public void InitializePopUp(bool openingWithMoney, bool activeTimeCounter)
    {

    }

    public void OnLootBoxDetailsClick()
    {

    }

    public void OnOpenButtonClick()
    {

    }

    public void OnCloseButtonClick()
    {

    }
}
