namespace Thinksquirrel.Phys2D
{
    /// <summary>
    /// Specifies the mode in which force will decay.
    /// </summary>
    public enum DecayMode
    {
        /// <summary>
        /// The force will not decay.
        /// </summary>
        None,
        /// <summary>
        /// The force decays instantly after a set distance.
        /// </summary>
        Step,
        /// <summary>
        /// The force decays linearly over set distance.
        /// </summary>
        Linear,
        /// <summary>
        /// The force decays with the inverse square of the distance.
        /// </summary>
        InverseSquare,
        /// <summary>
        /// The force decays according to a given animation curve.
        /// </summary>
        Curve,
    }
}
