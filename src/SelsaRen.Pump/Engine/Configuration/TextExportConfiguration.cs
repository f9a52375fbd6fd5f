using System;
using System.Xml;
// ReSharper disable once RedundantUsingDirective
using SelsaRen.Pump.Engine.Properties;

namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Encapsulates serialized text data export settings.
    /// </summary>
    public sealed class TextExportConfiguration : ExportConfiguration
    {
        /// <summary>
        /// These defaults match the fallbacks in ReadXml, except for IncludeHeader, UseTabs and
        /// ShowGrid, which are true here but read back as false when missing.
        /// </summary>
        public TextExportConfiguration()
        {
            UseTabs = true;
            Encoding = TextEncoding.Utf8;
            TabSpacesNumber = 4;
            HorizontalHeaderChar = '=';
            VerticalHeaderChar = '|';
            HorizontalDataRowChar = '-';
            VerticalDataRowChar = '|';
            Alignment = HorizontalTextAlignment.Left;
            ColumnLength = 10;
            LongColumnDataAction = LongDataAction.Truncate;
            ShowGrid = true;
            IncludeHeader = true;
        }

        /// <summary>
        /// Gets or sets encoding of the text file to be exported.
        /// </summary>
        public TextEncoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets whether tabs should be used in text alignment or spaces.
        /// </summary>
        public bool UseTabs { get; set; }

        /// <summary>
        /// Gets or sets number of tab spaces (exported text file)
        /// </summary>
        public ushort TabSpacesNumber { get; set; }

        /// <summary>
        /// Gets or sets whether to include header data (field names) or not in the text file.
        /// </summary>
        public bool IncludeHeader { get; set; }

        /// <summary>
        /// Gets or sets whether the header and data are divided with a line.
        /// </summary>
        public bool ShowGrid { get; set; }

        /// <summary>
        /// Gets or sets the character that should be used to create a horizontal header line.
        /// </summary>
        public char HorizontalHeaderChar { get; set; }

        /// <summary>
        /// Gets or sets the character that should be used to create a vertical header line.
        /// </summary>
        public char VerticalHeaderChar { get; set; }

        /// <summary>
        /// Gets or sets the character that should be used to create a horizontal data row line.
        /// </summary>
        public char HorizontalDataRowChar { get; set; }

        /// <summary>
        /// Gets or sets the character that should be used to create a vertical data row line.
        /// </summary>
        public char VerticalDataRowChar { get; set; }

        /// <summary>
        /// Gets or sets text alignment in the text file.
        /// </summary>
        public HorizontalTextAlignment Alignment { get; set; }

        /// <summary>
        /// Gets or sets the length of the column (exported text file).
        /// </summary>
        public int ColumnLength { get; set; }

        /// <summary>
        /// Gets or sets the way in which the program will respond if the length of data in cell that need to be exported exceeds the specified column length.
        /// </summary>
        public LongDataAction LongColumnDataAction { get; set; }

        /// <summary>
        /// Creates node that describes this <see cref="TextExportConfiguration"/> instance using the specified XML node.
        /// </summary>
        /// <param name="rootNode">Root node.</param>
        public override void SaveXml(XmlNode rootNode)
        {
            // The base elements are written first. The element names below must match the ones
            // ReadXml looks up.
            base.SaveXml(rootNode);

            CreateXmlElement(rootNode, "Format", ExportFileFormat.Text.GetDescription());
            CreateXmlElement(rootNode, "Encoding", Encoding.ToString());
            CreateXmlElement(rootNode, "IncludeHeader", IncludeHeader.ToString());
            CreateXmlElement(rootNode, "UseTabs", UseTabs.ToString());
            CreateXmlElement(rootNode, "TabSpacesNumber", TabSpacesNumber.ToString());
            CreateXmlElement(rootNode, "ShowGrid", ShowGrid.ToString());
            CreateXmlElement(rootNode, "HorizontalHeaderChar", HorizontalHeaderChar.ToString());
            CreateXmlElement(rootNode, "HorizontalDataRowChar", HorizontalDataRowChar.ToString());
            CreateXmlElement(rootNode, "VerticalHeaderChar", VerticalHeaderChar.ToString());
            CreateXmlElement(rootNode, "VerticalDataRowChar", VerticalDataRowChar.ToString());
            CreateXmlElement(rootNode, "Alignment", Alignment.ToString());
            CreateXmlElement(rootNode, "ColumnLength", ColumnLength.ToString());
            // Stored under the element name LongDataAction rather than the property name, and
            // ReadXml reads that same name.
            CreateXmlElement(rootNode, "LongDataAction", LongColumnDataAction.ToString());
        }

        /// <summary>
        /// Sets the value of this <see cref="TextExportConfiguration"/> instance using the specified XML node.
        /// </summary>
        /// <param name="rootNode">Root node.</param>
        public override void ReadXml(XmlNode rootNode)
        {
            // The base settings are restored before the format-specific ones. A missing or
            // unparseable element below falls back to a default instead of throwing.
            base.ReadXml(rootNode);

            // A missing or unparseable flag becomes false, not the constructor's true. UseTabs and
            // ShowGrid behave the same way. The True/False text written by SaveXml parses back
            // unchanged.
            IncludeHeader = bool.TryParse(rootNode.SelectSingleNode("IncludeHeader")?.InnerText, out var include) && include;
            // Enum.TryParse also accepts numeric text, so a number outside the declared members is
            // kept here and makes EncodingConverter.Convert throw.
            Encoding = Enum.TryParse<TextEncoding>(rootNode.SelectSingleNode("Encoding")?.InnerText, out var encoding) ? encoding : TextEncoding.Utf8;
            UseTabs = bool.TryParse(rootNode.SelectSingleNode("UseTabs")?.InnerText, out var useTabs) && useTabs;
            // Text that is negative or above 65535 fails to parse as ushort and falls back to 4.
            TabSpacesNumber = ushort.TryParse(rootNode.SelectSingleNode("TabSpacesNumber")?.InnerText, out var tabs) ? tabs : (ushort)4;
            ShowGrid = bool.TryParse(rootNode.SelectSingleNode("ShowGrid")?.InnerText, out var showGrid) && showGrid;
            // char.TryParse succeeds only for exactly one character, so empty or longer text falls
            // back to the constructor default. The same applies to the three delimiters below.
            HorizontalHeaderChar = char.TryParse(rootNode.SelectSingleNode("HorizontalHeaderChar")?.InnerText, out var hDelimiter) ? hDelimiter : '=';
            HorizontalDataRowChar = char.TryParse(rootNode.SelectSingleNode("HorizontalDataRowChar")?.InnerText, out var hDataRowDelimiter) ? hDataRowDelimiter : '-';
            VerticalHeaderChar = char.TryParse(rootNode.SelectSingleNode("VerticalHeaderChar")?.InnerText, out var vDelimiter) ? vDelimiter : '|';
            VerticalDataRowChar = char.TryParse(rootNode.SelectSingleNode("VerticalDataRowChar")?.InnerText, out var vDataRowDelimiter) ? vDataRowDelimiter : '|';
            Alignment = Enum.TryParse<HorizontalTextAlignment>(rootNode.SelectSingleNode("Alignment")?.InnerText, out var alignment) ? alignment : HorizontalTextAlignment.Left;
            ColumnLength = int.TryParse(rootNode.SelectSingleNode("ColumnLength")?.InnerText, out var colLength) ? colLength : 10;
            LongColumnDataAction = Enum.TryParse<LongDataAction>(rootNode.SelectSingleNode("LongDataAction")?.InnerText, out var dataAction) ? dataAction : LongDataAction.Truncate;
        }
    }
}
