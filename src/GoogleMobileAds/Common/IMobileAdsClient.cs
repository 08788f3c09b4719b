/*
 * Calls to start an ads SDK with an app id and to set app volume, muting and iOS background
 * pausing.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
