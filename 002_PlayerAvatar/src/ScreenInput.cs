/*
 * Feeds on-screen controls into a player. The arrow axis is polled in UpdateInput, while action
 * buttons push press and release events through handlers subscribed in the constructor. Unregister
 * removes those handlers, and both steps are skipped when no button handler was given.
 */
using UnityEngine;
using PlayerAvatar;

public class ScreenInput : IAvatarInput
{
	MovementArrowsInput _arrows;
	StandardActionButtonsInputHandler _buttons;
	Player _player;

	public ScreenInput(MovementArrowsInput inputArrows, StandardActionButtonsInputHandler inputButtons, Player player)
	{
		_arrows = inputArrows;
		_buttons = inputButtons;
		_player = player;

		Register();
	}

	void Register()
	{
		if (_buttons != null)
		{
			_buttons.actionButtonPressed += OnActionButtonPressed;
			_buttons.actionButtonReleased += OnActionButtonReleased;
		}
	}

    public void UpdateInput()
    {
        // Unlike _buttons, _arrows is used without a null check, so it must be supplied.
        _player.SetMovementInput(_arrows.HorizontalAxisInput);
    }

    public void Unregister()
    {
        if (_buttons != null)
        {
            _buttons.actionButtonPressed -= OnActionButtonPressed;
            _buttons.actionButtonReleased -= OnActionButtonReleased;
        }
    }

    void OnActionButtonReleased(string buttonType)
    {
        // Button events arriving while no player is set are dropped.
        if (_player != null)
        {
            _player.SetButtonReleaseInput(buttonType);
        }
    }

    void OnActionButtonPressed(string buttonType)
    {
        if (_player != null)
        {
            // The button type string is passed through unchanged as the action name.
            _player.SetButtonPressInput(buttonType);
        }
    }
}
