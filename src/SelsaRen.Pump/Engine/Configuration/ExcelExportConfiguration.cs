/*
 * Holds the settings for an Excel export: file version, header and data-row colors and fonts,
 * borders, page layout, file-header text and whether to export into a single file. The constructor
 * gives every value a usable default. SaveXml writes the values after the base settings, and
 * ReadXml reads them back from the same element names. Colors are stored as ARGB integers, fonts
 * as nested HeaderFont, EvenFont and OddFont elements, and margins as a nested Margin element.
 * ReadXml fills the existing FontInfo objects in place, so it depends on the constructor having
 * created them.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class ExcelExportConfiguration : ExportConfiguration
    {
        #region construction / deconstruction

        public ExcelExportConfiguration()
        {
            Version = ExcelVersion.Excel2007;
            IncludeHeader = true;

            HeaderForegroundColor = Color.Black;
            HeaderBackgroundColor = Color.Gray;
            // Each font gets its own FontInfo instance; if they shared one, the in-place loads of
            // EvenFont, OddFont and HeaderFont in ReadXml would overwrite each other.
            HeaderFont = new FontInfo { Name = "Segoe UI", IsBold = false, IsItalic = false, IsUnderlined = false, Size = 12 };

            BorderWidth = ExcelBorderWidth.Thin;
            BorderColor = Color.DarkGray;

            EvenDataRowForegroundColor = Color.Black;
            EvenDataRowBackgroundColor = Color.White;
            OddDataRowForegroundColor = Color.Black;
            OddDataRowBackgroundColor = Color.White;

            EvenDataRowFont = new FontInfo { Name = "Segoe UI", IsBold = false, IsItalic = false, IsUnderlined = false, Size = 12 };
            OddDataRowFont = new FontInfo { Name = "Segoe UI", IsBold = false, IsItalic = false, IsUnderlined = false, Size = 12 };

            PageSize = PageSize.A4;
            IsLandscapeOrientation = true;

            // Margins start at 1 on each side, whereas ReadXml uses 0 for any side it cannot
            // parse.
            Margins = new Margins { Left = 1, Right = 1, Top = 1, Bottom = 1 };

            if (IncludeFileHeader)
            {
                CreationDate = DateTime.Now;
                Author = Author;
                LegalText = LegalText;

            }

            ExportToSingleFile = false;
        }
        #endregion

        #region public section

        public string Author { get; set; }

        public Color BorderColor { get; set; }

        public ExcelBorderWidth BorderWidth { get; set; }

        /// <summary>
        /// Stays null unless ReadXml finds a parseable date or SetFileHeaderOptions is called with
        /// the date option checked.
        /// </summary>
        public DateTime? CreationDate { get; set; }

        public Color EvenDataRowBackgroundColor { get; set; }

        public FontInfo EvenDataRowFont { get; set; }

        public Color EvenDataRowForegroundColor { get; set; }

        public bool ExportToSingleFile { get; set; }

        public Color HeaderBackgroundColor { get; set; }

        public FontInfo HeaderFont { get; set; }

        public Color HeaderForegroundColor { get; set; }

        public bool IncludeFileHeader { get; set; }

        public bool IncludeHeader { get; set; }

        public bool IsLandscapeOrientation { get; set; }

        public string LegalText { get; set; }

        public Margins Margins { get; set; }

        public Color OddDataRowBackgroundColor { get; set; }

        public FontInfo OddDataRowFont { get; set; }

        public Color OddDataRowForegroundColor { get; set; }

        public PageSize PageSize { get; set; }

        public bool UseCreationDate { get; set; }

        public ExcelVersion Version { get; set; }

        /// <summary>
        /// Load configuration parameters from Xml node
        /// </summary>
        /// <param name="rootNode">Xml node</param>
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            // A missing or unparseable IncludeHeader reads as false, even though a new instance
            // starts with true; every other bool read below follows the same rule.
            var includeHeaderNode = rootNode.SelectSingleNode("IncludeHeader");
            string includeHeaderVal = includeHeaderNode != null ? includeHeaderNode.InnerText : null;
            IncludeHeader = bool.TryParse(includeHeaderVal, out bool includeHeaderValNum) && includeHeaderValNum;

            // Each color is read from the element of the same name that SaveXml writes.
            HeaderForegroundColor = rootNode.ColorFromXml("HeaderForegroundColor");
            HeaderBackgroundColor = rootNode.ColorFromXml("HeaderBackgroundColor");
            EvenDataRowForegroundColor = rootNode.ColorFromXml("EvenDataRowForegroundColor");
            EvenDataRowBackgroundColor = rootNode.ColorFromXml("EvenDataRowBackgroundColor");
            OddDataRowForegroundColor = rootNode.ColorFromXml("OddDataRowForegroundColor");
            OddDataRowBackgroundColor = rootNode.ColorFromXml("OddDataRowBackgroundColor");

            // The EvenFont, OddFont and HeaderFont nodes are passed to ReadXml on the FontInfo
            // objects the constructor built, so those objects must not be null at this point.
            var evenFont = rootNode.SelectSingleNode("EvenFont");
            EvenDataRowFont.ReadXml(evenFont);

            var oddFont = rootNode.SelectSingleNode("OddFont");
            OddDataRowFont.ReadXml(oddFont);

            var headerFont = rootNode.SelectSingleNode("HeaderFont");
            HeaderFont.ReadXml(headerFont);

            BorderColor = rootNode.ColorFromXml("BorderColor");
            string borderWidthAsStr = rootNode.SelectSingleNode("BorderWidth")?.InnerText;
            // An unknown or missing border width falls back to Thin.
            BorderWidth = System.Enum.TryParse(borderWidthAsStr, out ExcelBorderWidth width) ? width : ExcelBorderWidth.Thin;

            // The four sides are read from the children of the Margin element that SaveXml writes.
            // Any side that is missing or not an integer becomes 0, so a Margin element holding
            // only Left 2 gives 2, 0, 0, 0 for left, right, top and bottom.
            var marginNode = rootNode.SelectSingleNode("Margin");
            string leftText = marginNode.SelectSingleNode("Left") ?.InnerText;
            string topText = marginNode.SelectSingleNode("Top") ?.InnerText;
            string rightText = marginNode.SelectSingleNode("Right") ?.InnerText;
            string bottomText = marginNode.SelectSingleNode("Bottom") ?.InnerText;
            int left = int.TryParse(leftText, out int leftNum) ? leftNum : 0;
            int right = int.TryParse(rightText, out int rightNum) ? rightNum : 0;
            int top = int.TryParse(topText, out int topNum) ? topNum : 0;
            int bottom = int.TryParse(bottomText, out int bottomNum) ? bottomNum : 0;
            // System.Drawing.Printing.Margins takes its arguments in the order left, right, top,
            // bottom, so the parsed values are passed in that order rather than the order they
            // were read.
            Margins = new Margins(left, right, top, bottom);

            string pageSizeText = rootNode.SelectSingleNode("PageSize")?.InnerText;
            // PageSize falls back to A4, and Version below falls back to Excel2007, when their
            // text names no enum member; Enum.TryParse also accepts numeric text.
            PageSize = System.Enum.TryParse(pageSizeText, out PageSize size) ? size : PageSize.A4;

            string landscapeOrientationText = rootNode.SelectSingleNode("IsLandscapeOrientation")?.InnerText;
            IsLandscapeOrientation = bool.TryParse(landscapeOrientationText, out bool orient) && orient;

            Version = System.Enum.TryParse(rootNode.SelectSingleNode("Version")?.InnerText, out ExcelVersion version) ? version : ExcelVersion.Excel2007;
            string creationDateText = rootNode.SelectSingleNode("CreationDate")?.InnerText;
            // DateTime.TryParse uses the current culture, which matches the default ToString
            // format that SaveXml writes. A missing or unreadable date leaves CreationDate null.
            CreationDate = DateTime.TryParse(creationDateText, out DateTime creationDate) ? creationDate : (DateTime?)null;

            string includeFileHeaderText = rootNode.SelectSingleNode("IncludeFileHeader")?.InnerText;
            IncludeFileHeader = bool.TryParse(includeFileHeaderText, out bool fileHeader) && fileHeader;

            string useCreationDateText = rootNode.SelectSingleNode("UseCreationDate")?.InnerText;
            UseCreationDate = bool.TryParse(useCreationDateText, out bool creation) && creation;

            Author = rootNode.SelectSingleNode("Author")?.InnerText;
            LegalText = rootNode.SelectSingleNode("LegalText")?.InnerText;

            string exportToSingleFile = rootNode.SelectSingleNode("ExportToSingleFile")?.InnerText;
            ExportToSingleFile = bool.TryParse(exportToSingleFile, out bool exportResult) && exportResult;
        }

        /// <summary>
        /// Save configuration parameters to Xml node
        /// </summary>
        /// <param name="rootNode">Xml node to append</param>
        public override void SaveXml(XmlNode rootNode)
        {
            base.SaveXml(rootNode);
            CreateXmlElement(rootNode, "Format", ExportFileFormat.Excel.GetDescription());
            CreateXmlElement(rootNode, "Version", Version.ToString());

            CreateXmlElement(rootNode    , "IncludeHeader", IncludeHeader.ToString());
            // Colors are stored as signed ARGB integers from ToArgb; opaque black, for example, is
            // written as -16777216.
            CreateXmlElement(rootNode     , "HeaderForegroundColor", HeaderForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode     , "HeaderBackgroundColor", HeaderBackgroundColor.ToArgb().ToString());
            // Each font gets its own child element, created on the owner document, filled by
            // FontInfo.SaveXml and then appended, under the names that ReadXml looks up.
            var headerFontNode = rootNode?.OwnerDocument.CreateElement("HeaderFont");
            HeaderFont.SaveXml(headerFontNode);
            rootNode.AppendChild(headerFontNode);

            CreateXmlElement(rootNode    , "BorderColor", BorderColor.ToArgb().ToString());
            CreateXmlElement(rootNode    , "BorderWidth", BorderWidth.ToString());

            CreateXmlElement(rootNode     , "EvenDataRowForegroundColor", EvenDataRowForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode     , "EvenDataRowBackgroundColor", EvenDataRowBackgroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode     , "OddDataRowForegroundColor", OddDataRowForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode     , "OddDataRowBackgroundColor", OddDataRowBackgroundColor.ToArgb().ToString());
            var evenFontNode = rootNode?.OwnerDocument?.CreateElement("EvenFont");
            EvenDataRowFont.SaveXml(evenFontNode);
            rootNode.AppendChild(evenFontNode);
            var oddFontNode = rootNode?.OwnerDocument?.CreateElement("OddFont");
            OddDataRowFont.SaveXml(oddFontNode);
            rootNode.AppendChild(oddFontNode);

            // The margin sides are nested under a Margin element rather than written flat, which
            // is where ReadXml looks for Left, Top, Right and Bottom.
            var marginNode = rootNode?.OwnerDocument?.CreateElement("Margin");
            CreateXmlElement(marginNode, "Left", Margins.Left.ToString());
            CreateXmlElement(marginNode, "Top", Margins.Top.ToString());
            CreateXmlElement(marginNode, "Right", Margins.Right.ToString());
            CreateXmlElement(marginNode, "Bottom", Margins.Bottom.ToString());
            rootNode.AppendChild(marginNode);

            CreateXmlElement(rootNode, "PageSize", PageSize.ToString());
            CreateXmlElement(rootNode, "IsLandscapeOrientation", IsLandscapeOrientation.ToString());

            CreateXmlElement(rootNode, "IncludeFileHeader", IncludeFileHeader.ToString());
            CreateXmlElement(rootNode, "ExportToSingleFile", ExportToSingleFile.ToString());
            // When no date is set, the text passed is null; otherwise it is the date in the
            // current culture's default date and time format.
            CreateXmlElement(rootNode, "CreationDate", this.CreationDate?.ToString());
            CreateXmlElement(rootNode, "UseCreationDate", UseCreationDate.ToString());
            CreateXmlElement(rootNode, "Author", Author);
            CreateXmlElement(rootNode, "LegalText", LegalText);
            CreateXmlElement(rootNode, "ExportToSingleFile", ExportToSingleFile.ToString());
        }

        /// <summary>
        /// Sets IncludeFileHeader from useHeader. Only when useHeader is true does it set Author
        /// and LegalText, each to the given text or to an empty string when its box is unchecked.
        /// When useHeader is false, the existing Author, LegalText and CreationDate are left as
        /// they were, and an unchecked date box also keeps any earlier CreationDate. For example,
        /// (true, true, "A", false, "L", false) gives Author "A", an empty LegalText and an
        /// unchanged date.
        /// </summary>
        public void SetFileHeaderOptions(bool useHeader, bool authorChecked, string author, 
            bool legalChecked, string legal, bool dateChecked)
        {
            IncludeFileHeader = useHeader;
            if (useHeader)
            {
                Author = authorChecked ? author : string.Empty;
                LegalText = legalChecked ? legal : string.Empty;

                if (dateChecked)
                {
                    CreationDate = DateTime.Now;
                }
            }
        }
        #endregion
    }
}
