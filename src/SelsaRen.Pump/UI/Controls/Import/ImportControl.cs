namespace SelsaRen.Pump.UI.Controls.Import
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using SelsaRen.Common.UI.Forms;
    using Core.DataReader;
    using Core.Helpers;
    using Engine.Configuration;
    using Properties;

    /// <summary>
    /// Base of the option panels of the import window: a panel shows the options of one source's
    /// <see cref="ImportConfiguration"/>, writes every change into it and raises <see cref="SettingsChanged"/>,
    /// and creates the reader that previews the source's first rows.
    /// </summary>
    /// <seealso cref="DevExpress.XtraEditors.XtraUserControl" />
    public abstract class ImportControl : XtraUserControl
    {
        #region fields

        /// <summary>
        /// Named characters offered as separators
        /// </summary>
        private static readonly Dictionary<string, char> m_namedChars = new Dictionary<string, char>
        {
            ["Comma"] = ',',
            ["Semicolon"] = ';',
            ["Tab"] = '\t',
            ["Space"] = ' ',
            ["Pipe"] = '|'
        };

        private const string NO_CHAR = "None";

        /// <summary>
        /// The rows of the panel: a caption and an editor each
        /// </summary>
        private readonly TableLayoutPanel m_layout;

        /// <summary>
        /// Copy the configuration's values into the editors, in the order the editors were added
        /// </summary>
        private readonly List<Action> m_loaders = new List<Action>();

        /// <summary>
        /// The configuration being edited
        /// </summary>
        private ImportConfiguration m_configuration;

        /// <summary>
        /// True while the editors are filled from the configuration
        /// </summary>
        private bool m_loading;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The file the panel is for, empty for a live source; the panels read it from the configuration.</param>
        protected ImportControl(string importFile)
        {
            AutoScroll = true;
            m_layout = new TableLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 2,
                Dock = DockStyle.Top,
                Padding = new Padding(8)
            };
            m_layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            m_layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Controls.Add(m_layout);
            Height = m_layout.Padding.Vertical;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the configuration the panel edits; setting it shows its values.
        /// </summary>
        public ImportConfiguration Configuration
        {
            get { return m_configuration; }
            set
            {
                m_configuration = value;
                if (value == null)
                {
                    return;
                }

                m_loading = true;
                try
                {
                    m_loaders.ForEach(load => load());
                }
                finally
                {
                    m_loading = false;
                }
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Occurs when the user changed an option of the configuration.
        /// </summary>
        public event EventHandler SettingsChanged;

        #endregion

        #region methods

        /// <summary>
        /// Creates the reader that previews the first rows of the source with the current options.
        /// </summary>
        internal abstract ImportDataReader CreateDataReader();

        /// <summary>
        /// Adds a row with a caption (none if <c>null</c>) and an editor; the panel's height follows its rows.
        /// </summary>
        protected void AddRow(string caption, Control editor)
        {
            int row = m_layout.RowCount++;
            m_layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (caption == null)
            {
                m_layout.Controls.Add(editor, 0, row);
                m_layout.SetColumnSpan(editor, 2);
            }
            else
            {
                m_layout.Controls.Add(new LabelControl { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
                m_layout.Controls.Add(editor, 1, row);
            }

            Height = m_layout.GetPreferredSize(new System.Drawing.Size(Width, 0)).Height;
        }

        /// <summary>
        /// Adds a step to the showing of the configuration, run after the steps of the editors added before.
        /// </summary>
        protected void AddLoader(Action load)
        {
            m_loaders.Add(load);
        }

        /// <summary>
        /// Adds a check box for a flag.
        /// </summary>
        protected CheckEdit AddCheck(string caption, Func<bool> get, Action<bool> set)
        {
            var edit = new CheckEdit { Text = caption, AutoSize = true };
            m_loaders.Add(() => edit.Checked = get());
            edit.CheckedChanged += (sender, args) => Apply(() => set(edit.Checked));
            AddRow(null, edit);
            return edit;
        }

        /// <summary>
        /// Adds a number editor for a count or a position.
        /// </summary>
        protected SpinEdit AddNumber(string caption, Func<uint> get, Action<uint> set)
        {
            var edit = new SpinEdit { Minimum = 0, Maximum = int.MaxValue, Width = 90 };
            m_loaders.Add(() => edit.Value = Math.Min(get(), (uint)int.MaxValue));
            edit.ValueChanged += (sender, args) => Apply(() => set((uint)edit.Value));
            AddRow(caption, edit);
            return edit;
        }

        /// <summary>
        /// Adds a text editor; the text is taken when the editor is left, after <paramref name="validate"/>
        /// (if given) returned no error message; an error shows and the stored value comes back.
        /// </summary>
        protected TextEdit AddText(string caption, Func<string> get, Action<string> set, Func<string, string> validate = null)
        {
            var edit = new TextEdit { Width = 220 };
            AddTextEditor(caption, edit, get, set, validate);
            return edit;
        }

        /// <summary>
        /// Adds an editor for a text, taken when the editor is left, on Enter in a single-line editor
        /// or when an item of a list is picked (see <see cref="AddText"/>).
        /// </summary>
        protected void AddTextEditor(string caption, Control edit, Func<string> get, Action<string> set, Func<string, string> validate = null)
        {
            void Commit()
            {
                if (m_configuration == null || edit.Text == (get() ?? string.Empty))
                {
                    return;
                }

                string error = validate?.Invoke(edit.Text);
                if (error != null)
                {
                    MetroMessage.Info(this, error);
                    edit.Text = get() ?? string.Empty;
                    return;
                }

                Apply(() => set(edit.Text));
            }

            void Show()
            {
                string text = m_configuration == null ? string.Empty : get() ?? string.Empty;
                if (edit is ComboBox list && list.Items.Contains(text))
                {
                    list.SelectedIndex = -1;
                    list.SelectedItem = text;
                }
                else
                {
                    edit.Text = text;
                }
            }

            m_loaders.Add(Show);
            edit.Validated += (sender, args) => Commit();
            edit.KeyDown += (sender, args) =>
            {
                if (args.KeyCode == Keys.Enter && !(edit is TextBoxBase box && box.Multiline))
                {
                    Commit();
                }
            };
            if (edit is ComboBox combo)
            {
                combo.SelectionChangeCommitted += (sender, args) => BeginInvoke((Action)Commit);

                // an item chosen before the list is created is not shown everywhere (Mono): choose it again after
                combo.HandleCreated += (sender, args) => combo.BeginInvoke((Action)Show);
            }
            AddRow(caption, edit);
        }

        /// <summary>
        /// Adds a drop-down list; <paramref name="items"/> (if given) gives the list again each time the configuration is shown.
        /// </summary>
        private protected LookUpEdit AddChoice<T>(string caption, Func<IEnumerable<ComboBoxItem<T>>> items, Func<T> get, Action<T> set)
        {
            var edit = new LookUpEdit { Width = 220 };
            edit.Properties.DisplayMember = "Text";
            edit.Properties.ValueMember = "Value";
            m_loaders.Add(() =>
            {
                if (items != null)
                {
                    edit.Properties.DataSource = items().ToList();
                }
                edit.EditValue = get();
            });
            edit.EditValueChanged += (sender, args) =>
            {
                if (edit.EditValue is T value)
                {
                    Apply(() => set(value));
                }
            };
            AddRow(caption, edit);
            return edit;
        }

        /// <summary>
        /// Adds the list of the text encodings.
        /// </summary>
        protected void AddEncoding(Func<TextEncoding> get, Action<TextEncoding> set)
        {
            TextEncodingHelper.FillEncodingComboBox(AddChoice("Encoding", null, get, set));
        }

        /// <summary>
        /// Adds the editor of a separator character: a named one (Comma, Tab, ...), any single character,
        /// or, if <paramref name="allowNone"/>, none (<c>null</c>).
        /// </summary>
        protected void AddSeparator(string caption, Func<char?> get, Action<char?> set, bool allowNone)
        {
            var edit = new ComboBox { Width = 120 };
            if (allowNone)
            {
                edit.Items.Add(NO_CHAR);
            }
            edit.Items.AddRange(m_namedChars.Keys.ToArray<object>());

            AddTextEditor(caption, edit,
                () =>
                {
                    char? value = get();
                    return value == null ? NO_CHAR : m_namedChars.FirstOrDefault(x => x.Value == value).Key ?? value.ToString();
                },
                text => set(text == NO_CHAR ? (char?)null : m_namedChars.TryGetValue(text, out char named) ? named : text[0]),
                text => text.Length == 1 || m_namedChars.ContainsKey(text) || (allowNone && text == NO_CHAR)
                    ? null
                    : GuiStrings.Separator_can_be_only_one_char);
        }

        /// <summary>
        /// Adds the options of the document formats: trimming of values and the number of rows to import
        /// (0 in the editor; <c>null</c>, or <see cref="uint.MaxValue"/> as read from a project, in the configuration = all).
        /// </summary>
        protected void AddDocumentOptions(Func<Engine.Import.ExtendedImportConfig> config)
        {
            AddCheck("Trim values", () => config().AutoTrimValues, value => config().AutoTrimValues = value);
            AddNumber("Rows to import (0 = all)",
                () => config().ImportRowCount == uint.MaxValue ? 0 : config().ImportRowCount ?? 0,
                value => config().ImportRowCount = value == 0 ? (uint?)null : value);
        }

        /// <summary>
        /// Adds the list of the sheets of a workbook, read by <paramref name="readSheets"/> each time the configuration is shown
        /// (only the configured sheet if the file cannot be read); a sheet the file lacks cannot be read: the first sheet takes its place.
        /// </summary>
        protected void AddSheet(Func<IEnumerable<string>> readSheets, Func<string> get, Action<string> set)
        {
            AddChoice("Sheet", () => Items(ReadSheetNames(readSheets, get, set)), get, set);
        }

        /// <summary>
        /// Reads the names of the sheets for <see cref="AddSheet"/>.
        /// </summary>
        private static IEnumerable<string> ReadSheetNames(Func<IEnumerable<string>> readSheets, Func<string> get, Action<string> set)
        {
            var names = new List<string>();
            try
            {
                names.AddRange(readSheets());
            }
            catch (Exception)
            {
                // an unreadable file shows no sheets; its preview stays empty
            }

            if (names.Count > 0 && !names.Contains(get()))
            {
                set(names[0]);
            }
            else if (names.Count == 0 && !string.IsNullOrEmpty(get()))
            {
                names.Add(get());
            }
            return names;
        }

        /// <summary>
        /// Makes a list of choices of values, each shown by its name.
        /// </summary>
        private protected static IEnumerable<ComboBoxItem<T>> Items<T>(IEnumerable<T> values)
        {
            return values.Select(value => new ComboBoxItem<T> { Value = value, Text = value.ToString() });
        }

        /// <summary>
        /// Runs a change of the configuration made in an editor by the user and tells the import window.
        /// </summary>
        private void Apply(Action change)
        {
            if (m_loading || m_configuration == null)
            {
                return;
            }

            change();
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
