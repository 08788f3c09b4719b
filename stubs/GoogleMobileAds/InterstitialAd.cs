// Stand-in for the Google Mobile Ads SDK: an interstitial served by the fake AdService, shown once per load.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            AdService.Load(this, "interstitial", ref loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            AdService.Raise(this, OnAdOpening, EventArgs.Empty, "interstitial opening");
            AdService.Raise(this, OnAdClosed, EventArgs.Empty, "interstitial closed");
        }

        // Releases the ad: it can't be shown again.
        public void Destroy()
        {
            loaded = false;
            UnityEngine.Debug.Log("[ads] interstitial destroyed");
        }
    }
}
