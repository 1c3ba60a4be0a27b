namespace PlayerAvatar
{
    /// <summary>
    /// Which hit a body part tracker serves; serialized in BodyPartTracker by its number.
    /// </summary>
    public enum TriggerType
    {
        RightHand,
        RightHandServe,
        AirAttack
    }
}
