/*
 * Wraps the SDK's single rewarded-video object and turns its events into one showVideo call. That
 * call takes a start callback and a finish callback that reports whether a reward was earned. The
 * lazy getter subscribes to each SDK event and forwards it to a static Action field. showVideo
 * swaps those fields for closures serving one show, and clearAllEvent resets them to no-ops.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Serialization;

public static class VideoRewardAds
{
    private static string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    /// <summary>
    /// Set true on the SDK's start event and false on close; read by ApplicationExitTracker.
    /// </summary>
    public static bool adsShowing = false;

    private static RewardBasedVideoAd _rewardBasedVideo;
    /// <summary>
    /// The getter subscribes only on its first read, and its lambdas call whatever the static
    /// fields hold at event time, so replacing a field changes behavior without resubscribing.
    /// </summary>
    public static RewardBasedVideoAd rewardBasedVideo
    {
        get
        {
            if (_rewardBasedVideo == null)
            {
                
                _rewardBasedVideo = RewardBasedVideoAd.Instance;

                _rewardBasedVideo.OnAdLoaded += (sender, args) =>
                {
                    OnAdLoaded(sender, args);
                };
                _rewardBasedVideo.OnAdFailedToLoad += (sender, args) =>
                {
                    OnAdFailedToLoad(sender, args);
                };
                _rewardBasedVideo.OnAdOpening += (sender, args) => { OnAdOpening(sender, args); };
                _rewardBasedVideo.OnAdStarted += (sender, args) =>
                {
                    OnAdStarted(sender, args);
                    adsShowing = true;
                };
                _rewardBasedVideo.OnAdRewarded += (sender, args) => { OnAdRewarded(sender, args); };
                _rewardBasedVideo.OnAdClosed += (sender, args) =>
                {
                    OnAdClosed(sender, args);
                    adsShowing = false;
                };
                _rewardBasedVideo.OnAdLeavingApplication +=
                    (sender, args) => { OnAdLeavingApplication(sender, args); };
            }

            return _rewardBasedVideo;
        }
    }

    /// <summary>
    /// Empty defaults mean forwarding never invokes null.
    /// </summary>
    private static Action<object,EventArgs> OnAdLoaded = (sender, args) => { };
    private static Action<object,EventArgs> OnAdFailedToLoad = (sender, args) => { };
    private static Action<object,EventArgs> OnAdOpening = (sender, args) => { };
    private static Action<object,EventArgs> OnAdStarted = (sender, args) => { };
    private static Action<object,EventArgs> OnAdRewarded = (sender, args) => { };
    private static Action<object,EventArgs> OnAdClosed = (sender, args) => { };
    private static Action<object,EventArgs> OnAdLeavingApplication = (sender, args) => { };

    /// <summary>
    /// Drops any per-show handlers before preloading the first video.
    /// </summary>
    public static void init()
    {
        clearAllEvent();

        prepareVideo();
    }

    public static void prepareVideo()
    {
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("YOUR_TEST_DEVICE_ID")  // My test device. 
            .Build();

        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public static void showVideo(Action onStartAd, Action<bool> onFinish)
    {
        Debug.Log("Request Video Reward Ads");
        // In the Windows editor the ad is simulated: start and a successful finish run at once,
        // without any video.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            GoogleAdsInitialize.lastAdsOpenTime = Time.realtimeSinceStartup;
            onStartAd();
            onFinish(true);
            Debug.Log("Video Reward Success");
        }
        else
        {
            if (rewardBasedVideo.IsLoaded())
            {
                GoogleAdsInitialize.lastAdsOpenTime = Time.realtimeSinceStartup;
                // Removes closures left by an earlier showVideo call so they no longer call that
                // call's callbacks.
                clearAllEvent();
                // Flags captured by the closures below; started and leaved let onStartAd and
                // onFinish run at most once each.
                bool started = false;
                bool leaved = false;
                bool rewarded = false;


                OnAdOpening  = (__sender, __args) =>
                {
                    if (!started)
                    {
                        GoogleAdsInitialize.lastAdsOpenTime = Time.realtimeSinceStartup;
                        onStartAd();
                        started = true;
                    }

                };
                // Opening or starting may come first, and whichever does calls onStartAd. After
                // clearAllEvent, += onto the no-op acts like assignment.
                OnAdStarted += (__sender, __args) =>
                {
                    if (!started)
                    {
                        onStartAd();
                        started = true;
                    }

                };
                OnAdRewarded += (__sender, __args) =>
                {
                    rewarded = true;
                };
                // Example: opening, rewarded, closed gives onStartAd then onFinish(true); a close
                // without the rewarded event gives onFinish(false). Handlers then reset and the
                // next video is requested.
                OnAdClosed  = (__sender, __args) =>
                {
                    if (!leaved)
                    {
                        onFinish(rewarded);
                        leaved = true;
                        clearAllEvent();
                        prepareVideo();
                        Debug.Log("Video Reward Success");
                    }

                };
                OnAdLeavingApplication += (__sender, __args) =>
                {
                };

                rewardBasedVideo.Show();
            }
            else
            {
                // No video is ready, so the handlers below wait for a fresh load and show it when
                // it arrives.
                clearAllEvent();
                bool started = false;
                bool leaved = false;
                bool rewarded = false;


                // A successful load counts as the start, so onStartAd runs before the video is
                // shown.
                OnAdLoaded  = (__sender, __args) =>
                {
                    if (!started)
                    {
                        GoogleAdsInitialize.lastAdsOpenTime = Time.realtimeSinceStartup;
                        onStartAd();
                        started = true;
                        showAds();
                    }
                };
                // On a failed load the caller still gets onStartAd before onFinish(false).
                OnAdFailedToLoad  = (__sender, __args) =>
                {
                    if (!started)
                    {
                        onStartAd();
                        started = true;
                    }

                    if (!leaved)
                    {
                        onFinish(false);
                        leaved = true;
                    }
                };
                OnAdOpening  = (__sender, __args) =>
                {
                    if (!started)
                    {
                        GoogleAdsInitialize.lastAdsOpenTime = Time.realtimeSinceStartup;
                        onStartAd();
                        started = true;
                    }
                };
                OnAdStarted += (__sender, __args) =>
                {
                    if (!started)
                    {
                        onStartAd();
                        started = true;
                    }
                };
                OnAdRewarded += (__sender, __args) =>
                {
                    rewarded = true;
                };
                OnAdClosed  = (__sender, __args) =>
                {
                    if (!leaved)
                    {
                        onFinish(rewarded);
                        leaved = true;
                        clearAllEvent();
                        prepareVideo();
                        Debug.Log("Video Reward Success");
                    }
                };
                OnAdLeavingApplication += (__sender, __args) =>
                {
                };
                // Starts the load these handlers react to.
                prepareVideo();
            }
        }
    }

    /// <summary>
    /// Resets each forwarding target to a no-op so earlier closures stop receiving events.
    /// </summary>
    public static void clearAllEvent()
    {
        OnAdLoaded = (sender, args) => { };
        OnAdFailedToLoad = (sender, args) => { };
        OnAdOpening = (sender, args) => { };
        OnAdStarted = (sender, args) => { };
        OnAdRewarded = (sender, args) => { };
        OnAdClosed = (sender, args) => { };
        OnAdLeavingApplication = (sender, args) => { };
    }

    /// <summary>
    /// Shows only when loaded; otherwise nothing happens here.
    /// </summary>
    private static void showAds()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
}
