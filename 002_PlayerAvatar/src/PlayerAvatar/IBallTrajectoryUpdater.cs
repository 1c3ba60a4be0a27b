namespace PlayerAvatar
{
    /// <summary>
    /// A hit state that may keep re-aiming the ball after the contact.
    /// </summary>
    public interface IBallTrajectoryUpdater
    {
        bool IsBallTrajectoryUpdating();
    }
}
