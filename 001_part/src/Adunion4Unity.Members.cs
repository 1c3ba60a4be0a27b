using UnityEngine;

/// <summary>
/// The SDK bridge's state: the Java classes it calls and the video icon it shows. isDebug is
/// false, so every call goes through the Java side.
/// </summary>
public partial class Adunion4Unity
{
    private const string AndroidGameApiClassName = "com.adunion.sdk.GameApi";
    private const string AndroidAdClassName = "com.adunion.sdk.AdApi";
    private const string AndroidPayClassName = "com.adunion.sdk.PayApi";
    private const string UnityPlayerName = "com.unity3d.player.UnityPlayer";

    private static Adunion4Unity mInstance;

    public bool isDebug = false;
    public string debugPayStr = "";

    private AndroidJavaClass mAndroidGameApiClass;
    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    private AndroidJavaObject mActivity;
    private AndroidJavaObject mWindow;

    private bool isShowVideoIcon = false;
    private string curIconName = "";
}
