/*
 * Options for plain-text export, all written as XML attributes. They cover encoding, tab use and
 * width, header and grid switches, the characters used for header and data-row lines, alignment
 * and column length.
 */
using SelsaRen.Pump.Engine.Configuration;
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class TextExportSettings : ExportSettings
    {
		#region Serializable properties

        /// <summary>
        /// The encoding is kept as a name string so it can be written as an attribute.
        /// </summary>
        [XmlAttribute]
        public string Encoding { get; set; }

        [XmlAttribute]
        public bool UseTabs { get; set; }

        [XmlAttribute]
        public ushort TabSpacesNumber { get; set; }

        [XmlAttribute]
        public bool IncludeHeader { get; set; }

        [XmlAttribute]
        public bool ShowGrid { get; set; }

        [XmlAttribute]
        public char HorizontalHeaderChar { get; set; }

        [XmlAttribute]
        public char VerticalHeaderChar { get; set; }

        [XmlAttribute]
        public char HorizontalDataRowChar { get; set; }

        [XmlAttribute]
        public char VerticalDataRowChar { get; set; }

        [XmlAttribute]
        public string Alignment { get; set; }

        [XmlAttribute]
        public int ColumnLength { get; set; }

        #endregion
    }
}
