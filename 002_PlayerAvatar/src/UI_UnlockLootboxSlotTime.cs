using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The label of a chest whose unlock timer can be started, showing how long the unlock takes.
/// </summary>
public class UI_UnlockLootboxSlotTime : UI_LootboxSlotLabel
{
    [SerializeField] private Text titleText;
    [SerializeField] private Text timeText;

    public string Title
    {
        set { titleText.text = value; }
    }

    public string Time
    {
        get { return timeText.text; }
        set { timeText.text = value; }
    }
}
