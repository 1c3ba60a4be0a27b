/// <summary>
/// Platform queries for the ads setup, answered by the device through the Android implementation
/// of IPlatformUtilities.
/// </summary>
public static class PlatformUtilities
{
    private static readonly IPlatformUtilities platform = new AndroidPlatformUtilities();

    public static bool IsLocationPermissionGranted()
    {
        return platform.IsLocationPermissionGranted();
    }
}
