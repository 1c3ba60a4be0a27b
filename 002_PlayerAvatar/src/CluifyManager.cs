/*
 * Chooses between two startup calls based on the device's Android SDK level, which it reads
 * through JNI. Below level 23 it calls StartCluify, and otherwise it calls
 * RequestCluifyPermissions. A static flag makes every later InitializeCluify call return early.
 */
using UnityEngine;

public class CluifyManager {

    /// <summary>
    /// The check uses &lt;, so level 22 takes the direct path and level 23 takes the permission
    /// path.
    /// </summary>
    public static int RUNTIME_PERMISSIONS_MIN_SDK_LEVEL = 23;

    private static bool isInitialized = false;

    public static void InitializeCluify()
    {

        if (isInitialized)
        {
            return;
        }
        

        //Android SDK below Marshmallow
        if (GetSDKLevel() < RUNTIME_PERMISSIONS_MIN_SDK_LEVEL)
        {
            Debug.Log("Starting cluify");
            StartCluify();
        }
        else
        {
            //Android SDK is Marshmallow or higher, request the user for permissions
            Debug.Log("Requesting permissions");
            RequestCluifyPermissions();
           
        }
        // The flag is set whichever branch ran, and nothing in this class clears it.
        isInitialized = true;
    }

    public static void StartCluify()
    {
        new AndroidJavaClass("com.cluify.sdk.Cluify").CallStatic("start", GetActivity());
    }

    public static void RequestCluifyPermissions()
    {
        // The SDK works from the device location, so the permission is asked for before it starts.
        if (!PlatformUtilities.IsLocationPermissionGranted())
        {
            GetActivity().Call("requestPermissions", new string[] { "android.permission.ACCESS_FINE_LOCATION" }, 0);
        }
        StartCluify();
    }

    public static AndroidJavaObject GetActivity()
    {

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return unity.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static int GetSDKLevel()
    {
        System.IntPtr versionClass = AndroidJNI.FindClass("android/os/Build$VERSION");
        // "I" is the JNI type signature for int, matching Build.VERSION.SDK_INT.
        System.IntPtr sdkIntField = AndroidJNI.GetStaticFieldID(versionClass, "SDK_INT", "I");
        return AndroidJNI.GetStaticIntField(versionClass, sdkIntField);
    }
}
