using System;
using System.Linq;
using System.Windows.Forms;

using SelsaRen.Pump.UI.Classes;
using Properties = SelsaRen.Pump.Properties;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Pump.UI.Controls.Options
{
    /// <summary>
    /// User control designed to show and manage options related to output header
    /// </summary>
    public partial class OutputElements: DevExpress.XtraEditors.XtraUserControl, IOptions
    {
        #region Members

        /// <summary>
        /// Theme manager for this control
        /// </summary>
        private ThemeManager m_themeManager;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes output elements control
        /// </summary>
        public OutputElements()
        {
            InitializeComponent();

            this.m_themeManager = new ThemeManager(this);
            this.teAuthor.MenuManager = this.m_themeManager.BarManager;
            this.teLegal.MenuManager = this.m_themeManager.BarManager;

            // Handlers are attached only after InitializeComponent, so designer-time values raise
            // no events.
            this.InitializeEvents();
            this.InitializeTooltips();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets values from the global project options and sets controls with them
        /// </summary>
        void IOptions.GetGuiOptions()
        {
            // Header is set first because its handler copies its value to the children. The child
            // lines below then overwrite that, and their handler derives Header's final state from
            // them.
            this.ceHeader.Checked = GuiOptions.Instance.Header;
            this.ceAuthor.Checked = GuiOptions.Instance.Author;
            this.teAuthor.Text = GuiOptions.Instance.AuthorText;
            this.ceLegal.Checked = GuiOptions.Instance.Legal;
            this.teLegal.Text = GuiOptions.Instance.LegalText;
            this.ceDateTime.Checked = GuiOptions.Instance.DateTime;
        }
        /// <summary>
        /// Sets global project options with current values from the control
        /// </summary>
        public void SetGuiOptions()
        {
            GuiOptions.Instance.Header = this.ceHeader.Checked;
            GuiOptions.Instance.Author = this.ceAuthor.Checked;
            GuiOptions.Instance.AuthorText = this.teAuthor.Text;
            GuiOptions.Instance.Legal = this.ceLegal.Checked;
            GuiOptions.Instance.LegalText = this.teLegal.Text;
            GuiOptions.Instance.DateTime = this.ceDateTime.Checked;
        }

        /// <summary>
        /// Puts default values to the global project options
        /// </summary>
        public void DefaultOptions()
        {
            // Each line sets the control and the global option to the same value. Header is not
            // reset here; it follows from the child boxes through Subgroup_CheckedChanged.
            GuiOptions.Instance.Author = this.ceAuthor.Checked =  false;
            GuiOptions.Instance.AuthorText = this.teAuthor.Text = "";
            GuiOptions.Instance.Legal = this.ceLegal.Checked = false;
            GuiOptions.Instance.LegalText = this.teLegal.Text = "";
            GuiOptions.Instance.DateTime = this.ceDateTime.Checked = false;
        }

        /// <summary>
        /// Returns true if all preconditions for the header tab are met.
        /// </summary>
        /// <returns>True if all tests are passed; otherwise, false</returns>
        public bool ValidateHeader()
        {
            // Only the first failing check is reported, with Author checked before Legal.
            // Whitespace-only text passes.
            if (ceAuthor.Checked && string.IsNullOrEmpty(teAuthor.Text))
            {
                MetroMessage.Info(this, Properties.GuiStrings.EMPTY_AUTHOR_TEXT_EDIT);
                return false;
            }
            else if (ceLegal.Checked && string.IsNullOrEmpty(teLegal.Text))
            {
                MetroMessage.Info(this, Properties.GuiStrings.EMPTY_LEGAL_TEXT_EDIT);
                return false;
            }
            else 
                return true;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Clicking Header copies its state to all three child boxes. Their handlers are detached
        /// first so each assignment doesn't recompute Header mid-update and set it to
        /// Indeterminate.
        /// </summary>
        private void ceHeader_CheckedChanged(object sender, EventArgs e)
        {            
            this.ceAuthor.CheckedChanged -= Subgroup_CheckedChanged;
            this.ceDateTime.CheckedChanged -= Subgroup_CheckedChanged;
            this.ceLegal.CheckedChanged -= Subgroup_CheckedChanged;
            // Grayed is turned off so a user click only toggles between checked and unchecked.
            this.ceHeader.Properties.AllowGrayed = false;
            this.ceAuthor.Checked = this.ceHeader.Checked;
            this.ceDateTime.Checked = this.ceHeader.Checked;
            this.ceLegal.Checked = this.ceHeader.Checked;
            this.ceAuthor.CheckedChanged += Subgroup_CheckedChanged;
            this.ceDateTime.CheckedChanged += Subgroup_CheckedChanged;
            this.ceLegal.CheckedChanged += Subgroup_CheckedChanged;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Initializes all events for this user control
        /// </summary>
        private void InitializeEvents()
        {
            this.ceHeader.CheckedChanged += this.ceHeader_CheckedChanged;
            this.ceAuthor.CheckedChanged += Subgroup_CheckedChanged;
            this.ceDateTime.CheckedChanged += Subgroup_CheckedChanged;
            this.ceLegal.CheckedChanged += Subgroup_CheckedChanged;
        }

        /// <summary>
        /// Initializes tooltips description and title properties for tooltip controls 
        /// in output options
        /// </summary>
        private void InitializeTooltips()
        {
            // SetTooltip takes the description first and the title second.
            this.ttHeader.SetTooltip(Properties.Tooltips.HEADER_DESC, 
                Properties.GuiStrings.Header);
            this.ttAuthor.SetTooltip(Properties.Tooltips.AUTHOR_DESC, 
                Properties.GuiStrings.Author);
            this.ttDateTime.SetTooltip(Properties.Tooltips.DATE_TIME, 
                Properties.GuiStrings.DateAndTime);
            this.ttLegal.SetTooltip(Properties.Tooltips.LEGAL, 
                Properties.GuiStrings.Legal);
        }

        /// <summary>
        /// While checking for header check state (on for all, off for all, indeterminate)
        /// it can set its check state to the appropriate one
        /// </summary>
        private void Subgroup_CheckedChanged(object sender, EventArgs e)
        {
            // Detached so setting Header's state below doesn't run ceHeader_CheckedChanged, which
            // would overwrite every child box with Header's value.
            this.ceHeader.CheckedChanged -= ceHeader_CheckedChanged;
            int subgroupCheckedCount = 0;
            if (this.ceAuthor.Checked)
                subgroupCheckedCount++;
            if (this.ceDateTime.Checked)
                subgroupCheckedCount++;
            if (this.ceLegal.Checked)
                subgroupCheckedCount++;
            // 3 is the number of child boxes counted above; a new child box needs this count
            // updated.
            if (subgroupCheckedCount == 3)
            {
                this.ceHeader.Properties.AllowGrayed = false;
                this.ceHeader.CheckState = CheckState.Checked;
            }
            else if (subgroupCheckedCount > 0)
            {
                // Indeterminate can only be set while AllowGrayed is true.
                this.ceHeader.Properties.AllowGrayed = true;
                this.ceHeader.CheckState = CheckState.Indeterminate;
            }
            else
            {
                this.ceHeader.Properties.AllowGrayed = false;
                this.ceHeader.CheckState = CheckState.Unchecked;
            }
            this.ceHeader.CheckedChanged += ceHeader_CheckedChanged;
        }
        #endregion
    }
}
