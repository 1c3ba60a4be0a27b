/*
 * Marks one level slot as active by enabling its image each time IsActive is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SuperPowerLevel : MonoBehaviour
{
    [SerializeField] private Image _activeImage;

    bool _isActive;
    public bool IsActive
    {
        get { return _isActive; }
        set
        {
            _isActive = value;
            UpdateView();
        }
    }

    void UpdateView()
    {
        _activeImage.enabled = IsActive;
    }
}
