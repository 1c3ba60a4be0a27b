/*
 * Maps five configurable keys onto a player's inputs. KeyboardKeysMap holds the key set read-only.
 * UpdateInput turns the held left and right keys into a -1, 0 or 1 movement axis, forwards press
 * and release of hit and jump as named actions, and raises a super-power request on key down.
 * GetKeyDown and GetKeyUp are true only in the frame of the change, so UpdateInput must run every
 * frame to catch each press and release.
 */
using UnityEngine;
using PlayerAvatar;

public struct KeyboardKeysMap
{
	KeyCode _hit;
	KeyCode _left;
	KeyCode _right;
	KeyCode _jump;
	KeyCode _superPower;

	/// <summary>
	/// The parameter order is left, right, jump, hit, superPower, which differs from the field
	/// order.
	/// </summary>
	public KeyboardKeysMap(KeyCode left, KeyCode right, KeyCode jump, KeyCode hit, KeyCode superPower)
	{
		_hit = hit;
		_left = left;
		_right = right;
		_jump = jump;
		_superPower = superPower;
	}

	public KeyCode Hit { get { return _hit; } }
	public KeyCode Left { get { return _left; } }
	public KeyCode Right { get { return _right; } }
	public KeyCode Jump { get { return _jump; } }
	public KeyCode SuperPower { get { return _superPower; } }
}

public class KeyboardInput : IAvatarInput
{
	KeyboardKeysMap _keysMap;
	Player _player;

	public KeyboardInput(KeyboardKeysMap keysMap, Player player)
	{
		_keysMap = keysMap;
		_player = player;
	}

	public void Unregister()
	{
	}

	public void UpdateInput()
	{
		// Holding both keys cancels to 0; right alone gives 1 and left alone gives -1.
		float horizontalAxis = Input.GetKey(_keysMap.Right).ToInt() - Input.GetKey(_keysMap.Left).ToInt();
		_player.SetMovementInput(horizontalAxis);

		if (Input.GetKeyDown(_keysMap.Hit))
		{
			_player.SetButtonPressInput("HitAction");
		}

		if (Input.GetKeyUp(_keysMap.Hit))
		{
			_player.SetButtonReleaseInput("HitAction");
		}

		if (Input.GetKeyDown(_keysMap.Jump)) 
		{
			_player.SetButtonPressInput("JumpAction");
		}

		if (Input.GetKeyUp(_keysMap.Jump))
		{
			_player.SetButtonReleaseInput("JumpAction");
		}

		if (Input.GetKeyDown(_keysMap.SuperPower))
		{
			// Super power only reacts to key down; its release is not forwarded.
			PlayerObservers.SuperPowerActivateRequest.Rise(_player);
		}
	}
}
