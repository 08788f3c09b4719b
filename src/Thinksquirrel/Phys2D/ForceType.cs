namespace Thinksquirrel.Phys2D
{
    /// <summary>
    /// Specifies whether a force is radial (from a single point), or linear (from a line).
    /// </summary>
    public enum ForceType
    {
        /// <summary>
        /// Force emanates from a point source at the transform's position.
        /// </summary>
        Point,
        /// <summary>
        /// Force emanates from a line source spanning the vertical axis of the transform.
        /// </summary>
        Line
    }
}
