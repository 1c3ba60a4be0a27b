/*
 * Shows the power's sprite and, whenever IsEnabled is set, tints it with the active or inactive
 * color and resizes it to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperPowerIcon : MonoBehaviour
{
    [SerializeField]
    private Image _powerIconImage;
    [SerializeField]
    private Color _activeColor = Color.black;
    /// <summary>
    /// Both colors default to black, so without inspector values, enabling the icon changes nothing
    /// visible.
    /// </summary>
    [SerializeField]
    private Color _inativeColor = Color.black;

    private bool _isEnabled;
    public bool IsEnabled
    {
        get { return _isEnabled; }
        set
        {
            _isEnabled = value;
            UpdateView();
        }
    }

    private void UpdateView()
    {
        _powerIconImage.color = IsEnabled ? _activeColor : _inativeColor;
        _powerIconImage.SetNativeSize();
    }

    public void InitializeSuperPowerIcon(Sprite superPowerIcon)
    {
        _powerIconImage.sprite = superPowerIcon;
    }
}
