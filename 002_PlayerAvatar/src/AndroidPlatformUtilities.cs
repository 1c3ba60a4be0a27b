/// <summary>
/// IPlatformUtilities on Android: the current Activity's checkSelfPermission answers
/// PackageManager.PERMISSION_GRANTED (0) once the player has allowed the fine location.
/// </summary>
public class AndroidPlatformUtilities : IPlatformUtilities
{
    private const int PERMISSION_GRANTED = 0;

    public bool IsLocationPermissionGranted()
    {
        return CluifyManager.GetActivity().Call<int>("checkSelfPermission", "android.permission.ACCESS_FINE_LOCATION") == PERMISSION_GRANTED;
    }
}
