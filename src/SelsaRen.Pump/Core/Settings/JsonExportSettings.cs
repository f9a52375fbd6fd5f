using System;
using SelsaRen.Pump.Core.Helpers;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information from the user to the Json export command
    /// </summary>
    [Serializable]
    public sealed class JsonExportSettings : ExportSettings
    {
        /// <summary>
        /// Gets or sets a value whether to export the query/table data as an array or not
        /// </summary>
        [XmlAttribute]
        public bool ExportAsArray { get; set; }
    }
}
