/*
 * Stacks two script editors in equal halves, the pre-processing one on top, and passes PreScript
 * and PostScript straight through to each editor's Query. Each editor has a check that turns its
 * script on and radio buttons that choose between a file path (typed or browsed) and typed script
 * text. UpdateEnabled leaves only the chosen input editable. Reading Query builds a CustomQuery
 * from the controls as they stand, and setting Query fills the controls from a CustomQuery, with
 * null meaning no script.
 */
namespace SelsaRen.Pump.UI.Controls.Import
{
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Engine.Database;
    using Properties;

    /// <summary>
    /// The scripts of the import and export windows run before and after the data is processed:
    /// each is off, a script file, or a script typed in.
    /// </summary>
    /// <seealso cref="DevExpress.XtraEditors.XtraUserControl" />
    public class PrePostProcessingScript : XtraUserControl
    {
        #region fields

        private readonly ScriptEditor m_preScript;
        private readonly ScriptEditor m_postScript;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public PrePostProcessingScript()
        {
            // The second argument becomes the grey description label at the top of the editor.
            m_preScript = new ScriptEditor(GuiStrings.PreProcessingScript, Tooltips.PRE_PROCESSING_SCRIPT_DESC);
            m_postScript = new ScriptEditor(GuiStrings.PostProcessingScript, Tooltips.POST_PROCESSING_SCRIPT_DESC);

            var layout = new TableLayoutPanel { ColumnCount = 1, RowCount = 2, Dock = DockStyle.Fill };
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            layout.Controls.Add(m_preScript, 0, 0);
            layout.Controls.Add(m_postScript, 0, 1);
            Controls.Add(layout);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the script run before the data is processed; <c>null</c> if none.
        /// A script file is an external query named by its path, a typed script is a query of its text.
        /// </summary>
        public CustomQuery PreScript
        {
            get { return m_preScript.Query; }
            set { m_preScript.Query = value; }
        }

        /// <summary>
        /// Gets or sets the script run after the data is processed; <c>null</c> if none.
        /// </summary>
        public CustomQuery PostScript
        {
            get { return m_postScript.Query; }
            set { m_postScript.Query = value; }
        }

        #endregion

        #region nested types

        /// <summary>
        /// The editor of one script
        /// </summary>
        private sealed class ScriptEditor : GroupBox
        {
            private readonly CheckEdit m_enabled;
            private readonly RadioButton m_fromFile;
            private readonly RadioButton m_fromText;
            private readonly TextEdit m_file;
            private readonly SimpleButton m_browse;
            private readonly TextBox m_text;

            /// <summary>
            /// Rows top to bottom are the description, the on/off check, the file radio with its
            /// path and browse button, the typed-script radio, and the text box, which takes all
            /// remaining height.
            /// </summary>
            public ScriptEditor(string title, string description)
            {
                Text = title;
                Dock = DockStyle.Fill;
                m_enabled = new CheckEdit { Text = "Run a script", AutoSize = true };
                // Both radio buttons sit in the same layout panel, so checking one unchecks the
                // other. The file option is the default choice.
                m_fromFile = new RadioButton { Text = "Script file", AutoSize = true, Checked = true };
                m_fromText = new RadioButton { Text = "Script", AutoSize = true };
                m_file = new TextEdit { Dock = DockStyle.Fill };
                m_browse = new SimpleButton { Text = "...", Size = new Size(30, 22) };
                m_text = new TextBox
                {
                    Multiline = true,
                    AcceptsReturn = true,
                    AcceptsTab = true,
                    ScrollBars = ScrollBars.Both,
                    WordWrap = false,
                    Font = new Font(FontFamily.GenericMonospace, 9F),
                    Dock = DockStyle.Fill
                };

                var layout = new TableLayoutPanel { ColumnCount = 3, RowCount = 5, Dock = DockStyle.Fill };
                layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                for (int row = 0; row < 4; row++)
                {
                    layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                }
                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
                var info = new LabelControl { Text = description, AutoSize = true, ForeColor = SystemColors.GrayText };
                layout.Controls.Add(info, 0, 0);
                layout.SetColumnSpan(info, 3);
                layout.Controls.Add(m_enabled, 0, 1);
                layout.SetColumnSpan(m_enabled, 3);
                layout.Controls.Add(m_fromFile, 0, 2);
                layout.Controls.Add(m_file, 1, 2);
                layout.Controls.Add(m_browse, 2, 2);
                layout.Controls.Add(m_fromText, 0, 3);
                layout.SetColumnSpan(m_fromText, 3);
                layout.Controls.Add(m_text, 0, 4);
                layout.SetColumnSpan(m_text, 3);
                Controls.Add(layout);

                // Only m_fromFile is watched, because any change to m_fromText also flips
                // m_fromFile and raises its event. The final UpdateEnabled call disables every
                // input until the check is ticked.
                m_enabled.CheckedChanged += (sender, args) => UpdateEnabled();
                m_fromFile.CheckedChanged += (sender, args) => UpdateEnabled();
                m_browse.Click += (sender, args) => BrowseFile();
                UpdateEnabled();
            }

            public CustomQuery Query
            {
                get
                {
                    // When the script is off, the result is null whatever the path or text fields
                    // still hold.
                    if (!m_enabled.Checked)
                    {
                        return null;
                    }

                    // The path is trimmed and typed text is passed unchanged. An enabled editor
                    // returns a query even when the chosen path or text is empty.
                    return m_fromFile.Checked ? new CustomQuery(m_file.Text.Trim(), true) : new CustomQuery(m_text.Text, false);
                }
                set
                {
                    // A null value counts as not external and clears the editor.
                    bool external = value?.QueryType == Engine.Configuration.CustomQueryType.External;
                    // The script is on when the query has text, or when it is an external query
                    // with a name. Setting this raises CheckedChanged, so the enabled state of the
                    // inputs follows.
                    m_enabled.Checked = !string.IsNullOrEmpty(value?.Text) || (external && !string.IsNullOrEmpty(value.Name));
                    // An editor that is off falls back to the file option as its default.
                    m_fromFile.Checked = !m_enabled.Checked || external;
                    // Setting m_fromFile to false does not check m_fromText by itself, so the pair
                    // is set explicitly.
                    m_fromText.Checked = !m_fromFile.Checked;
                    // Only the input of the chosen kind is filled and the other is cleared, so
                    // text from a previous query does not linger.
                    m_file.Text = external ? value.Name : string.Empty;
                    m_text.Text = m_enabled.Checked && !external ? value.Text : string.Empty;
                }
            }

            private void BrowseFile()
            {
                // The path is replaced only when the dialog closes with OK, and the dialog is
                // disposed afterwards.
                using (var dialog = new OpenFileDialog { Title = GuiStrings.ChooseScriptFileName, Filter = GuiStrings.SqlFilesFilter })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        m_file.Text = dialog.FileName;
                    }
                }
            }

            private void UpdateEnabled()
            {
                // The radio buttons work only while the script is on. The path box and browse
                // button also need the file option, and the text box needs the typed option.
                m_fromFile.Enabled = m_fromText.Enabled = m_enabled.Checked;
                m_file.Enabled = m_browse.Enabled = m_enabled.Checked && m_fromFile.Checked;
                m_text.Enabled = m_enabled.Checked && !m_fromFile.Checked;
            }
        }

        #endregion
    }
}
