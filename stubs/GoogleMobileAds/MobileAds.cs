// Stand-in for the Google Mobile Ads SDK: initialization only prints.
namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        public static void Initialize(string appId)
        {
            UnityEngine.Debug.Log("[ads] initialize " + appId);
        }
    }
}
