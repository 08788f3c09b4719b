// Stand-in for the Google Mobile Ads SDK: a banner served by the fake AdService; it shows once loaded, Show/Hide set visible.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public bool visible { get; private set; }

        public void LoadAd(AdRequest request)
        {
            AdService.Load(this, "banner", ref loaded, OnAdLoaded, OnAdFailedToLoad);
            // As the SDK does, a loaded banner shows itself until hidden.
            visible = loaded;
        }

        public void Show()
        {
            visible = true;
            UnityEngine.Debug.Log("[ads] banner shown");
        }

        public void Hide()
        {
            visible = false;
            UnityEngine.Debug.Log("[ads] banner hidden");
        }
    }
}
