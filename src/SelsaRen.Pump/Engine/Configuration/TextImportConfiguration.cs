namespace SelsaRen.Pump.Engine.Configuration
{
    using System;
    using System.Xml;

    /// <summary>
    /// Defines the text import configuration
    /// </summary>
    [Serializable]
    public sealed class TextImportConfiguration : ImportConfiguration
    {
        /// <summary>
        /// Gets or sets the character used to delimit columns in text based files
        /// </summary>
        public char? Delimiter { get; set; }

        /// <summary>
        /// Gets or sets the file encoding
        /// </summary>
        public TextEncoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets the width to trim values which are imported from fixed with files (*.txt)
        /// </summary>
        public uint FixedWidth { get; set; }

        /// <summary>
        /// Gets or sets the position of the column header row
        /// </summary>
        public uint HeaderPosition { get; set; }

        /// <summary>
        /// Gets or sets value whether to import files which have even row count (starting from 1) from the file. 
        /// </summary>
        public bool ImportEvenLinesOnly { get; set; }

        /// <summary>
        /// Gets or sets the number of lines to skip from the beginning of the file content. 
        /// </summary>
        public uint SkipLinesCount { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextImportConfiguration"/> class.
        /// Initializes the default instance.
        /// </summary>
        public TextImportConfiguration()
        {
            // ReadXml also falls back to tab and UTF-8 when those elements cannot be parsed.
            Delimiter = '\t';
            Encoding = TextEncoding.Utf8;
            SkipLinesCount = 0;
            HeaderPosition = 0;
            ImportEvenLinesOnly = false;
            FixedWidth = 0;
        }
        public override void WriteToXml(XmlNode rootNode)
        {


            base.WriteToXml(rootNode);
            var element = CreateXmlElement(rootNode, "Encoding", Encoding.ToString());
            rootNode.AppendChild(element);
            XmlElement element1 = CreateXmlElement(rootNode, "SkipLinesCount", SkipLinesCount.ToString());
            rootNode.AppendChild(element1);
            XmlElement element2 = CreateXmlElement(rootNode, "HeaderPosition", HeaderPosition.ToString());
            rootNode.AppendChild(element2);
            XmlElement element3 = CreateXmlElement(rootNode, "ImportEvenLinesOnly", ImportEvenLinesOnly.ToString());
            rootNode.AppendChild(element3);
            XmlElement element4 = CreateXmlElement(rootNode, "FixedWidth", FixedWidth.ToString());
            rootNode.AppendChild(element4);
            // A null Delimiter becomes an empty string, which char.TryParse rejects, so it reads
            // back as a tab.
            XmlElement element5 = CreateXmlElement(rootNode, "Delimiter", Delimiter.ToString());
            rootNode.AppendChild(element5);

        }

        /// <summary>
        /// Only another TextImportConfiguration is copied, all six fields; any other type leaves
        /// this instance unchanged.
        /// </summary>
        public override void Update(ImportConfiguration importConfig)
        {
            if (!(importConfig is TextImportConfiguration textConfig))
                return;

            Delimiter = textConfig.Delimiter;
            Encoding = textConfig.Encoding;
            FixedWidth = textConfig.FixedWidth;
            HeaderPosition = textConfig.HeaderPosition;
            ImportEvenLinesOnly = textConfig.ImportEvenLinesOnly;
            SkipLinesCount = textConfig.SkipLinesCount;
        }

        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            XmlNode encoding = rootNode.SelectSingleNode("Encoding");
            // With the null-conditional, a missing Encoding element falls back to Utf8, as an
            // unknown name does.
            Encoding = Enum.TryParse(encoding?.InnerText, out TextEncoding enc)
                ? enc
                : TextEncoding.Utf8;
            XmlNode encodedValue = rootNode.SelectSingleNode("Delimiter");
            // char.TryParse needs exactly one character, so empty or multi-character text falls
            // back to a tab.
            Delimiter = char.TryParse(encodedValue.InnerText, out char cValue)
                ? cValue
                : '\t';
            XmlNode xmlNode = rootNode.SelectSingleNode("SkipLinesCount");
            // These uint fields get 0 for non-numeric, negative or out-of-range text, the same as
            // the constructor defaults.
            SkipLinesCount = uint.TryParse(xmlNode.InnerText, out uint iValue) ? iValue : 0;
            XmlNode headerPosNode = rootNode.SelectSingleNode("HeaderPosition");
            HeaderPosition = uint.TryParse(headerPosNode.InnerText, out uint hValue) ? hValue : 0;
            XmlNode fixedWidthNode = rootNode.SelectSingleNode("FixedWidth");
            FixedWidth = uint.TryParse(fixedWidthNode.InnerText, out uint fValue) ? fValue : 0;
            var evenLinesNode = rootNode.SelectSingleNode("ImportEvenLinesOnly");
            // A flag that cannot be parsed reads as false, the constructor default.
            ImportEvenLinesOnly = bool.TryParse(evenLinesNode.InnerText, out bool evenLinesValue) ? evenLinesValue : false;
        }
    }
}
