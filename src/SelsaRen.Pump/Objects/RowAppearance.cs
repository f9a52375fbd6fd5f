using System.Drawing;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Objects
{
    /// <summary>
    /// Font and colours of one kind of rows (the header, the odd or the even data rows) of an export configuration
    /// that has them (Excel, HTML, ODS, ODT, Word/PDF/RTF): its properties <c>{prefix}Font</c>,
    /// <c>{prefix}ForegroundColor</c> and <c>{prefix}BackgroundColor</c>.
    /// </summary>
    public sealed class RowAppearance
    {
        /// <summary>Prefix of the header row properties.</summary>
        public const string HEADER = "Header";

        /// <summary>Prefix of the odd data row properties.</summary>
        public const string ODD_ROWS = "OddDataRow";

        /// <summary>Prefix of the even data row properties.</summary>
        public const string EVEN_ROWS = "EvenDataRow";

        /// <summary>Gets or sets the font of the rows.</summary>
        public FontInfo Font { get; set; }

        /// <summary>Gets or sets the text colour of the rows.</summary>
        public Color ForegroundColor { get; set; }

        /// <summary>Gets or sets the background colour of the rows.</summary>
        public Color BackgroundColor { get; set; }

        /// <summary>Tells whether a configuration has a font and colours for the rows of the given prefix.</summary>
        public static bool IsSupported(ExportConfiguration configuration, string prefix)
        {
            return configuration?.GetType().GetProperty(prefix + "Font") != null;
        }

        /// <summary>Reads the rows' font and colours of a configuration; <c>null</c> if it has none.</summary>
        public static RowAppearance Read(ExportConfiguration configuration, string prefix)
        {
            if (!IsSupported(configuration, prefix))
            {
                return null;
            }

            var type = configuration.GetType();
            return new RowAppearance
            {
                Font = (FontInfo)type.GetProperty(prefix + "Font").GetValue(configuration),
                ForegroundColor = (Color)type.GetProperty(prefix + "ForegroundColor").GetValue(configuration),
                BackgroundColor = (Color)type.GetProperty(prefix + "BackgroundColor").GetValue(configuration)
            };
        }

        /// <summary>Writes the font and colours into the rows of the given prefix of a configuration that has them.</summary>
        public void Write(ExportConfiguration configuration, string prefix)
        {
            if (!IsSupported(configuration, prefix))
            {
                return;
            }

            var type = configuration.GetType();
            type.GetProperty(prefix + "Font").SetValue(configuration, Font);
            type.GetProperty(prefix + "ForegroundColor").SetValue(configuration, ForegroundColor);
            type.GetProperty(prefix + "BackgroundColor").SetValue(configuration, BackgroundColor);
        }

        /// <summary>Creates the screen font that the rows' font stands for; the given font where it is not set.</summary>
        public System.Drawing.Font CreateFont(System.Drawing.Font defaultFont)
        {
            if (Font == null)
            {
                return defaultFont;
            }

            var style = (Font.IsBold ? FontStyle.Bold : FontStyle.Regular)
                | (Font.IsItalic ? FontStyle.Italic : FontStyle.Regular)
                | (Font.IsUnderlined ? FontStyle.Underline : FontStyle.Regular);
            return new System.Drawing.Font(string.IsNullOrEmpty(Font.Name) ? defaultFont.FontFamily.Name : Font.Name,
                Font.Size > 0 ? Font.Size : defaultFont.Size, style);
        }
    }
}
