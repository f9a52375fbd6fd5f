using SelsaRen.Pump.Engine.Configuration;
using System;
using System.Drawing;
using System.Xml.Serialization;
using SelsaRen.Pump.Core.Helpers;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Same layout as the RTF/PDF settings, except that BorderWidth is a float and Header and
    /// Footer take the place of the document metadata. Colours again live in strings with
    /// [XmlIgnore] Color views.
    /// </summary>
    [Serializable]
    public sealed class WordExportSettings : ExportSettings
    {
		
		#region Serializable properties

        [XmlAttribute]
        public bool IsWord2007 { get; set; }

        [XmlAttribute]
        public bool IncludeHeader { get; set; }

        /// <summary>
        /// This string is the stored form. The Value property below converts it on each access and
        /// holds nothing itself.
        /// </summary>
        [XmlAttribute]
        public string HeaderForegroundColor { get; set; }

        [XmlIgnore]
        public Color HeaderForegroundColorValue
        {
            get { return ColorHelper.Convert(HeaderForegroundColor); }
            set { HeaderForegroundColor = ColorHelper.Convert(value); }
        }

        [XmlAttribute]
        public string HeaderBackgroundColor { get; set; }

        [XmlIgnore]
        public Color HeaderBackgroundColorValue
        {
            get { return ColorHelper.Convert(HeaderBackgroundColor); }
            set { HeaderBackgroundColor = ColorHelper.Convert(value); }
        }

        [XmlElement]
        public FontSettings HeaderFont { get; set; }

        /// <summary>
        /// A float here, unlike the uint in the RTF/PDF settings, so fractional widths survive a
        /// round trip.
        /// </summary>
        [XmlAttribute]
        public float BorderWidth { get; set; }

        [XmlAttribute]
        public string BorderColor { get; set; }

        [XmlIgnore]
        public Color BorderColorValue
        {
            get { return ColorHelper.Convert(BorderColor); }
            set { BorderColor = ColorHelper.Convert(value); }
        }

        [XmlAttribute]
        public string EvenDataRowForegroundColor { get; set; }

        [XmlIgnore]
        public Color EvenDataRowForegroundColorValue
        {
            get { return ColorHelper.Convert(EvenDataRowForegroundColor); }
            set { EvenDataRowForegroundColor = ColorHelper.Convert(value); }
        }

        [XmlAttribute]
        public string EvenDataRowBackgroundColor { get; set; }

        [XmlIgnore]
        public Color EvenDataRowBackgroundColorValue
        {
            get { return ColorHelper.Convert(EvenDataRowBackgroundColor); }
            set { EvenDataRowBackgroundColor = ColorHelper.Convert(value); }
        }

        [XmlAttribute]
        public string OddDataRowForegroundColor { get; set; }

        [XmlIgnore]
        public Color OddDataRowForegroundColorValue
        {
            get { return ColorHelper.Convert(OddDataRowForegroundColor); }
            set { OddDataRowForegroundColor = ColorHelper.Convert(value); }
        }

        [XmlAttribute]
        public string OddDataRowBackgroundColor { get; set; }

        [XmlIgnore]
        public Color OddDataRowBackgroundColorValue
        {
            get { return ColorHelper.Convert(OddDataRowBackgroundColor); }
            set { OddDataRowBackgroundColor = ColorHelper.Convert(value); }
        }

        [XmlElement]
        public FontSettings EvenDataRowFont { get; set; }

        [XmlElement]
        public FontSettings OddDataRowFont { get; set; }

        [XmlAttribute]
        public PageSize PageSize { get; set; }

        [XmlAttribute]
        public bool IsLandscapeOrientation { get; set; }

        [XmlElement]
        public MarginSettings Margins { get; set; }

        [XmlAttribute]
        public string Header { get; set; }

        [XmlAttribute]
        public string Footer { get; set; }

        /// <summary>
        /// Date is an attribute here but a child element in the RTF/PDF settings, so the two file
        /// layouts differ.
        /// </summary>
        [XmlAttribute]
        public string Date { get; set; }

        [XmlAttribute]
        public string DateTime { get; set; }

        [XmlAttribute]
        public string Time { get; set; }

        [XmlAttribute]
        public int Boolean { get; set; }

        [XmlAttribute]
        public string Integer { get; set; }

        [XmlAttribute]
        public string Float { get; set; }

        [XmlAttribute]
        public string Currency { get; set; }

        [XmlAttribute]
        public int Null { get; set; }

        #endregion
    }
}
