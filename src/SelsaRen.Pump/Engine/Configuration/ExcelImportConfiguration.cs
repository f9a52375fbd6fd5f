/*
 * Holds the settings for importing from an Excel workbook: version, sheet, an optional cell range,
 * whether data is read by rows or columns, and where a header sits. The constructor sets defaults.
 * Update copies all six settings from another instance of the same type. WriteToXml and ReadXml
 * store and restore them as child elements after the base class has handled its own. ReadXml falls
 * back to the constructor's values for a missing or unparsable element, except ImportByRows, which
 * then becomes false.
 */
using SelsaRen.Common.Configuration;
using System;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    [Serializable]
    public sealed class ExcelImportConfiguration : ImportConfiguration
    {
        public ExcelImportConfiguration()
        {
            Version = ExcelVersion.Excel2007;
            Sheet = "Sheet1";
            Range = null;
            ImportByRows = true;
            HeaderType = ExcelHeaderType.None;
            HeaderPosition = 0;
        }

        /// <summary>
        /// Gets or sets input file header position 
        /// </summary>
        public uint HeaderPosition { get; set; }

        /// <summary>
        /// Gets or sets input file header type 
        /// </summary>
        public ExcelHeaderType HeaderType { get; set; }

        /// <summary>
        /// If imports data from Excel file by rows, otherwise if by columns
        /// </summary>
        public bool ImportByRows { get; set; }

        /// <summary>
        /// Gets or sets range of cells in Excel spreadsheet
        /// </summary>
        public ExcelCellRange Range { get; set; }

        /// <summary>
        /// Gets or sets Excel spreadsheet name
        /// </summary>
        public string Sheet { get; set; }

        /// <summary>
        /// Gets or sets version of Excel you are importing data from
        /// </summary>
        public ExcelVersion Version { get; set; }

        /// <summary>
        /// Copies every Excel setting from importConfig when it is an ExcelImportConfiguration; any
        /// other type, or null, leaves this instance unchanged, and base-class settings are not
        /// touched by this method.
        /// </summary>
        public override void Update(ImportConfiguration importConfig)
        {
            ExcelImportConfiguration config = importConfig as ExcelImportConfiguration;
            if (config == null)
            {
                return;
            }
            this.HeaderPosition = config.HeaderPosition;
            this.HeaderType = config.HeaderType;
            this.ImportByRows = config.ImportByRows;
            this.Range = config.Range;
            this.Sheet = config.Sheet;
            this.Version = config.Version;
        }

        /// <summary>
        /// Writes the base settings first, then one child element per property; enums and bools go
        /// out through ToString, so Version is stored as its member name, which is the form
        /// Enum.TryParse in ReadXml accepts.
        /// </summary>
        public override void WriteToXml(XmlNode rootNode)
        {
            base.WriteToXml(rootNode);

            XmlElement versionEle = CreateXmlElement(rootNode, "Version", Version.ToString());
            rootNode.AppendChild(versionEle);

            XmlElement sheetEle = CreateXmlElement(rootNode, "Sheet", Sheet);
            rootNode.AppendChild(sheetEle);

            // Range is written as a nested element with Start before End, and ReadXml reads them
            // by position through FirstChild and LastChild, so this order must be kept.
            XmlElement rangeEle = rootNode.OwnerDocument?.CreateElement("Range");
            XmlElement startEle = CreateXmlElement(rangeEle, "Start", Range?.StartCell);
            XmlElement endEle = CreateXmlElement(rangeEle, "End", Range?.EndCell);
            rangeEle.AppendChild(startEle);
            rangeEle.AppendChild(endEle);
            rootNode.AppendChild(rangeEle);

            XmlElement importByRowsEle = CreateXmlElement(rootNode, "ImportByRows", ImportByRows.ToString());
            rootNode.AppendChild(importByRowsEle);

            XmlElement headerPosition = CreateXmlElement(
                rootNode, "HeaderPosition", HeaderPosition.ToString());
            rootNode.AppendChild(headerPosition);

            XmlElement headerType = CreateXmlElement(
                rootNode, "HeaderType", HeaderType.ToString());
            rootNode.AppendChild(headerType);
        }

        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            XmlNode sheetEle = rootNode.SelectSingleNode("Sheet");
            // Only a missing Sheet element restores Sheet1; an element that is present but empty
            // gives an empty sheet name.
            Sheet = sheetEle?.InnerText ?? "Sheet1";

            XmlNode versionEle = rootNode.SelectSingleNode("Version");
            // Enum.TryParse fails on null or an unknown name, so a missing Version element falls
            // back to Excel2007.
            Version = Enum.TryParse(versionEle?.InnerText, out ExcelVersion version) ? version : ExcelVersion.Excel2007;

            XmlNode importByRowsEle = rootNode.SelectSingleNode("ImportByRows");
            // Only text that bool.TryParse reads as true gives true; a missing element yields
            // false rather than the constructor's true.
            ImportByRows = bool.TryParse(importByRowsEle?.InnerText, out bool importByRows) && importByRows;

            XmlNode headerPosEle = rootNode.SelectSingleNode("HeaderPosition");
            // Text such as 3 gives 3, while negative or non-numeric text such as -1 fails
            // uint.TryParse and gives 0.
            HeaderPosition = uint.TryParse(headerPosEle?.InnerText, out uint pos) ? pos : 0;

            XmlNode headerTypeEle = rootNode.SelectSingleNode("HeaderType");
            HeaderType = Enum.TryParse(headerTypeEle?.InnerText, out ExcelHeaderType type) ?
                                                type : ExcelHeaderType.None;

            // The Range element is expected to exist, with the start cell as its first child and
            // the end cell as its last.
            XmlNode range = rootNode.SelectSingleNode("Range");
            string startCell = range.FirstChild.InnerText;
            string endCell = range.LastChild.InnerText;

            // Both references must be non-empty to build a range: Start A1 with End C10 gives that
            // range, while an empty Start or End gives a null Range.
            Range = string.IsNullOrEmpty(startCell) || string.IsNullOrEmpty(endCell) ?
                                                null : new ExcelCellRange() {StartCell = startCell, EndCell = endCell};
        }
    }
}
