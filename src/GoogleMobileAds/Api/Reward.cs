namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a reward. https://developers.google.com/admob/android/rewarded-video-ssv#ad_unit_identifier
    /// </summary>
    public class Reward : System.EventArgs
    {
        /// <summary>
        /// Gets the name associated with the reward.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets the number of rewards.
        /// </summary>
        public double Amount { get; set; }
    }
}
