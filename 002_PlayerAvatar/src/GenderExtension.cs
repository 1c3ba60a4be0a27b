using System;

public static class GenderExtension
{
    /// <summary>
    /// Accepts a member name in any case or its number; an empty or unknown value gives Male.
    /// </summary>
    public static Gender ParseGender(string gender)
    {
        Gender parsed;
        if (Enum.TryParse(gender, true, out parsed) && Enum.IsDefined(typeof(Gender), parsed))
        {
            return parsed;
        }
        return Gender.Male;
    }
}
