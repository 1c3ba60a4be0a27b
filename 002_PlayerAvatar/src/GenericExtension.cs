using System.Collections.Generic;

public static class GenericExtension
{
    /// <summary>
    /// True for null and for a value type's default value.
    /// </summary>
    public static bool IsDefault<T>(this T value)
    {
        return EqualityComparer<T>.Default.Equals(value, default(T));
    }
}
