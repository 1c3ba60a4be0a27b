/*
 * Wraps a Button: setting IsEnabled toggles interactability and swaps between the active and
 * inactive sprites, and OnButtonPressed raises OnSuperPowerButtonPressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperPowerButton : MonoBehaviour
{
    public Observable.Subject OnSuperPowerButtonPressed = new Observable.Subject();

    [SerializeField]
    private Sprite activeSprite;
    [SerializeField]
    private Sprite inactiveSprite;

    public Button button;

    private bool _isEnabled;
    public bool IsEnabled
    {
        get { return _isEnabled; }
        set
        {
            _isEnabled = value;
            UpdateState();
        }
    }

    private void UpdateState()
    {
        // The target graphic is cast to Image, so it must be one. Native size is reapplied because
        // the two sprites may differ in size.
        button.interactable = IsEnabled;
        ((Image)button.targetGraphic).sprite = IsEnabled ? activeSprite : inactiveSprite;
        button.image.SetNativeSize();
    }

    public void OnButtonPressed()
    {
        OnSuperPowerButtonPressed.Rise();
    }

}
