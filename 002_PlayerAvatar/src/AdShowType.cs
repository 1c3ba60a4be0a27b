/// <summary>
/// Ad display format; only full-screen ads are defined, and numbering starts at one.
/// </summary>
public enum AdShowType
{
    FullScreen = 1,
}
