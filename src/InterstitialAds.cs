using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Full-screen ads, at most one per 120 seconds through LimitedShow, and none once ads are removed.
/// </summary>
public static class InterstitialAds
{
    private static string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private static InterstitialAd interstitial;

    public static bool adsShowing;
    private static float oldTime;

    public static void init()
    {
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnAdClosed;
        // After each close the shown instance is destroyed and a new one is built and loaded, since
        // one instance is shown once.
        interstitial.OnAdClosed += (sender, args) => { interstitial.Destroy(); init(); };
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("YOUR_TEST_DEVICE_ID")  // My test device. 
            .Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    /// <summary>
    /// oldTime starts at zero, so the first call can show only after 120 seconds of real time, e.g.
    /// at 130 s but not at 90 s.
    /// </summary>
    public static bool LimitedShow()
    {
        float timeToLimit = 120; //2 phut
        float timeDelta = Time.realtimeSinceStartup - oldTime;
        // show() runs only when the interval has passed, and the timer resets only when it reports
        // success.
        if (timeDelta >= timeToLimit && show())
        {
            oldTime = Time.realtimeSinceStartup;
            return true;
        }

        return false;
    }

    public static bool show()
    {
        // Reports success without showing, so LimitedShow still restarts its two-minute timer.
        if (RemoveAdsPref.isAdsRemoved())
        {
            return true;
        }

        if (interstitial != null && interstitial.IsLoaded())
        {
            // Recorded before Show so the exit tracker ignores the pause that the ad itself
            // causes.
            GoogleAdsInitialize.lastAdsOpenTime = Time.realtimeSinceStartup;
            interstitial.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    #region Interstitial callback handlers

    private static void HandleOnAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    private static void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    private static void HandleOnAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
        // Read by the exit tracker to tag a leave as happening during an ad.
        adsShowing = true;
    }

    private static void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
        adsShowing = false;
    }

    private static void HandleOnAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    private static void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleOnAdLeavingApplication event received");
    }

    #endregion
}
