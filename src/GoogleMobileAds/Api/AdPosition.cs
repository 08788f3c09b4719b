namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents banner ad positions.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Banner positioned at top of screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Banner positioned at bottom of screen.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Banner positioned at top left of screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Banner positioned at top right of screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Banner positioned at bottom left of screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Banner positioned at bottom right of screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Banner positioned at center of the screen.
        /// </summary>
        Center = 6
    }
}
