using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information from the user to the Odt import command
    /// </summary>
    [Serializable]
    public sealed class OdtImportSettings : ImportSettings
    {
        /// <summary>
        /// Gets or sets a value containing the number of rows to import
        /// </summary>
        [XmlAttribute]
        public uint ImportRowCount { set; get; }

        /// <summary>
        /// Gets or sets a value whether to auto trim all values or not
        /// </summary>
        [XmlAttribute]
        public bool AutoTrimValues { set; get; }
    }
}
