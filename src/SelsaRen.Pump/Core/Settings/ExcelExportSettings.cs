using System;
using System.Drawing;
using System.Xml.Serialization;
using SelsaRen.Pump.Core.Helpers;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information from the user to the Excel export command
    /// </summary>
    [Serializable]
    public sealed class ExcelExportSettings : ExportSettings
    {
        /// <summary>
        /// Gets or sets a flag whether the Excel 2007 format is used or not
        /// </summary>
        [XmlAttribute]
        public bool IsExcel2007 { get; set; }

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
            // The Color form is XmlIgnore, so only the HeaderForegroundColor string is persisted.
            // This wrapper holds no value of its own.
            get
            {
                // The string is converted again on every read, so a change to
                // HeaderForegroundColor shows up here at once and the two never disagree.
                return ColorHelper.Convert(HeaderForegroundColor);
            }
            set
            {
                // Writing a Color replaces the stored string. A later read returns whatever the
                // string form kept, not the original Color instance.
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
            // This follows the same pattern as the foreground pair: the string is the only
            // storage, and this property just converts in both directions.
            get
            {
                return ColorHelper.Convert(HeaderBackgroundColor);
            }
            set
            {
                // Assigning a whole new Color is the only way to change the background through
                // this property, because the getter returns a copy.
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
        public string BorderWidth { get; set; }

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
            // BorderWidth is a string in this class, while the other export settings use numeric
            // widths. Only the border color has a typed wrapper here.
            get
            {
                // Whatever string was deserialized into BorderColor goes straight to
                // ColorHelper.Convert. This class does no checking of its own.
                return ColorHelper.Convert(BorderColor);
            }
            set
            {
                // Setting the Color and setting BorderColor are two routes to the same single
                // stored value.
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
            // Even and odd rows keep separate color strings so that alternating rows can be styled
            // apart.
            get
            {
                return ColorHelper.Convert(EvenDataRowForegroundColor);
            }
            set
            {
                // The conversion runs at assignment, so the string already holds the new color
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
                // An unset odd-row string is passed to ColorHelper.Convert as it is. No default is
                // chosen in this class.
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
                // Foreground and background are separate strings, so setting one never touches the
                // other.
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
        /// Define the page size 
        /// </summary>
        [XmlAttribute]
        public PageSize PageSize { get; set; }

        /// <summary>
        /// Gets or sets a value whether to use landscape orientation
        /// </summary>
        [XmlAttribute]
        public bool IsLandscapeOrientation { set; get; }

        /// <summary>
        /// Gets or sets a value containing the print margin settings
        /// </summary>
        [XmlElement]
        public MarginSettings Margins { get; set; }

        /// <summary>
        /// Gets or sets a value containing the creation date
        /// </summary>
        [XmlAttribute]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets a value containing the author
        /// </summary>
        [XmlAttribute]
        public string Author { get; set; }

        /// <summary>
        /// Gets or sets a value containing the legal text
        /// </summary>
        [XmlAttribute]
        public string LegalText { get; set; }

        /// <summary>
        /// Gets or sets a flag whether the file header will be exported or not
        /// </summary>
        [XmlAttribute]
        public bool IncludeFileHeader { get; set; }
    }
}
