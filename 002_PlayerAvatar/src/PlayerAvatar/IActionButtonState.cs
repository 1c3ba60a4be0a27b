namespace PlayerAvatar
{
    /// <summary>
    /// A state that reacts to an action button press ("HitAction" or "JumpAction"); null means stay.
    /// </summary>
    public interface IActionButtonState
    {
        AvatarState OnActionButtonPressed(string type);
    }
}
