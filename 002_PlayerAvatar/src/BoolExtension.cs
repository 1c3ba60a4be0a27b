/// <summary>
/// Converts a bool to an int: true gives 1, false gives 0.
/// </summary>
public static class BoolExtension
{
    public static int ToInt(this bool value)
    {
        return value ? 1 : 0;
    }
}
