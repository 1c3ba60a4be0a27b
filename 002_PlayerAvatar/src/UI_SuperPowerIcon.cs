/*
 * Holds the super power sprite and copies each assigned sprite to both the icon image and its
 * shadow image so the two stay in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SuperPowerIcon : MonoBehaviour
{
    [SerializeField] Image _superPowerIcon;
    [SerializeField] Image _superPowerIconShadow;

    Sprite _superPowerSprite;
    public Sprite SuperPowerSprite
    {
        get { return _superPowerSprite; }
        set
        {
            _superPowerSprite = value;
            _superPowerIcon.sprite = _superPowerSprite;
            _superPowerIconShadow.sprite = _superPowerSprite;
        }
    }
}
