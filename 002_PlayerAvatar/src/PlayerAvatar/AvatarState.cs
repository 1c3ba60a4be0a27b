namespace PlayerAvatar
{
    /// <summary>
    /// Contract for one player state; OnStateUpdate returns the state to run next, or null to stay.
    /// </summary>
    public interface AvatarState
    {
        void OnStateEnter();
        void OnStateExit();
        AvatarState OnStateUpdate(float horizontal);
        AvatarStateType StateType();
    }
}
