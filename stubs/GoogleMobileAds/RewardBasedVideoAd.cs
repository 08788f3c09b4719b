// Stand-in for the Google Mobile Ads SDK: the rewarded video singleton served by the fake AdService, shown once per load.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdService.Load(this, "rewarded video", ref loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // Each event is read when raised, and loaded is cleared first, so handlers may load again.
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            AdService.Raise(this, OnAdOpening, EventArgs.Empty, "rewarded video opening");
            AdService.Raise(this, OnAdStarted, EventArgs.Empty, "rewarded video started");
            if (!AdService.closeEarly)
            {
                AdService.Raise(this, OnAdRewarded, new Reward { Type = "coins", Amount = 1 }, "rewarded video rewarded coins 1");
            }
            AdService.Raise(this, OnAdClosed, EventArgs.Empty, "rewarded video closed");
        }
    }
}
