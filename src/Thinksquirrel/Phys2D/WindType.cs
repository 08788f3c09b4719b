namespace Thinksquirrel.Phys2D
{
    /// <summary>
    /// Specifies whether wind should be consistent from a set direction, or vary based on a direction curve.
    /// </summary>
    public enum WindType
    {
        /// <summary>
        /// Wind in a constant direction. This is the traditional behavior of wind.
        /// </summary>
        Constant,

        /// <summary>
        /// Wind in a direction varying over time. This option is useful for changing wind conditions.
        /// </summary>
        Curve
    }
}
