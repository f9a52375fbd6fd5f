namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Represents data source type.
    /// </summary>
    public enum ImportSourceType
    {
        /// <summary>
        /// File.
        /// </summary>
        FileSource,
        /// <summary>
        /// Server.
        /// </summary>
        LiveSource
    }
}
