using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Core
{
    /// <summary>
    /// Class that maps configuration and export option for selected format
    /// </summary>
    public class ExportHelperModel
    {
        /// <summary>
        /// Export format
        /// </summary>
        public ExportFileFormat ExportFormat { get; set; }

        /// <summary>
        /// Export configuration for selected formart
        /// </summary>
        public ExportConfiguration ExportConfig { get; set; }
    }
}
