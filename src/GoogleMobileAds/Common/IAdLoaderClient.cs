using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface that NativeAdLoader uses to make requests for native ads.
    public interface IAdLoaderClient
    {
        // Raised when an ad is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Raised when an ad has failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Requests ads.
        void LoadAd(AdRequest request);
    }
}
