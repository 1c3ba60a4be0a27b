/*
 * Shows the unlock level of a locked power as the localized SuperPowerLocked string followed by
 * the level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SuperPowerLocked : MonoBehaviour
{
    [SerializeField] private Text _unlockLevelText;
    private const string unlockOffsetSection = "SuperPowerLocked";

    public void SetUnlockLevel(int level)
    {
        _unlockLevelText.text = Singleton<LanguageController>.instance.GetStringWithSpaces(unlockOffsetSection) + level;
    }
}
