/*
 * Settings for importing from a database table or a custom query, serialized by XmlSerializer with
 * each property, including the connection details, as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class DatabaseImportSettings : ImportSettings
    {
        [XmlAttribute]
        public string ServerName { get; set; }
        [XmlAttribute]
        public string Database { get; set; }
        [XmlAttribute]
        public string Username { get; set; }
        [XmlAttribute]
        public string Password { get; set; }
        [XmlAttribute]
        public string SourceTable { get; set; }
        [XmlAttribute]
        public string CustomQuery { get; set; }
    }
}
