using System;
using DevExpress.XtraEditors;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Objects;

namespace SelsaRen.Pump.UI.Controls
{
    /// <summary>
    /// Reading and writing of the odd and even data row fonts and colours of an export configuration
    /// </summary>
    public partial class DataRowsControl
    {
        #region Fields
        private bool m_eventsHooked;
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the user changes a font or a colour
        /// </summary>
        public event EventHandler OptionsChanged;
        #endregion

        #region Methods
        /// <summary>
        /// Shows the odd and even data row fonts and colours of a configuration
        /// </summary>
        public void LoadOptions(ExportConfiguration configuration)
        {
            ShowRows(RowAppearance.Read(configuration, RowAppearance.ODD_ROWS),
                lueOddFont, ceOddBold, ceOddItalic, ceOddUnderlined, seOddPixel, clreOddTextColor, clreOddBackcolor);
            ShowRows(RowAppearance.Read(configuration, RowAppearance.EVEN_ROWS),
                lueEvenFont, ceEvenBold, ceEvenItalic, ceEvenUnderlined, seEvenPixel, clreEvenTextColor, clreEvenBackcolor);

            if (!m_eventsHooked)
            {
                m_eventsHooked = true;
                EventHandler changed = (sender, args) => OptionsChanged?.Invoke(this, EventArgs.Empty);
                foreach (var edit in new[] { lueOddFont, lueEvenFont })
                {
                    edit.EditValueChanged += changed;
                }
                foreach (var edit in new[] { ceOddBold, ceOddItalic, ceOddUnderlined, ceEvenBold, ceEvenItalic, ceEvenUnderlined })
                {
                    edit.CheckedChanged += changed;
                }
                seOddPixel.EditValueChanged += changed;
                seEvenPixel.EditValueChanged += changed;
                foreach (var edit in new[] { clreOddTextColor, clreOddBackcolor, clreEvenTextColor, clreEvenBackcolor })
                {
                    edit.EditValueChanged += changed;
                }
            }
        }

        /// <summary>
        /// Writes the shown odd and even data row fonts and colours into a configuration that has them
        /// </summary>
        public void SaveOptions(ExportConfiguration configuration)
        {
            ReadRows(lueOddFont, ceOddBold, ceOddItalic, ceOddUnderlined, seOddPixel, clreOddTextColor, clreOddBackcolor)
                .Write(configuration, RowAppearance.ODD_ROWS);
            ReadRows(lueEvenFont, ceEvenBold, ceEvenItalic, ceEvenUnderlined, seEvenPixel, clreEvenTextColor, clreEvenBackcolor)
                .Write(configuration, RowAppearance.EVEN_ROWS);
        }

        /// <summary>
        /// Shows the font and colours of one kind of rows in their editors
        /// </summary>
        private static void ShowRows(RowAppearance rows, LookUpEdit font, CheckEdit bold, CheckEdit italic, CheckEdit underlined,
            SpinEdit size, ColorEdit textColor, ColorEdit backColor)
        {
            var fontInfo = rows?.Font ?? new FontInfo();
            font.EditValue = fontInfo.Name;
            bold.Checked = fontInfo.IsBold;
            italic.Checked = fontInfo.IsItalic;
            underlined.Checked = fontInfo.IsUnderlined;
            size.EditValue = Math.Min(size.Maximum, Math.Max(size.Minimum, fontInfo.Size));
            textColor.Color = rows?.ForegroundColor ?? System.Drawing.Color.Black;
            backColor.Color = rows?.BackgroundColor ?? System.Drawing.Color.White;
        }

        /// <summary>
        /// Reads the font and colours of one kind of rows from their editors
        /// </summary>
        private static RowAppearance ReadRows(LookUpEdit font, CheckEdit bold, CheckEdit italic, CheckEdit underlined,
            SpinEdit size, ColorEdit textColor, ColorEdit backColor)
        {
            return new RowAppearance
            {
                Font = new FontInfo
                {
                    Name = font.EditValue as string,
                    IsBold = bold.Checked,
                    IsItalic = italic.Checked,
                    IsUnderlined = underlined.Checked,
                    Size = (uint)size.Value
                },
                ForegroundColor = textColor.Color,
                BackgroundColor = backColor.Color
            };
        }
        #endregion
    }
}
