/// <summary>
/// Platform-specific query reporting whether location permission is granted.
/// </summary>
public interface IPlatformUtilities
{
    bool IsLocationPermissionGranted();
}
