namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Provides general interface for data import configurations.
    /// </summary>
    public interface IImportConfiguration
    {
        /// <summary>
        /// Gets or sets name of file to be imported.
        /// </summary>
        string ImportFile { get; set; }
    }
}
