namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad type for custom formats.
        /// </summary>
        CustomTemplate,
    }
}
