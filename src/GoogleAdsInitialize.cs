/*
 * Runs ads SDK setup once from Awake, preparing the rewarded, interstitial and banner loaders,
 * then removes this component.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleAdsInitialize : MonoBehaviour
{
    /// <summary>
    /// Realtime of the last ad shown; ApplicationExitTracker skips pauses within 3 seconds of it.
    /// </summary>
    public static float lastAdsOpenTime = 0;

    static bool initialized;
    
    private void Awake()
    {
        init();
        Destroy(this);
    }

    public static void init()
    {
        if (initialized) return;
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
        VideoRewardAds.init();
        InterstitialAds.init();
        BannerAds.init();
        initialized = true;
    }
}
