// Stand-in for the Google Mobile Ads SDK: an empty custom native ad, only referred to by CustomNativeEventArgs.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
