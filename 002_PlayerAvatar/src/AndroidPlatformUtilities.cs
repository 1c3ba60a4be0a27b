using UnityEngine;

/// <summary>
/// IPlatformUtilities on Android: the current Activity's checkSelfPermission answers
/// PackageManager.PERMISSION_GRANTED (0) once the player has allowed the fine location.
/// </summary>
public class AndroidPlatformUtilities : IPlatformUtilities
{
    private const int PERMISSION_GRANTED = 0;

    public bool IsLocationPermissionGranted()
    {
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        return activity.Call<int>("checkSelfPermission", "android.permission.ACCESS_FINE_LOCATION") == PERMISSION_GRANTED;
    }
}
