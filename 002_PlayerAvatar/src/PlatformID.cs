/// <summary>
/// Platform codes as powers of two: 1, 2 and 4.
/// </summary>
public enum PlatformID
{
    Android = 1,
    IOS = 2,
    WindowsPhone = 4
}
