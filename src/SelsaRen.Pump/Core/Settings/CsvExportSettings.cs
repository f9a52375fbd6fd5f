/*
 * CSV export settings, serialized by XmlSerializer as XML attributes on a single element.
 */
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class CsvExportSettings : ExportSettings
    {

        [XmlAttribute]
        public string Encoding { get; set; }
        [XmlAttribute]
        public bool ExportHeader { get; set; }
        [XmlAttribute]
        public bool ForceQuote { get; set; }
        /// <summary>
        /// XmlSerializer writes a char attribute as its numeric code, so a comma is stored as 44;
        /// the same holds for SeparatorChar.
        /// </summary>
        [XmlAttribute]
        public char QuoteChar { get; set; }
        [XmlAttribute]
        public char SeparatorChar { get; set; }
        [XmlAttribute]
        public String Date { get; set; }
        [XmlAttribute]
        public String DateTime { get; set; }
        [XmlAttribute]
        public String Time { get; set; }
        /// <summary>
        /// Boolean and Null are stored as integers, while the other format settings are strings.
        /// </summary>
        [XmlAttribute]
        public Int32 Boolean { get; set; }
        [XmlAttribute]
        public String Integer { get; set; }
        [XmlAttribute]
        public String Float { get; set; }
        [XmlAttribute]
        public String Currency { get; set; }
        [XmlAttribute]
        public Int32 Null { get; set; }
    }
}
