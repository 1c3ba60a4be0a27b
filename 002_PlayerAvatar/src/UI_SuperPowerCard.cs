/*
 * Fills a super power card with its level progress and, when one is given, its icon; a null icon
 * leaves the icon already shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SuperPowerCard : MonoBehaviour
{
    [SerializeField] private UI_SuperPowersLevelsProgress _superPowerProgress;
    [SerializeField] private UI_SuperPowerIcon _superPowerIcon;

    public void Initialize(Sprite icon, int level, int maxLevel)
    {
        _superPowerProgress.Initialize(maxLevel, level);
        if (icon != null)
        {
            _superPowerIcon.SuperPowerSprite = icon;
        }
    }

}
