/*
 * Receives payment results from the native SDK as a comma-separated string. On success it forwards
 * the third field to a one-shot callback registered through SetCallback and marks the player as
 * ad-free.
 */
using System;
using UnityEngine;

public partial class AdPayCallback : MonoBehaviour
{
    public static AdPayCallback Instance { get { return mInstance; } }

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    ///<summary>
    /// SDK回调方法：支付的回调方法
    /// </summary>
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!String.IsNullOrEmpty(result))
        {
            String[] array = result.Split(',');
            // A first field of "1" marks success. For "1,5,abc" the stored callback receives "abc"
            // and is then cleared, so one registration fires at most once.
            if (array[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + array[1]);
                Debug.Log("+++AdPayCallback payStr : " + array[2]);

                if (callback != null)
                {
                    callback(array[2]);
                    callback = null;
                    // The ad-free flag is written only when a callback was waiting, and
                    // ShowFullScreenAd reads the same key.
                    PlayerPrefs.SetInt("IS_ADS_FREE", 1);
                }

            }
        }
    }


    ///<summary>
    /// 设置支付成功回调
    /// </summary>
    public void SetCallback(Action<String> action)
    {
        callback = action;

        // In debug mode the callback runs at once with the string saved by the last two-argument
        // Pay call.
        if (Adunion4Unity.Instance.isDebug)
        {
            callback(Adunion4Unity.Instance.debugPayStr);
        }
    }
}
