using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Interface that IAdLoaderClient uses to make requests for Native custom ads.
    public interface ICustomNativeTemplateClient
    {
        // Returns the format specified by the ad unit in DFP console.
        string GetTemplateId();

        // Returns the image for the given key in ByteArray format, or null.
        byte[] GetImageByteArray(string key);

        // Returns the list of asset names for all available assets, preferably not null.
        List<string> GetAvailableAssetNames();

        // Returns the text for the given asset name.
        string GetText(string key);

        // Performs click action for the given asset name.
        void PerformClick(string assetName);

        // Record impression event for the current Ad.
        void RecordImpression();
    }
}
