namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies horizontal text alignment.
    /// </summary>
    public enum HorizontalTextAlignment
    {
        /// <summary>
        /// Left.
        /// </summary>
        Left,
        /// <summary>
        /// Center.
        /// </summary>
        Center,
        /// <summary>
        /// Right.
        /// </summary>
        Right
    }
}
