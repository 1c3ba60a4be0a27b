namespace PlayerAvatar
{
    /// <summary>
    /// A state that reacts to an action button release ("HitAction" or "JumpAction"); null means
    /// stay.
    /// </summary>
    public interface IActionButtonReleaseState
    {
        AvatarState OnActionButtonReleased(string type);
    }
}
