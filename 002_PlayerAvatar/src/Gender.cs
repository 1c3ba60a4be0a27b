/// <summary>
/// Gender options; Male is the zero value and so the default.
/// </summary>
public enum Gender
{
    Male,
    Female,
}
