// Stand-in for the ad network service behind AdsInAppManager: showing an ad prints a line, and a rewarded video,
// ready unless a test or the caller says otherwise, completes at once and calls back.
using System;
using UnityEngine;

public static class AdNetwork
{
    public static bool RewardedVideoReady = true;

    public static void ShowInterstitial() => Host.Out.WriteLine("ad: interstitial");

    public static void ShowRewardedVideo(Action onCompleted)
    {
        Host.Out.WriteLine("ad: rewarded video");
        onCompleted();
    }
}
