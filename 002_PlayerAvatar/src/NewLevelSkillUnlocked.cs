/*
 * Displays an unlock popup for a super power, fetching its icon from the SuperPowerDataManager
 * singleton and reusing that sprite for a shadow image.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewLevelSkillUnlocked : MonoBehaviour
{
    #region Variables

    // Components
    [SerializeField]
    private Image skillImage;
    [SerializeField]
    private Image skillShadowImage;

    #endregion Variables

    #region Unlocked power properties

    private SuperPowers.SuperPower _unlockedPower;

    #endregion Unlocked power properties

    #region New unlocked skill dialog methods

    public void ShowSkillUnlocked(SuperPowers.SuperPower power)
    {
        _unlockedPower = power;
        skillImage.sprite = Singleton<SuperPowerDataManager>.instance.GetBaseSuperPowerList(_unlockedPower).GetIcon();
        skillShadowImage.sprite = skillImage.sprite;
        // Activated last, so the popup first appears with both sprites already assigned.
        gameObject.SetActive(true);
    }

    #endregion New unlocked skill dialog methods
}
