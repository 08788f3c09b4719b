namespace Thinksquirrel.Phys2D
{
    /// <summary>
    /// Specifies whether objects should have gravity applied based on linear distance, or the distance squared for a more realistic effect.
    /// </summary>
    public enum GravityType
    {
        /// <summary>
        /// Gravity is applied in a linear, directional fashion. This option is useful for surfaces.
        /// </summary>
        Linear,
        /// <summary>
        /// Gravity is applied radially using the distance squared and proper scaling. This is more realistic.
        /// </summary>
        DistanceSquared
    }
}
