using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Export settings for the Ods format. It adds page layout and file header options to the
    /// styling shared with the Html and Odt settings.
    /// </summary>
    public sealed class OdsExportConfiguration : ExportConfiguration
    {
        public OdsExportConfiguration()
        {
            IncludeHeader = true;
            HeaderForegroundColor = Color.Black;
            HeaderBackgroundColor = Color.Gray;
            HeaderFont = new FontInfo()
            {
                Name = "Segoe UI",
                IsBold = false,
                IsItalic = false,
                IsUnderlined = false,
                Size = 12
            };
            // Borders start at width 0 here, unlike the Html and Odt defaults of 1.
            BorderWidth = 0;
            BorderColor = Color.DarkGray;

            EvenDataRowForegroundColor = Color.Black;
            EvenDataRowBackgroundColor = Color.White;
            OddDataRowForegroundColor = Color.Black;
            OddDataRowBackgroundColor = Color.White;

            EvenDataRowFont = new FontInfo()
            {
                Name = "Segoe UI",
                IsBold = false,
                IsItalic = false,
                IsUnderlined = false,
                Size = 12
            };
            OddDataRowFont = new FontInfo()
            {
                Name = "Segoe UI",
                IsBold = false,
                IsItalic = false,
                IsUnderlined = false,
                Size = 12
            };

            PageSize = PageSize.A4;
            IsLandscapeOrientation = true;
            // Margins are in hundredths of an inch, so 1 means 0.01 inch on each side.
            Margins = new Margins()
            {
                Left = 1,
                Right = 1,
                Top = 1,
                Bottom = 1
            };
            //export to multiple ods files
            ExportToSingleFile = false;
        }
        /// <summary>
        /// Gets or sets whether to include header
        /// </summary>
        public bool IncludeHeader { get; set; }
        /// <summary>
        /// Gets or sets forecolor for header
        /// </summary>
        public Color HeaderForegroundColor { get; set; }
        /// <summary>
        /// Gets or sets backcolor for header
        /// </summary>
        public Color HeaderBackgroundColor { get; set; }
        /// <summary>
        /// Gets or sets header font
        /// </summary>
        public FontInfo HeaderFont { get; set; }
        /// <summary>
        /// Gets or sets border width
        /// </summary>
        public float BorderWidth { get; set; }
        /// <summary>
        /// Gets or sets border color
        /// </summary>
        public Color BorderColor { get; set; }
        /// <summary>
        /// Gets or sets forecolor for even rows
        /// </summary>
        public Color EvenDataRowForegroundColor { get; set; }
        /// <summary>
        /// Gets or sets background color for even rows
        /// </summary>
        public Color EvenDataRowBackgroundColor { get; set; }
        /// <summary>
        /// Gets or sets forecolor for odd rows
        /// </summary>
        public Color OddDataRowForegroundColor { get; set; }
        /// <summary>
        /// Gets or sets background color for odd rows
        /// </summary>
        public Color OddDataRowBackgroundColor { get; set; }
        /// <summary>
        /// Gets or sets font for even rows
        /// </summary>
        public FontInfo EvenDataRowFont { get; set; }
        /// <summary>
        /// Gets or sets font for odd rows
        /// </summary>
        public FontInfo OddDataRowFont { get; set; }
        /// <summary>
        /// Gets or sets paper size
        /// </summary>
        public SelsaRen.Pump.Engine.Configuration.PageSize PageSize { get; set; }
        /// <summary>
        /// Gets or sets orientation
        /// </summary>
        public bool IsLandscapeOrientation { get; set; }
        /// <summary>
        /// Gets or sets margins
        /// </summary>
        public Margins Margins { get; set; }
        /// <summary>
        /// Gets or sets creation date
        /// </summary>
        public DateTime? CreationDate { get; set; }
        /// <summary>
        /// Gets or sets use file creation date as a file header by default
        /// </summary>
        public bool UseCreationDate { get; set; }
        /// <summary>
        /// Gets or sets author
        /// </summary>
        public string Author { get; set; }
        /// <summary>
        /// Gets or sets legal text
        /// </summary>
        public string LegalText { get; set; }
        /// <summary>
        /// Gets or sets a value which indicates whether export data to a single file.
        /// </summary>
        public bool ExportToSingleFile { get; set; }
        /// <summary>
        /// Gets or sets whether to use file header or not
        /// </summary>
        public bool IncludeFileHeader { get; set; } 

        /// <summary>
        /// Sets file header properties
        /// </summary>
        /// <param name="useHeader">Indicates if header should be used or not</param>
        /// <param name="authorChecked">Indicates if author text should be included or not</param>
        /// <param name="author">Author text</param>
        /// <param name="legalChecked">Indicates if legal text should be included or not</param>
        /// <param name="legal">Legal text</param>
        /// <param name="dateChecked">Indicates if current date should be included or not</param>
        public void SetFileHeaderOptions(bool useHeader, bool authorChecked,
            string author, bool legalChecked, string legal, bool dateChecked)
        {
            // IncludeFileHeader is always set, but the other fields change only when useHeader is
            // true. Turning the header off keeps the earlier author, legal text and date.
            IncludeFileHeader = useHeader;
            if (useHeader)
            {
                // An unchecked author or legal text becomes an empty string, not null.
                Author = authorChecked ? author : string.Empty;
                LegalText = legalChecked ? legal : string.Empty;
                // An unchecked date leaves any earlier CreationDate in place. A checked one takes
                // the local time of this call.
                if (dateChecked)
                {
                    CreationDate = DateTime.Now;
                }
            }
        }
        /// <summary>
        /// The base class writes first. Colors are ToArgb integers, so Color.White is stored as -1.
        /// </summary>
        public override void SaveXml(XmlNode rootNode)
        {
            base.SaveXml(rootNode);
            CreateXmlElement(rootNode, "Format", ExportFileFormat.Ods.GetDescription());
            CreateXmlElement(rootNode, "IncludeHeader", IncludeHeader.ToString());
            CreateXmlElement(rootNode, "HeaderForegroundColor", HeaderForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "HeaderBackgroundColor", HeaderBackgroundColor.ToArgb().ToString());
            //header font 
            XmlElement headerFontEle = rootNode?.OwnerDocument.CreateElement("HeaderFont");
            HeaderFont.SaveXml(headerFontEle);
            rootNode.AppendChild(headerFontEle);
            CreateXmlElement(rootNode, "BorderColor", BorderColor.ToArgb().ToString());
            // The width is written with the current culture, so 1.5 becomes "1,5" under a
            // comma-decimal culture. ReadXml also parses with the current culture.
            CreateXmlElement(rootNode, "BorderWidth", BorderWidth.ToString());

            CreateXmlElement(rootNode, "EvenDataRowForegroundColor", EvenDataRowForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "EvenDataRowBackgroundColor", EvenDataRowBackgroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "OddDataRowForegroundColor", OddDataRowForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "OddDataRowBackgroundColor", OddDataRowBackgroundColor.ToArgb().ToString());
            //style
            XmlElement evenFontEle = rootNode?.OwnerDocument?.CreateElement("EvenFont");
            EvenDataRowFont.SaveXml(evenFontEle);
            rootNode.AppendChild(evenFontEle);

            XmlElement oddFontEle = rootNode?.OwnerDocument?.CreateElement("OddFont");
            OddDataRowFont.SaveXml(oddFontEle);
            rootNode.AppendChild(oddFontEle);

            // Margin values are nested in their own element, written as Left, Top, Right, Bottom.
            XmlElement marginEle = rootNode?.OwnerDocument?.CreateElement("Margin");
            CreateXmlElement(marginEle, "Left", Margins.Left.ToString());
            CreateXmlElement(marginEle, "Top", Margins.Top.ToString());
            CreateXmlElement(marginEle, "Right", Margins.Right.ToString());
            CreateXmlElement(marginEle, "Bottom", Margins.Bottom.ToString());
            rootNode.AppendChild(marginEle);

            CreateXmlElement(rootNode, "PageSize", PageSize.ToString());
            CreateXmlElement(rootNode, "IsLandscapeOrientation", IsLandscapeOrientation.ToString());
            // A null CreationDate is written with no text. ReadXml cannot parse that, so it
            // restores null.
            CreateXmlElement(rootNode, "CreationDate", CreationDate?.ToString());
            CreateXmlElement(rootNode, "UseCreationDate", UseCreationDate.ToString());
            CreateXmlElement(rootNode, "Author", Author);
            CreateXmlElement(rootNode, "LegalText", LegalText);
            CreateXmlElement(rootNode, "ExportToSingleFile", ExportToSingleFile.ToString());
            CreateXmlElement(rootNode, "IncludeFileHeader", IncludeFileHeader.ToString());
        }

        /// <summary>
        /// Booleans that are missing or unparsable read as false, so IncludeHeader and
        /// IsLandscapeOrientation lose their default of true when absent.
        /// </summary>
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            XmlNode showColumnHeaderEle = rootNode.SelectSingleNode("IncludeHeader");
            IncludeHeader = bool.TryParse(showColumnHeaderEle?.InnerText, out bool showHeader) && showHeader;
            HeaderForegroundColor = rootNode.ColorFromXml("HeaderForegroundColor");
            HeaderBackgroundColor = rootNode.ColorFromXml("HeaderBackgroundColor");
            EvenDataRowForegroundColor = rootNode.ColorFromXml("EvenDataRowForegroundColor");
            EvenDataRowBackgroundColor = rootNode.ColorFromXml("EvenDataRowBackgroundColor");
            OddDataRowForegroundColor = rootNode.ColorFromXml("OddDataRowForegroundColor");
            OddDataRowBackgroundColor = rootNode.ColorFromXml("OddDataRowBackgroundColor");
            
            XmlNode evenFontEle = rootNode.SelectSingleNode("EvenFont");
            EvenDataRowFont.ReadXml(evenFontEle);

            XmlNode oddFontEle = rootNode.SelectSingleNode("OddFont");
            OddDataRowFont.ReadXml(oddFontEle);
            HeaderFont.ReadXml(rootNode.SelectSingleNode("HeaderFont"));
            BorderColor = rootNode.ColorFromXml("BorderColor");
            string borderWidth = rootNode.SelectSingleNode("BorderWidth")?.InnerText;
            // A missing or unparsable width gives 0, which matches the constructor default.
            BorderWidth = !float.TryParse(borderWidth, out float width) ? 0 : width;

            XmlNode marginEle = rootNode.SelectSingleNode("Margin");
            string left = marginEle.SelectSingleNode("Left")?.InnerText;
            string top = marginEle.SelectSingleNode("Top")?.InnerText;
            string right = marginEle.SelectSingleNode("Right")?.InnerText;
            string bottom = marginEle.SelectSingleNode("Bottom")?.InnerText;
            // Missing or unparsable margin values become 0.
            int l = int.TryParse(left, out int ll) ? ll : 0;
            int r = int.TryParse(right, out int rr) ? rr : 0;
            int t = int.TryParse(top, out int tt) ? tt : 0;
            int b = int.TryParse(bottom, out int bb) ? bb : 0;
            // The Margins constructor takes left, right, top, bottom, which differs from the
            // stored order. A negative value makes it throw ArgumentException.
            Margins = new Margins(l, r, t, b);

            string size = rootNode.SelectSingleNode("PageSize")?.InnerText;
            // Enum.TryParse also accepts numeric text such as "0". Any other unparsable value
            // falls back to A4.
            PageSize = Enum.TryParse(size, out SelsaRen.Pump.Engine.Configuration.PageSize pSize) ?
                                                  pSize : SelsaRen.Pump.Engine.Configuration.PageSize.A4;

            string isLandscape = rootNode.SelectSingleNode("IsLandscapeOrientation")?.InnerText;
            IsLandscapeOrientation = bool.TryParse(isLandscape, out bool landscape) && landscape;
            string creation = rootNode.SelectSingleNode("CreationDate")?.InnerText;
            // Only a parsable date is kept; empty or other text gives null.
            CreationDate = DateTime.TryParse(creation, out DateTime date) ? date : (DateTime?)null;
            string useCreation = rootNode.SelectSingleNode("UseCreationDate")?.InnerText;
            UseCreationDate = bool.TryParse(useCreation, out bool useDate) && useDate;
            Author = rootNode.SelectSingleNode("Author")?.InnerText;
            LegalText = rootNode.SelectSingleNode("LegalText")?.InnerText;
            string singleFile = rootNode.SelectSingleNode("ExportToSingleFile")?.InnerText;
            ExportToSingleFile = bool.TryParse(singleFile, out bool singleExported) && singleExported;
            string fileHeader = rootNode.SelectSingleNode("IncludeFileHeader")?.InnerText;
            IncludeFileHeader = bool.TryParse(fileHeader, out bool isIncluded) && isIncluded;
        }
    }
}
