using System;
using Dordevel;
using UnityEngine;

/// <summary>
/// Shows the ads: interstitials at most once a minute and not just after a rewarded video, and
/// rewarded videos through the services plugin.
/// </summary>
public static class AdsBehaviour
{
    private static float lastInterstitialTime;
    private static float lastRewardTime;

    /// <summary>
    /// Returns true when an interstitial is shown.
    /// </summary>
    public static bool ShowInterstitial()
    {
        float now = Time.realtimeSinceStartup;
        if (AdUtils.getIsRemoveAd() || !PlayerData.IsAdsActive
            || now - lastInterstitialTime < Constants.InterstitialDelayTime
            || now - lastRewardTime < Constants.RewardInterstitialDelayTime)
            return false;

        lastInterstitialTime = now;
        AdUtils.loadInterstitialAd();
        return true;
    }

    /// <summary>
    /// onWatchComplete runs only for a video watched to the end; onClose runs when the video
    /// closes, or at once when no video is loaded. The next video is requested after each one.
    /// </summary>
    public static void ShowRewardInterstitial(Action onWatchComplete, Action onClose = null)
    {
        if (!DordevelLocator.getPlugin().IsRewardedVideoLoaded)
        {
            onClose?.Invoke();
            return;
        }

        DordevelLocator.getPlugin().ShowRewardedVideo(() =>
        {
            lastRewardTime = Time.realtimeSinceStartup;
            onWatchComplete?.Invoke();
        }, () =>
        {
            AdUtils.loadRewardVideoAd();
            onClose?.Invoke();
        });
    }
}
