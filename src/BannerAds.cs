using System;
using GoogleMobileAds.Api;
using UnityEngine;

public static class BannerAds
{

    public static BannerView bannerView;

    public static void init()
    {
        // Banner is created and a request sent on every call; calling init again replaces the
        // field without hiding or destroying the previous view.
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // Create a 320x50 banner at the top of the screen.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("YOUR_TEST_DEVICE_ID")  // My test device. 
            .Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Throws if init has not run, since bannerView is only assigned there.
    /// </summary>
    public static void show()
    {
        bannerView.Show();
    }

    /// <summary>
    /// Like show, needs init to have run first; hiding keeps the view so show can bring it back.
    /// </summary>
    public static void hide()
    {
        bannerView.Hide();
    }

    #region Banner callback handlers

    private static void HandleOnAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    private static void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    private static void HandleOnAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    private static void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    /// <summary>
    /// Not subscribed to any event in init; only the leaving-application handler is wired.
    /// </summary>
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
