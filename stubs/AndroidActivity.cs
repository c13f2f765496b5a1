// Stand-in for the Android activity that embeds the game (UnityPlayer's currentActivity): ads,
// analytics and vibration. There is no ad network or device: each call writes what it was asked
// to the console.
using System;
using UnityEngine;

public class AndroidActivity
{
    // Whether a video is loaded; the example's "ads on" and "ads off" set it.
    public static bool adsReady = true;

    static void Tell(string what) => Console.WriteLine("android: " + what);

    public void HideSplash(string param) => Tell("HideSplash");

    public void sendEventData(string data) => Tell("event " + data);

    public bool isRewardVideoReady(string param)
    {
        Tell("isRewardVideoReady " + adsReady);
        return adsReady;
    }

    public bool isInterVideoReady(string param)
    {
        Tell("isInterVideoReady " + adsReady);
        return adsReady;
    }

    // Once a video is watched, the real side answers "<type>,true" to MyTools; with none loaded,
    // "<type>,false".
    public void showRewardVideo(string type)
    {
        Tell("showRewardVideo " + type);
        GameObject.Find("myTools").SendMessage("showRewardVideoCallBack", type + (adsReady ? ",true" : ",false"));
    }

    public void showInterVideo(string type) => Tell("showInterVideo " + type);

    public void setVibrator(string param) => Tell("setVibrator");
}
