namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// CustomNative event arguments.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the custom native ad response.
        /// </summary>
        /// <returns>The custom native ad.</returns>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
