/*
 * Two-state button that shows an enable or disable sprite on its required Image. SetState sets the
 * state and sprite without notifying, which suits the initial display. ChangeState flips the
 * state, updates the sprite and then calls the subclass's OnStateChanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(Button))]
public abstract class SwitchableButton : MonoBehaviour
{
    [SerializeField]
    private Sprite _enableSprite;
    [SerializeField]
    private Sprite _disableSprite;

    private Image _targetImage;
    private Button _targetButton;

    private bool _state;

    #region State property

    public bool State
    {
        set
        {
            _state = value;
        }
        get
        {
            return _state;
        }
    }

    #endregion State property

    #region Unity methods

    /// <summary>
    /// Caches the Image that SetState needs; subclasses call base.Awake before they call SetState.
    /// </summary>
    protected virtual void Awake()
    {
        _targetImage = GetComponent<Image>();
        _targetButton = GetComponent<Button>();
    }

    #endregion Unity methods

    public void SetState(bool state)
    {
        State = state;
        SetSprite(State);
    }

    public void SetSprite(bool state)
    {
        // Picks the sprite from State, not from the parameter.
        _targetImage.sprite = State ? _enableSprite : _disableSprite;
    }

    public void ChangeState()
    {
        State = !State;
        SetSprite(State);
        OnStateChanged(State);
    }

    #region Abstract methods

    public abstract void OnStateChanged(bool state);

    #endregion Abstract methods
}
