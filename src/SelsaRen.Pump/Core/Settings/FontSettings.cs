using System;
using SelsaRen.Pump.Engine.Configuration;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information about the font
    /// </summary>
    [Serializable]
    public sealed class FontSettings
    {
        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public FontSettings()
        {
        }

        /// <summary>
        /// Constructor containing FontInfo
        /// </summary>
        /// <param name="fontInfo">Contains font information</param>
        public FontSettings(FontInfo fontInfo)
        {
            // A null fontInfo throws NullReferenceException here, before any property is set.
            Name = fontInfo.Name;
            IsBold = fontInfo.IsBold;
            IsItalic = fontInfo.IsItalic;
            IsUnderlined = fontInfo.IsUnderlined;
            // For a floating-point size, Convert.ToInt32 rounds to the nearest whole number, with
            // halves going to the even neighbor, so 10.5 becomes 10 and 11.5 becomes 12. A size
            // outside the int range throws OverflowException.
            Size = Convert.ToInt32(fontInfo.Size);
        }

        #endregion

        /// <summary>
        /// Gets or sets a value containing the font name
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a flag whether the font is bold or not
        /// </summary>
        [XmlAttribute]
        public bool IsBold { get; set; }

        /// <summary>
        /// Gets or sets a flag whether the font is italic or not
        /// </summary>
        [XmlAttribute]
        public bool IsItalic { get; set; }

        /// <summary>
        /// Gets or sets a flag whether the font is unterlined or not
        /// </summary>
        [XmlAttribute]
        public bool IsUnderlined { get; set; }

        /// <summary>
        /// Gets or sets a value containing the font size
        /// </summary>
        [XmlAttribute]
        public int Size { get; set; }
    }
}
