namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Specifies source/destination type for custom query.
    /// </summary>
    public enum CustomQueryType
    {
        /// <summary>
        /// None.
        /// </summary>
        None,
        /// <summary>
        /// External.
        /// </summary>
        External,
        /// <summary>
        /// Internal.
        /// </summary>
        Internal
    }
}
