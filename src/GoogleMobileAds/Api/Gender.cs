namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a user's gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The gender of the user is unknown to the app.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The user is a male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// The user is a female.
        /// </summary>
        Female = 2
    }
}
