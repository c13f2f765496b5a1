/*
 * Bridges game events to the Android side through the current Unity activity. Each call looks up
 * the activity object again if it is missing, then invokes a named Java method. Event payloads are
 * built as JSON and sent through sendEventData. Ad readiness queries return false when the Java
 * call throws, and reward results come back through showRewardVideoCallBack, which dispatches to
 * UICtrl. Start also picks a CanvasScaler match mode from the screen aspect.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MyTools : MonoBehaviour {

    private static MyTools _instance;

    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    /// <summary>
    /// On first access with no instance, creates a GameObject named myTools and adds this component
    /// to it.
    /// </summary>
    public static MyTools instance
    {
        get {
            if (_instance == null)
            {
                GameObject tool = new GameObject();
                tool.name = "myTools";
                _instance = tool.AddComponent<MyTools>();
            }

            return _instance;
        }

    }

    void Awake()
    {
        // Caches the activity for later calls, and the methods below repeat this lookup while jo
        // is still null.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

        // Use this for initialization
    void Start () {
        FitScreen();
    }

    public void hideSplash()
    {
        // Uses the same lookup as SendData, but without exception handling.
        if (jo == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

            
        jo.Call("HideSplash", string.Empty);
    }

    private void FitScreen()
    {
        // Width over height, where 0.5625 is 9:16. So 1080×1920 gives exactly 0.5625 and matches
        // width, while 1920×1080 gives 1.78 and matches height.
        float scaleHW = (Screen.width * 1.0f) / Screen.height;

         // Only canvases present when Start runs are adjusted.
         CanvasScaler[] cs = FindObjectsOfType<CanvasScaler>();
        if(scaleHW <= .5625)
        {
            foreach (CanvasScaler c in cs)
            {
                c.matchWidthOrHeight = 0;
            }

        }else
        {
            foreach (CanvasScaler c in cs)
            {
                c.matchWidthOrHeight = 1;
            }
        }
    }

    /// <summary>
    /// The offline and bonus collect events share one payload shape: coin amount, whether a reward
    /// video is ready, and a multiplier.
    /// </summary>
    public void offlineData(int coin, bool rv_ready, int multiple)
    {

        JsonData data = new JsonData();
        data["coin"] = coin;
        data["rv_ready"] = rv_ready;
        data["multiple"] = multiple;

        // E.g. coin 100, rv_ready true and multiple 2 go out as
        // offline_collect&{"coin":100,"rv_ready":true,"multiple":2}.
        SendData("offline_collect", data.ToJson());
    }

    public void upgradeOperation(string upgrade_type, int level)
    {

        JsonData data = new JsonData();
        data["upgrade_type"] = upgrade_type;
        data["level"] = level;

        SendData("upgrade", data.ToJson());
    }

    public void bonusCollect(int coin, bool rv_ready, int multiple)
    {

        JsonData data = new JsonData();
        data["coin"] = coin;
        data["rv_ready"] = rv_ready;
        data["multiple"] = multiple;

        SendData("bonus_collect", data.ToJson());
    }

    /// <summary>
    /// Each of the three active_* events sends only the source tag in from.
    /// </summary>
    public void active_rewardvideo(string from)
    {
        JsonData data = new JsonData();
        data["from"] = from;

        SendData("active_rewardvideo", data.ToJson());
    }

    public void active_interstitial(string from)
    {

        JsonData data = new JsonData();
        data["from"] = from;

        SendData("active_interstitial", data.ToJson());
    }

    public void active_booster(string from)
    {

        JsonData data = new JsonData();
        data["from"] = from;

        SendData("active_booster", data.ToJson());
    }


    public void SendData(string key, string value)
    {
        // Any failure in the Java call is logged with its stack trace and swallowed, so it does
        // not reach the caller.
        try
        {
            if (jo == null)
            {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            Debug.LogError("sendData unity    "+key + "&" + value);
            // The key and the JSON are joined with & into a single string argument.
            jo.Call("sendEventData", key + "&" + value);

        }
        catch (Exception e)
        {
            Debug.LogError("intervideo:" + e.StackTrace);
        }
    }

    public bool isRewardVideoReady()
    {
        bool result = false;
        try
        {
            if (jo == null)
            {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            Debug.LogError("isRewardVideoReady   unity  激励视频是否加载好  ");
            // Stays false if the call throws, so an error reads as not ready.
            result = jo.Call<bool>("isRewardVideoReady", string.Empty);

            Debug.LogError("isRewardVideoReady   unity  激励视频加载的结果：  "+result);
        }
        catch (Exception e)
        {
            Debug.LogError("intervideo:" + e.StackTrace);
        }

        return result;

    }

    public bool isInterVideoReady()
    {
        bool result = false;
        try
        {
            if (jo == null)
            {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            Debug.LogError("isInterVideoReady   unity  插屏视频是否加载好  ");
            result = jo.Call<bool>("isInterVideoReady", string.Empty);

            Debug.LogError("isInterVideoReady   unity  插屏视频加载的结果： "+ result);
        }
        catch (Exception e)
        {
            Debug.LogError("intervideo:" + e.StackTrace);
        }

        return result;
    }

    public void showRewardVideoCallBack(string param)
    {
        Debug.LogError("激励视频的回调 " + param);

        // Expects "type,result", e.g. "offline,true", and the string needs at least one comma. A
        // second field of "false" means no reward is given, and unknown types are ignored.
        string[] paramArr = param.Split(',');
        if(paramArr[1] == "false")
        {
            return;
        }

        switch (paramArr[0])
        {
            case "bonus":
                UICtrl._instance.onBonusDoubleCollect();
                break;
            case "offline":
                UICtrl._instance.onOfflineDoubleCollect();
                break;
            case "booster1":
            // Both booster types share one handler, which receives the type name.
            case "booster2":
                UICtrl._instance.onActiveBooster(paramArr[0]);
                break;
        }
    }

    public void showRewardVideo(string type)
    {
        try
        {
            if (jo == null)
            {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            Debug.LogError("showRewardVideo   unity  播放激励视频： " + type);
            jo.Call("showRewardVideo", type);
        }
        catch (Exception e)
        {
            Debug.LogError("intervideo:" + e.StackTrace);
        }
    }

    public void showInterVideo(string type)
    {
        try
        {
            if (jo == null)
            {
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            Debug.LogError("showInterVideo   unity  播放插屏： " + type);
            jo.Call("showInterVideo", type);
        }
        catch (Exception e)
        {
            Debug.LogError("intervideo:" + e.StackTrace);
        }
    }

    public void setVibrator(string param)
    {
        if (jo == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        // This call has no try block, so Java errors reach the caller, unlike with SendData.
        jo.Call("setVibrator", param);
    }

}
