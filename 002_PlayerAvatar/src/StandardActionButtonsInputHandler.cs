using System;
using UnityEngine;

/// <summary>
/// The on-screen Hit and Jump buttons: each ActionButton below this object raises its action name
/// ("HitAction" or "JumpAction") here on pointer down and up.
/// </summary>
public class StandardActionButtonsInputHandler : MonoBehaviour
{
    public Action<string> actionButtonPressed;
    public Action<string> actionButtonReleased;
}
