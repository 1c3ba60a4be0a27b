/*
 * Sets a power's level progress and its icon together; unlike UI_SuperPowerCard, it assigns the
 * icon even when it is null.
 */
using UnityEngine;

public class UI_SuperPowerProgress : MonoBehaviour
{
    [SerializeField] UI_SuperPowerIcon _superPowerIcon;
    [SerializeField] UI_SuperPowersLevelsProgress _superPowerLevel;

    public void Initialize(Sprite powerIcon, int level, int maxLevel)
    {
        _superPowerLevel.Initialize(maxLevel, level);
        _superPowerIcon.SuperPowerSprite = powerIcon;
    }
}
