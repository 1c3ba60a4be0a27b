/// <summary>
/// Platform queries for the ads setup. The project holds no platform implementation of
/// IPlatformUtilities, so location permission counts as not granted and ads use no geolocation.
/// </summary>
public static class PlatformUtilities
{
    public static bool IsLocationPermissionGranted()
    {
        return false;
    }
}
