// Stand-in for the ad SDKs behind the game's AdsHandler (interstitials, banners, rewarded
// video): it shows no ad, logs each call and keeps whether the banner shows.
using System;
using UnityEngine;

public class AdsHandler
{
    public static AdsHandler Instance { get; } = new AdsHandler();

    // Whether a rewarded video counts as watched to the end. It is false, so the video's reward
    // is not given; only a test's own call may set it.
    public static bool VideoWatchedToEnd;

    public bool BannerShown { get; private set; }

    public void LoadIntestitialApplovin() => Debug.Log("AdsHandler.LoadIntestitialApplovin");

    public void ShowChartboost() => Debug.Log("AdsHandler.ShowChartboost");

    public void ShowIntestitialAdmob() => Debug.Log("AdsHandler.ShowIntestitialAdmob");

    public void ShowIntestitial() => Debug.Log("AdsHandler.ShowIntestitial");

    public void ShowUnityAd() => Debug.Log("AdsHandler.ShowUnityAd");

    public void ShowBanner(bool top)
    {
        BannerShown = true;
        Debug.Log("AdsHandler.ShowBanner " + top);
    }

    public void RemoveBanner()
    {
        BannerShown = false;
        Debug.Log("AdsHandler.RemoveBanner");
    }

    public static void PlayUnityVideoAd(Action<bool> callback)
    {
        Debug.Log("AdsHandler.PlayUnityVideoAd");
        callback(VideoWatchedToEnd);
    }
}
