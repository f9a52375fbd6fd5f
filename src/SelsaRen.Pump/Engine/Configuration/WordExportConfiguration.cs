namespace SelsaRen.Pump.Engine.Configuration
{
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Xml;
    using Shared.Extensions;

    /// <summary>
    /// Defines Word export configuration
    /// </summary>
    public sealed class WordExportConfiguration : ExportConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WordExportConfiguration"/> class
        /// </summary>
        public WordExportConfiguration()
        {
            // ReadXml assigns every property below, but it fills the three FontInfo objects in
            // place, so the constructor must always create them.
            Version = WordVersion.Word2007;
            IncludeHeader = true;
            HeaderForegroundColor = Color.Black;
            HeaderBackgroundColor = Color.Gray;
            // Each font gets its own FontInfo instance, so changing or reading one style leaves
            // the other two unchanged.
            HeaderFont = new FontInfo
            {
                Name = "Segoe UI",
                IsBold = false,
                IsItalic = false,
                IsUnderlined = false,
                Size = 12
            };

            BorderWidth = 1f;
            BorderColor = Color.DarkGray;
            EvenDataRowForegroundColor = Color.Black;
            EvenDataRowBackgroundColor = Color.White;
            OddDataRowForegroundColor = Color.Black;
            OddDataRowBackgroundColor = Color.White;
            EvenDataRowFont = new FontInfo
            {
                Name = "Segoe UI",
                IsBold = false,
                IsItalic = false,
                IsUnderlined = false,
                Size = 12
            };
            OddDataRowFont = new FontInfo
            {
                Name = "Segoe UI",
                IsBold = false,
                IsItalic = false,
                IsUnderlined = false,
                Size = 12
            };
            PageSize = PageSize.A4;
            IsLandscapeOrientation = true;
            Margins = new Margins
            {
                Left = 1,
                Right = 1,
                Top = 1,
                Bottom = 1
            };
            Header = string.Empty;
            Footer = string.Empty;
            Date = "dd-MMM-yyyy";
            DateTime = "dd-MMM-yyyy HH:mm:ss";
            // As a TimeSpan format, "c" writes 1 day 2 h 3 min 4 s as "1.02:03:04".
            Time = "c";
            Boolean = 1;
            // "n0" and "n3" use group separators: 1234567 gives "1,234,567" and 1234.5 gives
            // "1,234.500" under en-US.
            Integer = "n0";
            Float = "n3";
            Currency = "c";
            Null = 1;
        }

        /// <summary>
        /// Gets or sets version of the Word document to target
        /// </summary>
        public WordVersion Version { get; set; }

        /// <summary>
        /// Gets or sets value whether to include column names in the header area
        /// </summary>
        public bool IncludeHeader { get; set; }

        /// <summary>
        /// Gets or sets header text color
        /// </summary>
        public Color HeaderForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets header background color
        /// </summary>
        public Color HeaderBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets header text font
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
        /// Gets or sets data text color for even rows
        /// </summary>
        public Color EvenDataRowForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets data background color for even rows
        /// </summary>
        public Color EvenDataRowBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets data text color for odd rows 
        /// </summary>
        public Color OddDataRowForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets data background color for odd rows
        /// </summary>
        public Color OddDataRowBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets data font info for the even rows
        /// </summary>
        public FontInfo EvenDataRowFont { get; set; }

        /// <summary>
        /// Gets or sets data font info for the odd rows
        /// </summary>
        public FontInfo OddDataRowFont { get; set; }

        /// <summary>
        /// Gets or sets page size
        /// </summary>
        public PageSize PageSize { get; set; }

        /// <summary>
        /// Gets or sets value whether the page has landscape format
        /// </summary>
        public bool IsLandscapeOrientation { get; set; }

        /// <summary>
        /// Gets or sets margins
        /// </summary>
        public Margins Margins { get; set; }

        /// <summary>
        /// Gets or sets custom header text
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets custom footer text
        /// </summary>
        public string Footer { get; set; }

        /// <summary>
        /// Gets or sets format for date values
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Gets or sets format for date and time values
        /// </summary>
        public string DateTime { get; set; }

        /// <summary>
        /// Gets or sets format for time values
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// Gets or sets format for bool values
        /// </summary>
        public int Boolean { get; set; }

        /// <summary>
        /// Gets or sets format for integer values
        /// </summary>
        public string Integer { get; set; }

        /// <summary>
        /// Gets or sets format for float values
        /// </summary>
        public string Float { get; set; }

        /// <summary>
        /// Gets or sets format for currency values
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Gets or sets format for null values
        /// </summary>
        public int Null { get; set; }

        /// <summary>
        /// Saves the configuration
        /// </summary>
        /// <param name="rootNode">Xml node to save</param>
        public override void SaveXml(XmlNode rootNode)
        {
            // The base elements are written first. ReadXml looks up every element by name, so the
            // order only affects the file layout.
            base.SaveXml(rootNode);
            // Pdf and Rtf versions keep their own file format, and every other version is stored
            // as Word.
            CreateXmlElement(rootNode, "Format", (Version == WordVersion.Pdf ? ExportFileFormat.Pdf : Version == WordVersion.Rtf ? ExportFileFormat.Rtf : ExportFileFormat.Word).GetDescription());
            CreateXmlElement(rootNode, "Version", Version.ToString());
            CreateXmlElement(rootNode, "IncludeHeader", IncludeHeader.ToString());

            // Colours are stored as signed ARGB integers. For example, Color.Black is written as
            // "-16777216".
            CreateXmlElement(rootNode, "HeaderForegroundColor", HeaderForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "HeaderBackgroundColor", HeaderBackgroundColor.ToArgb().ToString());
            // Font elements must come from the owner document before they are appended. Each
            // FontInfo writes its own child elements into the element.
            var headerFont = rootNode?.OwnerDocument.CreateElement("HeaderFont");
            HeaderFont.SaveXml(headerFont);
            rootNode.AppendChild(headerFont);
            CreateXmlElement(rootNode, "BorderColor", BorderColor.ToArgb().ToString());
            // The float is written with the current culture, and ReadXml parses it the same way. A
            // value such as 1.5 only round-trips between runs that use the same decimal separator.
            CreateXmlElement(rootNode, "BorderWidth", BorderWidth.ToString());
            CreateXmlElement(rootNode, "EvenDataRowForegroundColor",
                EvenDataRowForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "EvenDataRowBackgroundColor",
                EvenDataRowBackgroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "OddDataRowForegroundColor", OddDataRowForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "OddDataRowBackgroundColor", OddDataRowBackgroundColor.ToArgb().ToString());
            var evenFont = rootNode?.OwnerDocument?.CreateElement("EvenFont");
            EvenDataRowFont.SaveXml(evenFont);
            rootNode.AppendChild(evenFont);
            var oddFont = rootNode?.OwnerDocument?.CreateElement("OddFont");
            OddDataRowFont.SaveXml(oddFont);
            rootNode.AppendChild(oddFont);
            var marginElement = rootNode?.OwnerDocument?.CreateElement("Margin");
            // The children are written as Left, Top, Right, Bottom. They are read back by name, so
            // this order is not significant.
            CreateXmlElement(marginElement, "Left", Margins.Left.ToString());
            CreateXmlElement(marginElement, "Top", Margins.Top.ToString());
            CreateXmlElement(marginElement, "Right", Margins.Right.ToString());
            CreateXmlElement(marginElement, "Bottom", Margins.Bottom.ToString());
            rootNode.AppendChild(marginElement);
            CreateXmlElement(rootNode, "PageSize", PageSize.ToString());
            CreateXmlElement(rootNode, "IsLandscapeOrientation", IsLandscapeOrientation.ToString());
            CreateXmlElement(rootNode, "Header", Header);
            CreateXmlElement(rootNode, "Footer", Footer);
            CreateXmlElement(rootNode, "Date", Date);
            CreateXmlElement(rootNode, "DateTime", DateTime);
            CreateXmlElement(rootNode, "Time", Time);
            CreateXmlElement(rootNode, "Boolean", Boolean.ToString());
            CreateXmlElement(rootNode, "Integer", Integer);
            CreateXmlElement(rootNode, "Float", Float);
            CreateXmlElement(rootNode, "Currency", Currency);
            CreateXmlElement(rootNode, "Null", Null.ToString());
        }

        /// <summary>
        /// Reads the configuration
        /// </summary>
        /// <param name="rootNode">Node to read from</param>
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            // The Boolean element must be present. Text that does not parse leaves 0.
            int.TryParse(rootNode.SelectSingleNode("Boolean").InnerText, out int result);
            Boolean = result;

            Currency = rootNode.SelectSingleNode("Currency")?.InnerText;

            Date = rootNode.SelectSingleNode("Date")?.InnerText;

            DateTime = rootNode.SelectSingleNode("DateTime")?.InnerText;

            Float = rootNode.SelectSingleNode("Float")?.InnerText;

            Integer = rootNode.SelectSingleNode("Integer")?.InnerText;

            // As with Boolean, the Null element must exist, and text that does not parse gives 0.
            int.TryParse(rootNode.SelectSingleNode("Null").InnerText, out result);
            Null = result;

            Time = rootNode.SelectSingleNode("Time")?.InnerText;

            // Text that does not parse turns the header off rather than keeping the default true.
            bool.TryParse(rootNode.SelectSingleNode("IncludeHeader").InnerText, out bool bResult);
            IncludeHeader = bResult;
            // An unknown or missing Version falls back to Word2007.
            Version = System.Enum.TryParse(rootNode.SelectSingleNode("Version")?.InnerText, out WordVersion version) ? version : WordVersion.Word2007;

            HeaderForegroundColor = rootNode.ColorFromXml("HeaderForegroundColor");

            HeaderBackgroundColor = rootNode.ColorFromXml("HeaderBackgroundColor");

            EvenDataRowForegroundColor = rootNode.ColorFromXml("EvenDataRowForegroundColor");

            EvenDataRowBackgroundColor = rootNode.ColorFromXml("EvenDataRowBackgroundColor");

            OddDataRowForegroundColor = rootNode.ColorFromXml("OddDataRowForegroundColor");

            OddDataRowBackgroundColor = rootNode.ColorFromXml("OddDataRowBackgroundColor");

            // The fonts are read into the instances made by the constructor, not replaced.
            var evenFontNode = rootNode.SelectSingleNode("EvenFont");
            EvenDataRowFont.ReadXml(evenFontNode);

            var oddFontNode = rootNode.SelectSingleNode("OddFont");
            OddDataRowFont.ReadXml(oddFontNode);

            var headerFontNode = rootNode.SelectSingleNode("HeaderFont");

            HeaderFont.ReadXml(headerFontNode);

            BorderColor = rootNode.ColorFromXml("BorderColor");

            float.TryParse(rootNode.SelectSingleNode("BorderWidth").InnerText, out float fResult);
            BorderWidth = fResult;

            var marginNode = rootNode.SelectSingleNode("Margin");
            string sLeft = marginNode.SelectSingleNode("Left").InnerText;
            string sTop = marginNode.SelectSingleNode("Top").InnerText;
            string sRight = marginNode.SelectSingleNode("Right").InnerText;
            string sBottom = marginNode.SelectSingleNode("Bottom").InnerText;
            int.TryParse(sLeft, out int iLeft);
            int.TryParse(sRight, out int iRight);
            int.TryParse(sTop, out int iTop);
            int.TryParse(sBottom, out int iBottom);
            // The Margins constructor takes left, right, top, bottom, which differs from the
            // element order in SaveXml.
            Margins = new Margins(iLeft, iRight, iTop, iBottom);

            string sPageSize = rootNode.SelectSingleNode("PageSize").InnerText;
            // An unrecognised page size falls back to A4.
            PageSize = System.Enum.TryParse(sPageSize, out PageSize pageSize) ? pageSize : PageSize.A4;

            string sOrientation = rootNode.SelectSingleNode("IsLandscapeOrientation").InnerText;
            bool.TryParse(sOrientation, out bool bOrientation);
            IsLandscapeOrientation = bOrientation;

            // A missing Header element gives null, not the empty string set by the constructor.
            Header = rootNode.SelectSingleNode("Header")?.InnerText;

            Footer = rootNode.SelectSingleNode("Footer").InnerText;

        }
    }
}
