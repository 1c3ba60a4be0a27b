using UnityEngine;

public class UI_SuperPowerProgress : MonoBehaviour
{
    UI_SuperPowerIcon _superPowerIcon;
    UI_SuperPowersLevelsProgress _superPowerLevel;

    public void Initialize(Sprite powerIcon, int level, int maxLevel)
    {
        _superPowerLevel.Initialize(maxLevel, level);
        _superPowerIcon.SuperPowerSprite = powerIcon;
    }
}
