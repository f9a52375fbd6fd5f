using System.ComponentModel;

namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Represents possible types of data transfer.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Export.
        /// </summary>
        [Description("Export")] 
        Export,
        /// <summary>
        /// Import
        /// </summary>
        [Description("Import")] 
        Import
    }
}
