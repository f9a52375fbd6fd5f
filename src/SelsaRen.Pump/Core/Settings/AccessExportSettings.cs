/*
 * Access export settings, serialized by XmlSerializer with each property as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class AccessExportSettings : ExportSettings
    {
        [XmlAttribute]
        public string Password { get; set; }
        [XmlAttribute]
        public bool IsMdbDatabaseFormat { get; set; }
    }
}
