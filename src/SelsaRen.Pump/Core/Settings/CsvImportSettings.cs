/*
 * CSV import settings, serialized by XmlSerializer as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class CsvImportSettings : ImportSettings
    {
        [XmlAttribute]
        public string Encoding { get; set; }
        /// <summary>
        /// Stored as its numeric character code by XmlSerializer.
        /// </summary>
        [XmlAttribute]
        public char SeparatorChar { get; set; }
        /// <summary>
        /// Unsigned, so deserializing a negative value from stored XML fails.
        /// </summary>
        [XmlAttribute]
        public uint SkipLinesCount { get; set; }
        [XmlAttribute]
        public uint HeaderPosition { get; set; }
    }
}
