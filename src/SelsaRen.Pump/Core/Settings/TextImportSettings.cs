/*
 * Options for reading text files, stored as XML attributes: encoding name, leading lines to skip,
 * header position, an even-lines-only switch, fixed width and the delimiter character.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class TextImportSettings : ImportSettings
    {
        #region Serializable properties

        [XmlAttribute]
        public string Encoding { get; set; }

        [XmlAttribute]
        public uint SkipLinesCount { get; set; }

        [XmlAttribute]
        public uint HeaderPosition { get; set; }

        [XmlAttribute]
        public bool ImportEvenLinesOnly { get; set; }

        [XmlAttribute]
        public uint FixedWidth { get; set; }

        [XmlAttribute]
        public char Delimiter { get; set; }

        #endregion
    }
}
