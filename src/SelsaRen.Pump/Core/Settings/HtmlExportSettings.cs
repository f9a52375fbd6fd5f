using System;
using System.Drawing;
using SelsaRen.Pump.Core.Helpers;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information from the user to the HTML export command
    /// </summary>
    [Serializable]
    public sealed class HtmlExportSettings : ExportSettings
    {
        /// <summary>
        /// Gets or sets a flag whether columns specification will be exported or not
        /// </summary>
        [XmlAttribute]
        public bool IncludeHeader { get; set; }

        /// <summary>
        /// Gets or sets a value containing the header foreground color
        /// </summary>
        [XmlAttribute]
        public string HeaderForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value containing the header foreground color
        /// </summary>
        [XmlIgnore]
        public Color HeaderForegroundColorValue
        {
            // Only the HeaderForegroundColor string goes into the XML. This wrapper is XmlIgnore
            // and stores nothing itself.
            get
            {
                // The string is converted on every read, so this always reflects the current
                // string, including one just deserialized.
                return ColorHelper.Convert(HeaderForegroundColor);
            }
            set
            {
                // The stored string is replaced. A later read gives back what the string form kept
                // of this Color.
                HeaderForegroundColor = ColorHelper.Convert(value);
            }
        }

        /// <summary>
        /// Gets or sets a value containing the header background color
        /// </summary>
        [XmlAttribute]
        public string HeaderBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value containing the header background color
        /// </summary>
        [XmlIgnore]
        public Color HeaderBackgroundColorValue
        {
            // Header background and foreground are separate strings, so setting one never changes
            // the other.
            get
            {
                return ColorHelper.Convert(HeaderBackgroundColor);
            }
            set
            {
                // The getter hands back a copy, not a reference into these settings, so change the
                // background by assigning a whole Color here.
                HeaderBackgroundColor = ColorHelper.Convert(value);
            }
        }

        /// <summary>
        /// Gets or sets a value containing the header font settings
        /// </summary>
        [XmlElement]
        public FontSettings HeaderFont { get; set; }

        /// <summary>
        /// Gets or sets a value containing the width of the cell border
        /// </summary>
        [XmlAttribute]
        public uint BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets a value containing the cell border color
        /// </summary>
        [XmlAttribute]
        public string BorderColor { get; set; }

        /// <summary>
        /// Gets or sets a value containing the cell border color
        /// </summary>
        [XmlIgnore]
        public Color BorderColorValue
        {
            // BorderWidth here is a uint, while the border color is kept as a string so it can be
            // an XML attribute.
            get
            {
                // Whatever was deserialized into BorderColor reaches ColorHelper.Convert
                // unchecked.
                return ColorHelper.Convert(BorderColor);
            }
            set
            {
                // This setter and BorderColor are two routes to the same single stored value.
                BorderColor = ColorHelper.Convert(value);
            }
        }

        /// <summary>
        /// Gets or sets a value containing the even data row foreground color
        /// </summary>
        [XmlAttribute]
        public string EvenDataRowForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value containing the even data row foreground color
        /// </summary>
        [XmlIgnore]
        public Color EvenDataRowForegroundColorValue
        {
            get
            {
                // Even and odd rows each have their own foreground and background strings so that
                // alternating rows can be styled apart.
                return ColorHelper.Convert(EvenDataRowForegroundColor);
            }
            set
            {
                // The conversion runs here, at assignment, so the string is already up to date
                // when the settings are serialized.
                EvenDataRowForegroundColor = ColorHelper.Convert(value);
            }
        }

        /// <summary>
        /// Gets or sets a value containing the even data row background color
        /// </summary>
        [XmlAttribute]
        public string EvenDataRowBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value containing the even data row background color
        /// </summary>
        [XmlIgnore]
        public Color EvenDataRowBackgroundColorValue
        {
            get
            {
                return ColorHelper.Convert(EvenDataRowBackgroundColor);
            }
            set
            {
                EvenDataRowBackgroundColor = ColorHelper.Convert(value);
            }
        }

        /// <summary>
        /// Gets or sets a value containing the odd data row foreground color
        /// </summary>
        [XmlAttribute]
        public string OddDataRowForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value containing the odd data row foreground color
        /// </summary>
        [XmlIgnore]
        public Color OddDataRowForegroundColorValue
        {
            get
            {
                // An unset odd-row string goes to ColorHelper.Convert as it is. No fallback color
                // is picked in this class.
                return ColorHelper.Convert(OddDataRowForegroundColor);
            }
            set
            {
                OddDataRowForegroundColor = ColorHelper.Convert(value);
            }
        }

        /// <summary>
        /// Gets or sets a value containing the odd data row background color
        /// </summary>
        [XmlAttribute]
        public string OddDataRowBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value containing the odd data row background color
        /// </summary>
        [XmlIgnore]
        public Color OddDataRowBackgroundColorValue
        {
            get
            {
                return ColorHelper.Convert(OddDataRowBackgroundColor);
            }
            set
            {
                // This overwrites OddDataRowBackgroundColor, and the earlier string is not kept
                // anywhere.
                OddDataRowBackgroundColor = ColorHelper.Convert(value);
            }
        }

        /// <summary>
        /// Gets or sets a value containing the even data row font settings
        /// </summary>
        [XmlElement]
        public FontSettings EvenDataRowFont { get; set; }

        /// <summary>
        /// Gets or sets a value containing the odd data row font settings
        /// </summary>
        [XmlElement]
        public FontSettings OddDataRowFont { get; set; }

        /// <summary>
        /// Gets a value containing the date format
        /// </summary>
        [XmlAttribute]
        public string Date { get; set; }

        /// <summary>
        /// Gets a value containing the date and time format
        /// </summary>
        [XmlAttribute]
        public string DateTime { get; set; }

        /// <summary>
        /// Gets a value containing the time format
        /// </summary>
        [XmlAttribute]
        public string Time { get; set; }

        /// <summary>
        /// Gets a value containing the boolean replacement for True
        /// </summary>
        [XmlAttribute]
        public int Boolean { get; set; }
        
        /// <summary>
        /// Gets a value containing the integer format
        /// </summary>
        [XmlAttribute]
        public string Integer { get; set; }

        /// <summary>
        /// Gets a value containing the float format
        /// </summary>
        [XmlAttribute]
        public string Float { get; set; }

        /// <summary>
        /// Gets a value containing the currency format
        /// </summary>
        [XmlAttribute]
        public string Currency { get; set; }

        /// <summary>
        /// Gets a value containing the null replacement for NULL
        /// </summary>
        [XmlAttribute]
        public int Null { get; set; }
    }
}
