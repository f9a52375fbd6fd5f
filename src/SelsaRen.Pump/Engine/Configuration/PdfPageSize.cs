namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies PDF page sizes.
    /// </summary>
    public enum PageSize
    {
        /// <summary>
        /// A3.
        /// </summary>
        A3,
        /// <summary>
        /// A4.
        /// </summary>
        A4,
        /// <summary>
        /// Executive.
        /// </summary>
        Executive,
        /// <summary>
        /// Legal.
        /// </summary>
        Legal,
        /// <summary>
        /// Letter.
        /// </summary>
        Letter
    }
}
