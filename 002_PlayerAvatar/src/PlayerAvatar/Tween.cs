namespace PlayerAvatar
{
    /// <summary>
    /// Maps a progress x in 0..1 to an eased value.
    /// </summary>
    public interface Tween
    {
        float Progress(float x);
    }
}
