using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information from the user to the Json import command
    /// </summary>
    [Serializable]
    public sealed class JsonImportSettings : ImportSettings
    {
        /// <summary>
        /// Gets or sets the encoding
        /// </summary>
        [XmlAttribute]
        public string Encoding { get; set;} 
    }
}
