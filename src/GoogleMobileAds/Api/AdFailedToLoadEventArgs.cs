namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Arguments passed in an onAdFailedToLoad event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating an Error message.
        /// </summary>
        public string Message { get; set; }
    }
}
