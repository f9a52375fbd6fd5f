/*
 * Panel for styling even and odd data rows: each public property reads or writes its editors
 * directly, so a FontInfo is rebuilt on every get. The constructor fills the font lists and the
 * size limits so that those properties can be set afterwards.
 */
using SelsaRen.Pump.UI.Classes;
using DevExpress.XtraEditors;

namespace SelsaRen.Pump.UI.Controls
{
    public partial class DataRowsControl : XtraUserControl
    {
        #region Fields
        private ThemeManager m_themeManager;
        #endregion


        #region Constructors
        public DataRowsControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the lookup and spin editors do not exist
            // before it.
            FillControls();

            m_themeManager = new ThemeManager(this);

            lueOddFont.MenuManager = m_themeManager.BarManager;
            ceOddBold.MenuManager = m_themeManager.BarManager;
            ceOddItalic.MenuManager = m_themeManager.BarManager;
            ceOddUnderlined.MenuManager = m_themeManager.BarManager;
            seOddPixel.MenuManager = m_themeManager.BarManager;
        }

        private void FillControls()
        {
            SelsaRen.Pump.Core.Helpers.FontsHelper.FillFontsComboBox(lueOddFont);
            // Sizes are limited to 1 through 50; the designer's starting value of 12 lies within
            // this range.
            seOddPixel.Properties.MinValue = 1;
            seOddPixel.Properties.MaxValue = 50;

            SelsaRen.Pump.Core.Helpers.FontsHelper.FillFontsComboBox(lueEvenFont);
            seEvenPixel.Properties.MinValue = 1;
            seEvenPixel.Properties.MaxValue = 50;
        }
        #endregion
    }
}
