/*
 * Holds the styling and value-formatting settings for an HTML export: header and row colors and
 * fonts, border, text formats for dates, times, numbers and currency, and integer settings named
 * Boolean and Null. SaveXml writes the base settings, a Format element, then each property as a
 * child element, with colors as ARGB integers and each font as a nested element filled by
 * FontInfo.SaveXml. ReadXml looks each element up by name, so element order does not matter, and
 * it reloads the fonts into the existing FontInfo instances rather than creating new ones.
 */
using System;
using System.Drawing;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class HtmlExportConfiguration : ExportConfiguration
    {
        /// <summary>
        /// The three FontInfo objects made here are the ones ReadXml later fills in place, so they
        /// must still be non-null when ReadXml runs.
        /// </summary>
        public HtmlExportConfiguration()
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
            BorderWidth = 1;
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

            // ReadXml replaces each of these strings with the element's text, or null when the
            // element is missing, so a file without them does not keep these defaults.
            this.Date = "dd-MMM-yyyy";
            this.DateTime = "dd-MMM-yyyy HH:mm:ss";
            this.Time = "c";
            // Boolean and Null are plain integers; ReadXml turns missing or unparsable text into
            // 0, not this default of 1.
            this.Boolean = 1;
            this.Integer = "n0";
            this.Float = "n3";
            this.Currency = "c";
            this.Null = 1;
        }
        public int Boolean { get; set; }

        public Color BorderColor { get; set; }

        public uint BorderWidth { get; set; }

        public string Currency { get; set; }

        public string Date { get; set; }

        public string DateTime { get; set; }

        public Color EvenDataRowBackgroundColor { get; set; }

        public FontInfo EvenDataRowFont { get; set; }

        public Color EvenDataRowForegroundColor { get; set; }

        public string Float { get; set; }

        public Color HeaderBackgroundColor { get; set; }

        public FontInfo HeaderFont { get; set; }

        public Color HeaderForegroundColor { get; set; }
        public bool IncludeHeader { get; set; }

        public string Integer { get; set; }

        public int Null { get; set; }

        public Color OddDataRowBackgroundColor { get; set; }

        public FontInfo OddDataRowFont { get; set; }

        public Color OddDataRowForegroundColor { get; set; }

        public string Time { get; set; }

        /// <summary>
        /// Writes base settings, Format, header settings, border, row colors, fonts, then the value
        /// formats. Colors are stored as Color.ToArgb integers, so Color.Black, ARGB FF000000, is
        /// written as -16777216 and Color.White as -1.
        /// </summary>
        public override void SaveXml(XmlNode rootNode)
        {
            base.SaveXml(rootNode);

            CreateXmlElement(rootNode, "Format", 
                ExportFileFormat.Html.GetDescription());

            CreateXmlElement(rootNode, "IncludeHeader", IncludeHeader.ToString());
            CreateXmlElement(rootNode, "HeaderForegroundColor", 
                HeaderForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "HeaderBackgroundColor",
                HeaderBackgroundColor.ToArgb().ToString());
            // HeaderFont is filled with its five children by FontInfo.SaveXml before it is
            // attached to rootNode.
            XmlElement headerFontEle = rootNode?.OwnerDocument.CreateElement("HeaderFont");
            HeaderFont.SaveXml(headerFontEle);
            rootNode.AppendChild(headerFontEle);

            CreateXmlElement(rootNode, "BorderColor", BorderColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "BorderWidth", BorderWidth.ToString());

            CreateXmlElement(rootNode, "EvenDataRowForegroundColor", EvenDataRowForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "EvenDataRowBackgroundColor", EvenDataRowBackgroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "OddDataRowForegroundColor", OddDataRowForegroundColor.ToArgb().ToString());
            CreateXmlElement(rootNode, "OddDataRowBackgroundColor", OddDataRowBackgroundColor.ToArgb().ToString());
            //style
            XmlElement evenFontEle = rootNode?.OwnerDocument?.CreateElement("EvenFont");
            // The row fonts are stored under the names EvenFont and OddFont, not the property
            // names, and ReadXml must look up the same names.
            EvenDataRowFont.SaveXml(evenFontEle);
            rootNode.AppendChild(evenFontEle);

            XmlElement oddFontEle = rootNode?.OwnerDocument?.CreateElement("OddFont");
            OddDataRowFont.SaveXml(oddFontEle);
            rootNode.AppendChild(oddFontEle);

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
        /// Reads every property back by element name after the base class reads its own. Fallbacks
        /// differ from the constructor: 0 for Boolean, Null and BorderWidth, false for
        /// IncludeHeader, and null for the format strings.
        /// </summary>
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            XmlNode booleanEle = rootNode.SelectSingleNode("Boolean");
            // The Boolean element must exist, because its text is read without a null check.
            Boolean = int.TryParse(booleanEle.InnerText, out int boolean) ? boolean : 0;

            Currency = rootNode.SelectSingleNode("Currency")?.InnerText;
            Date = rootNode.SelectSingleNode("Date")?.InnerText;
            DateTime = rootNode.SelectSingleNode("DateTime")?.InnerText;
            Float = rootNode.SelectSingleNode("Float")?.InnerText;
            Integer = rootNode.SelectSingleNode("Integer")?.InnerText;

            XmlNode nullEle = rootNode.SelectSingleNode("Null");
            Null = int.TryParse(nullEle?.InnerText, out int intNull) ? intNull : 0;
            Time = rootNode.SelectSingleNode("Time")?.InnerText;

            XmlNode includeHeaderEle = rootNode.SelectSingleNode("IncludeHeader");
            IncludeHeader = bool.TryParse(includeHeaderEle?.InnerText, out bool includeHeader) && includeHeader;
            HeaderForegroundColor = rootNode.ColorFromXml("HeaderForegroundColor");
            HeaderBackgroundColor = rootNode.ColorFromXml("HeaderBackgroundColor");
            EvenDataRowForegroundColor = rootNode.ColorFromXml("EvenDataRowForegroundColor");
            EvenDataRowBackgroundColor = rootNode.ColorFromXml("EvenDataRowBackgroundColor");
            OddDataRowForegroundColor = rootNode.ColorFromXml("OddDataRowForegroundColor");
            OddDataRowBackgroundColor = rootNode.ColorFromXml("OddDataRowBackgroundColor");

            // The EvenFont, OddFont and HeaderFont elements must be present with FontInfo's child
            // elements, since each is read into the font object already held.
            EvenDataRowFont.ReadXml(rootNode.SelectSingleNode("EvenFont"));

            OddDataRowFont.ReadXml(rootNode.SelectSingleNode("OddFont"));

            XmlNode headerFontEle = rootNode.SelectSingleNode("HeaderFont");
            HeaderFont.ReadXml(headerFontEle);
            BorderColor = rootNode.ColorFromXml("BorderColor");
            string borderWidth = rootNode.SelectSingleNode("BorderWidth")?.InnerText;
            // A negative or non-numeric width fails uint.TryParse and becomes 0, as does a missing
            // element.
            BorderWidth = uint.TryParse(borderWidth, out uint width) ? width : 0;
        }
    }
}
