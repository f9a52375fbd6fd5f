/*
 * Options for exporting data as SQL statements, all written as XML attributes: the statement text,
 * header and file-header switches, author and legal text, and the IncludePrint and IncludeComments
 * switches.
 */
using SelsaRen.Pump.Engine.Configuration;
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class SqlExportSettings : ExportSettings
    {
		
		#region Serializable properties

        [XmlAttribute]
        public string Statement { get; set; }

        [XmlAttribute]
        public bool IncludeHeader { get; set; }

        [XmlAttribute]
        public string Author { get; set; }

        [XmlAttribute]
        public string LegalText { get; set; }

        [XmlAttribute]
        public bool IncludePrint { get; set; }

        [XmlAttribute]
        public bool IncludeComments { get; set; }

        [XmlAttribute]
        public bool IncludeFileHeader { get; set; }

        #endregion
    }
}
