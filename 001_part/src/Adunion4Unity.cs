/*
 * Wraps Android ad, payment and game Java classes behind a lazily created, scene-persistent
 * singleton. First access calls Init, which binds the Java classes and the current activity,
 * initialises the ad and pay SDKs, and creates two callback GameObjects whose names are handed to
 * the Java side. Public methods then forward calls through JNI, each guarded by a null check on
 * the class handle it uses. In debug mode no Java class is created, and the callback components
 * fire immediately. The IS_ADS_FREE PlayerPrefs key, also set by AdPayCallback, suppresses
 * full-screen ads.
 */
using System.Collections;
using UnityEngine;



///<summary>
/// 广告SDK
/// </summary>
public partial class Adunion4Unity : MonoBehaviour
{
    public static Adunion4Unity Instance
    {
        get
        {
            // The first access builds the host object, keeps it across scene loads and runs Init
            // once, so callers never need to place this component in a scene.
            if (mInstance == null)
            {
                GameObject obj = new GameObject("Adunion4Unity");
                DontDestroyOnLoad(obj);
                mInstance = obj.AddComponent<Adunion4Unity>();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    // Use this for initialization
    ///<summary>
    /// 初始化Android SDK
    /// </summary>
    private void Init()
    {
        // With isDebug set, every Java handle stays null, so the guarded calls below become
        // logging-only no-ops.
        if (!isDebug)
        {
            if (mAndroidGameApiClass == null)
                mAndroidGameApiClass = new AndroidJavaClass(AndroidGameApiClassName);
            if (mAndroidAdClass == null)
                mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
            if (mAndroidPayClass == null)
                mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
            if (mActivity == null)
            {
                // Unity's player class exposes the running activity as the static field
                // currentActivity, which the ad SDK calls need.
                using (AndroidJavaClass cls = new AndroidJavaClass(UnityPlayerName))
                {
                    mActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }

            // The ad SDK is initialised before any handler name is registered, because
            // SetHandleName below uses the same class and activity.
            if (mAndroidAdClass != null && mActivity != null)
                mAndroidAdClass.CallStatic("init", mActivity);

            if (mAndroidPayClass != null && mActivity != null)
                mAndroidPayClass.CallStatic("onCreate", mActivity);

            if (mWindow == null && mActivity != null)
                mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        }
        // Adding the component runs its Awake immediately, which sets AdVedioCallBack.Instance and
        // keeps the object across scenes before Init returns.
        GameObject goVedioCallback = new GameObject();
        goVedioCallback.name = "AdVedioCallBack";
        // The Java side receives only the object's name, so this name and the GameObject name must
        // stay identical.
        SetHandleName(goVedioCallback.name);
        goVedioCallback.AddComponent<AdVedioCallBack>();

        GameObject goPayCallback = new GameObject();
        goPayCallback.name = "PayCallback";
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("setHandleName", goPayCallback.name);
        goPayCallback.AddComponent<AdPayCallback>();
    }

    //设置SDK回调对象
    private void SetHandleName(string name)
    {
        if (!isDebug)
            mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }

    /// <summary>
    /// 显示Banner广告
    /// </summary>
    public void ShowBanner(string position)
    {
        Debug.Log("+++ ShowBanner: " + position);
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("showAd", mActivity, position);
    }

    /// <summary>
    /// 关闭Banner广告
    /// </summary>
    public void CloseBanner()
    {
        Debug.Log("+++ CloseBanner");
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("closeBannerAd", mActivity);
    }

    /// <summary>
    /// Facebook分享
    /// </summary>
    public void FbShare()
    {
        Debug.Log("+++ Share To Fb");
        if (!isDebug)
            mAndroidAdClass.CallStatic("shareFb", mActivity);
    }

    /// <summary>
    /// 设置当前玩家为广告免费玩家
    /// </summary>
    public void SetAdFree()
    {
        Debug.Log("+++ Ads is free now");
        PlayerPrefs.SetInt("IS_ADS_FREE", 1);
    }

    /// <summary>
    /// 显示全屏广告（延时加载）
    /// </summary>
    public void ShowFullScreenAd(string position, float delay)
    {
        // The delay is counted in unscaled time, so an ad scheduled while the game is paused with
        // a time scale of zero still appears.
        StartCoroutine(IShowFullScreenAd(position, delay));
    }

    /// <summary>
    /// 显示全屏广告
    /// </summary>
    public void ShowFullScreenAd(string position)
    {
        // Ad-free players get no full-screen ad. In the delayed overload this check runs after the
        // wait, so a purchase made during the delay still suppresses the ad.
        if (PlayerPrefs.GetInt("IS_ADS_FREE", 0) == 1)
            return;
        Debug.Log("+++ ShowFullScreenAd: " + position);
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("showFullAd", mActivity, position);
    }

    private IEnumerator IShowFullScreenAd(string position, float delay)
    {
        // Yielding on a nested coroutine resumes this one only after WaitForUnscaledTime finishes.
        yield return StartCoroutine(new WaitForUnscaledTime(delay));
        ShowFullScreenAd(position);
    }

    /// <summary>
    /// 显示视频广告
    /// </summary>
    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("showVideo", mActivity, type);

    }


    /// <summary>
    /// 退出游戏，目前是退出当前activity窗口
    /// </summary>
    public void ExitGame()
    {
        Debug.Log("+++ ExitGame: ");
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
    }

    /// <summary>
    /// 支付相关。
    /// </summary>
    public void Pay(int payid)
    {
        Debug.Log("+++ pay id: " + payid);
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("doCharge", payid);
    }

    /// <summary>
    /// 支付相关。
    /// </summary>
    public void Pay(int payid, string payStr)
    {
        Debug.Log("+++ pay id: " + payid + "   payStr: " + payStr);
        // The string is kept so AdPayCallback.SetCallback can replay it when running in debug
        // mode.
        debugPayStr = payStr;
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
    }

    /// <summary>
    /// 弹出吐司框
    /// </summary>
    /// <param name="s">需要显示的字符串</param>
    public void ShowToast(string s)
    {
        Debug.Log("+++Show Tosat：" + s);
        if (mAndroidPayClass != null)
            mAndroidAdClass.CallStatic("toast", s);
    }

    /// <summary>
    /// 弹出提示对话框
    /// </summary>
    /// <param name="msg">提示内容.</param>
    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        if (mAndroidPayClass != null)
            mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }


    /// <summary>
    /// 展示视频广告Icon
    /// </summary>
    /// <param name="imgName">image name.</param>
    /// <param name="position">position string</param>
    /// <param name="x">x</param>
    /// <param name="y">y</param>
    /// <param name="w">width</param>
    /// <param name="h">height</param>
    /// <param name="animation">animation.</param>
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        print("+++ ShowVideoIcon: " + imgName);
        // These fields let CheckInVideoIconArea skip touch tests while no icon is shown.
        isShowVideoIcon = true;
        curIconName = imgName;
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);

    }


    /// <summary>
    /// 隐藏视频icon
    /// </summary>
    public void HiddenVideoIcon()
    {
        print("+++ HiddenVideoIcon");
        isShowVideoIcon = false;
        curIconName = "";
        if (mAndroidAdClass != null)
            mAndroidAdClass.CallStatic("hiddenVideoIcon");

    }

    public bool CheckInVideoIconArea()
    {
        if (!isShowVideoIcon)
            return false;
        // Only the first touch, in the frame it begins, is tested. A touch that started earlier or
        // is held returns false.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float x = Input.GetTouch(0).position.x;
                float y = Input.GetTouch(0).position.y;
                // Unity touch positions are screen pixels from the bottom-left corner, and they
                // are passed to the Java hit test unchanged.
                bool clicked = mAndroidAdClass != null && mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
                Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + clicked);
                return clicked;
            }
        }
        return false;
    }

    /// <summary>
    /// 检测视频广告是否初始化成功
    /// </summary>
    /// <returns><c>true</c>, if video is ready play was checked, <c>false</c> otherwise.</returns>
    public bool IsVideoReadyPlay()
    {

        // Debug mode, or a missing ad class, reports the video as ready, so game code can proceed
        // without the SDK.
        if (!isDebug && mAndroidAdClass != null)
        {
            return mAndroidAdClass.CallStatic<bool>("checkVideoIsReadyToPlay");
        }
        return true;
    }


    public void CloseWindow()
    {
        Debug.Log("+++ CloseWindow");
        if (mAndroidGameApiClass != null)
            mAndroidGameApiClass.CallStatic("removePage");
    }


    public float GetBannerHeight()
    {
        if (mAndroidAdClass != null)
        {
            // The Java side computes the banner height; without the ad class the result is 0, so
            // callers can always use the value safely.
            return mAndroidAdClass.CallStatic<float>("getBannerHeight");
        }
        return 0;
    }
}
