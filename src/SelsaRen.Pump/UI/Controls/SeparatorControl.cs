/*
 * Lets the user pick a one-character field separator (Tab, Space, Comma, or a custom character
 * typed into a text box) and exposes it as Separator. Reading maps the selected radio index to a
 * character. Writing selects the matching radio item, or falls back to Custom with the character
 * placed in the box. Radio changes, custom text changes and setter calls all raise
 * SeparatorSettingsChanged, while custom edits longer than one character are cancelled with an
 * info message.
 */
using System;
using System.Windows.Forms;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.UI.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace SelsaRen.Pump.UI.Controls
{
    public partial class SeparatorControl : XtraUserControl
    {
        public SeparatorControl()
        {
            InitializeComponent();
            InitializeEvents();
        }

        /// <summary>
        ///     Gets/Sets Separator
        /// </summary>
        public char Separator
        {
            get { return GetSeparatorChar(); }
            set { SetSeparatorValue(value); }
        }

        /// <summary>
        ///     Returns is valid separator
        /// </summary>
        public bool IsValid()
        {
            // Index 3 is the Custom item, and an empty custom box leaves no character to use.
            if (rgSeparators.SelectedIndex == 3 && string.IsNullOrEmpty(teCustom.EditValue.ToString()))
                return false;
            return true;
        }

        public event EventHandler SeparatorSettingsChanged;

        protected virtual void OnSeparatorSettingsChanged()
        {
            SeparatorSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Helper methods

        private void InitializeEvents()
        {
            rgSeparators.SelectedIndexChanged += delegate { OnSeparatorSettingsChanged(); };
            teCustom.EditValueChanged += delegate { OnSeparatorSettingsChanged(); };
            teCustom.EditValueChanging += delegate(object sender, ChangingEventArgs args) { EditValueChange(args); };
        }

        private void EditValueChange(ChangingEventArgs e)
        {
            // A null new value makes the comparison false, so clearing the box is allowed and only
            // two or more characters are refused.
            if (e.NewValue?.ToString().Length > 1)
            {
                MetroMessage.Info(MainForm.Instance, Properties.GuiStrings.Separator_can_be_only_one_char);
                e.Cancel = true;
            }
        }

        private char GetSeparatorChar()
        {
            if (rgSeparators.SelectedIndex == 0)
                return '\t';
            if (rgSeparators.SelectedIndex == 1)
                return ' ';
            if (rgSeparators.SelectedIndex == 2)
                return ',';
            // Every other index, including 3 or none selected (-1), reads the custom box, so check
            // IsValid first.
            return Convert.ToChar(teCustom.Text[0]);
        }

        private void SetSeparatorValue(char value)
        {
            switch (value)
            {
                case '\t':
                    rgSeparators.SelectedIndex = 0;
                    break;
                case ' ':
                    rgSeparators.SelectedIndex = 1;
                    break;
                case ',':
                    rgSeparators.SelectedIndex = 2;
                    break;
            }
            // Any other character, e.g. ';', selects Custom (index 3) and shows ";" in the box.
            switch (value)
            {
                case '\t':
                case ' ':
                case ',':
                    break;
                default:
                    rgSeparators.SelectedIndex = 3;
                    teCustom.EditValue = value;
                    break;
            }
            // Raised on every set, even when nothing changed, on top of any events the control
            // changes above already raised.
            OnSeparatorSettingsChanged();
        }

        #endregion
    }
}
