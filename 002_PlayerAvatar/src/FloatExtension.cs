public static class FloatExtension
{
    /// <summary>
    /// Where the value lies between min and max, unclamped: min gives 0 and max gives 1, also when
    /// max is below min.
    /// </summary>
    public static float Normalize01(this float value, float min, float max)
    {
        return (value - min) / (max - min);
    }
}
