/*
 * Holds one parameterless callback that runs when the native SDK reports a video ad result of 1.
 * It then clears the callback, so each registration fires at most once.
 */
using System;
using UnityEngine;

public partial class AdVedioCallBack : MonoBehaviour {
    public static AdVedioCallBack Instance { get { return mInstance; } }
    
    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }
    
    /// <summary>
    /// SDK回调方法：广告关闭回调方法
    /// </summary>
    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        // The result must be an integer string; any value other than 1 leaves the callback
        // registered.
        if (!String.IsNullOrEmpty(result) && (int.Parse(result) == 1))
        {
            Debug.Log("+++AdVedioCallBack");
            if (callback != null)
            {
                callback();
                callback = null;
            }
        }
    }
    
    ///<summary>
    /// 设置广告关闭回调
    /// </summary>
    public void SetCallback(Action action)
    {
        callback = action;
        // Debug mode bypasses the SDK and fires the callback immediately, leaving it stored.
        if (Adunion4Unity.Instance.isDebug)
        {
            Debug.Log("+++ [Debug]VideoAd callback");
            callback();
        }
    }
}
