namespace PlayerAvatar
{
    /// <summary>
    /// Resolves a clip name for the idle extras of StandingState; the name is the clip as given.
    /// </summary>
    public static class AnimationNames
    {
        public static string FindWD(string part)
        {
            return part;
        }
    }
}
