namespace PlayerAvatar
{
    /// <summary>
    /// Labels for each player state, as returned by AvatarState.StateType.
    /// </summary>
    public enum AvatarStateType
    {
        Idle,
        Standing,
        Moving,
        Jump,
        MoveToPosition,
        OnStun,
        OnFire,
        TopHit,
        BottomHit,
        AirAttack,
        ServeOverhead,
        FloaterServe,
        JumpServe
    }
}
