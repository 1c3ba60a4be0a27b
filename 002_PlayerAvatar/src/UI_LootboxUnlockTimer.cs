using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The countdown label of an unlocking chest: remaining time as a clock and a bar filling up as
/// the time runs out.
/// </summary>
public class UI_LootboxUnlockTimer : UI_LootboxSlotLabel
{
    [SerializeField] private Text titleText;
    [SerializeField] private Text timeText;
    [SerializeField] private Image progressBar;

    private int initialTime;
    private int time;

    public string Title
    {
        set { titleText.text = value; }
    }

    /// <summary>
    /// Remaining seconds.
    /// </summary>
    public int Time
    {
        get { return time; }
        set
        {
            time = value;
            timeText.text = GetFormatedTime();
            progressBar.fillAmount = initialTime > 0 ? 1f - (float)time / initialTime : 1f;
        }
    }

    /// <summary>
    /// The full unlock time, against which the bar is filled.
    /// </summary>
    public void SetInitialTime(int seconds)
    {
        initialTime = seconds;
    }

    public string GetFormatedTime()
    {
        return StringFormater.FormatSecondsToCompleteTime(time);
    }
}
