using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Objects;
using SelsaRen.Pump.UI.Controls;
using SelsaRen.Pump.UI.Controls.Export;
using SelsaRen.Pump.UI.Options;

namespace SelsaRen.Pump.UI.Forms
{
    /// <summary>
    /// Dialog that edits the options of the current project's export configuration: one editor for each option of
    /// the configuration (nested option objects such as fonts and margins option by option), the data row fonts and
    /// colours on their own page, and a preview of the rows' look. OK writes the options into the configuration;
    /// Cancel leaves it as it was.
    /// </summary>
    public class ExportOptions : XtraForm
    {
        #region Variables
        /// <summary>
        /// Options that other places set: the rows page of Manage export and the export folder of the process
        /// </summary>
        private static readonly string[] m_optionsSetElsewhere = { "ExportDirectory", "ExportAllRows", "ExportFilter", "ExportFromRow", "ExportToRow" };
        private const int PREVIEW_ROWS = 10;

        private readonly ExportConfiguration m_configuration;
        private readonly List<OptionEditor> m_editors = new List<OptionEditor>();
        private readonly TabControl tcPages = new TabControl { Name = "tcPages", Dock = DockStyle.Fill };
        private readonly TableLayoutPanel tlpOptions = new TableLayoutPanel { Name = "tlpOptions", Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 2, Padding = new Padding(6) };
        private readonly GroupBox grpPreview = new GroupBox { Name = "grpPreview", Text = "Preview", Dock = DockStyle.Right, Width = 380, Padding = new Padding(6) };
        private readonly DataGridView dgvPreview = new DataGridView { Name = "dgvPreview", Dock = DockStyle.Fill };
        private readonly SimpleButton btnOK = new SimpleButton { Name = "btnOK", Text = "OK", Width = 80 };
        private readonly SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", Width = 80, DialogResult = DialogResult.Cancel };
        private DataRowsControl m_dataRows;
        private bool m_showPreview = true;
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes the dialog for the export configuration of the current project
        /// </summary>
        public ExportOptions()
        {
            m_configuration = MainForm.Instance.Project.ExportConfiguration;
            InitializeComponent();
            if (m_configuration != null)
            {
                Text = "Export options - " + MainForm.Instance.Project.ExportFileFormat.GetDescription();
                AddEditors();
            }
        }

        /// <summary>
        /// Builds the pages, the preview and the buttons
        /// </summary>
        private void InitializeComponent()
        {
            Text = "Export options";
            Size = new Size(900, 560);
            MinimumSize = new Size(480, 320);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            tlpOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            tlpOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            var optionsPage = new TabPage("Options") { Name = "tpOptions" };
            optionsPage.Controls.Add(tlpOptions);
            tcPages.TabPages.Add(optionsPage);

            if (RowAppearance.IsSupported(m_configuration, RowAppearance.ODD_ROWS))
            {
                m_dataRows = new DataRowsControl { Name = "dataRowsControl", Dock = DockStyle.Fill };
                m_dataRows.LoadOptions(m_configuration);
                m_dataRows.OptionsChanged += (sender, args) => RefreshPreview();
                var dataRowsPage = new TabPage("Data rows") { Name = "tpDataRows" };
                dataRowsPage.Controls.Add(m_dataRows);
                tcPages.TabPages.Add(dataRowsPage);
            }

            dgvPreview.ReadOnly = true;
            dgvPreview.AllowUserToAddRows = false;
            dgvPreview.AllowUserToDeleteRows = false;
            dgvPreview.RowHeadersVisible = false;
            dgvPreview.EnableHeadersVisualStyles = false;
            dgvPreview.BackgroundColor = SystemColors.Window;
            dgvPreview.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            grpPreview.Controls.Add(dgvPreview);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            btnOK.Click += (sender, args) => BtnOK_Click();
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            Controls.Add(tcPages);
            Controls.Add(grpPreview);
            Controls.Add(buttons);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Hides the preview (for formats that do not write a document: database, BLOB)
        /// </summary>
        public void HidePreview()
        {
            if (m_showPreview)
            {
                m_showPreview = false;
                grpPreview.Visible = false;
                // The form narrows by the preview's width, so the options keep theirs. The flag
                // keeps a second call from narrowing it again.
                Width -= grpPreview.Width;
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Loads the preview rows when the dialog opens
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!m_showPreview || m_configuration == null)
            {
                return;
            }

            DataTable rows = null;
            var table = MainForm.Instance.SelectedTable;
            if (table != null)
            {
                try
                {
                    rows = await TablePreview.ReadRowsAsync(table, PREVIEW_ROWS);
                }
                catch (Exception)
                {
                    // The preview falls back to sample rows
                }
            }
            // The dialog can be closed while the rows are read; setting the data source of a
            // disposed grid would throw.
            if (IsDisposed)
            {
                return;
            }
            // Sample rows stand in when no table is selected, the read failed or the table has no
            // columns.
            dgvPreview.DataSource = rows != null && rows.Columns.Count > 0 ? rows : CreateSampleRows();
            RefreshPreview();
        }

        /// <summary>
        /// Writes the options into the configuration and closes the dialog
        /// </summary>
        private void BtnOK_Click()
        {
            if (m_configuration != null)
            {
                try
                {
                    ApplyOptions(m_configuration);
                }
                catch (Exception ex)
                {
                    // Reflection wraps an exception of the option's setter, so its inner message
                    // is shown; returning keeps the dialog open with the edits.
                    MetroMessage.Info(this, (ex.InnerException ?? ex).Message);
                    return;
                }
            }
            // Setting DialogResult closes the modal dialog. OK has no DialogResult of its own, so
            // it closes only after the options were applied.
            DialogResult = DialogResult.OK;
        }
        #endregion

        #region Editors
        /// <summary>
        /// Adds an editor for each option of the configuration
        /// </summary>
        private void AddEditors()
        {
            bool fileHeaderFromOptions = OutputOptions.UsesFileHeader(m_configuration);
            var format = MainForm.Instance.Project.ExportFileFormat;
            bool versionFromFormat = format == ExportFileFormat.Pdf || format == ExportFileFormat.Rtf;
            if (fileHeaderFromOptions)
            {
                var note = new Label { Text = "The file header (author, legal text, date) is set in the application options.", AutoSize = true, ForeColor = SystemColors.GrayText, Margin = new Padding(3, 3, 3, 9) };
                AddRow(note, null);
            }

            foreach (var property in GetOptions(m_configuration.GetType()))
            {
                // The PDF and RTF formats are Word configurations of a fixed version
                if ((fileHeaderFromOptions && OutputOptions.FileHeaderOptions.Contains(property.Name))
                    || (versionFromFormat && property.Name == "Version")
                    || (m_dataRows != null && (property.Name.StartsWith(RowAppearance.ODD_ROWS) || property.Name.StartsWith(RowAppearance.EVEN_ROWS))))
                {
                    continue;
                }

                if (IsSimple(property.PropertyType))
                {
                    AddEditor(null, property, property.GetValue(m_configuration), ToLabel(property.Name));
                }
                else if (property.PropertyType.IsClass && property.PropertyType.GetConstructor(Type.EmptyTypes) != null)
                {
                    // An option object (font, margins, data formats): one editor for each of its options
                    var value = property.GetValue(m_configuration);
                    foreach (var child in GetOptions(property.PropertyType).Where(x => IsSimple(x.PropertyType)))
                    {
                        AddEditor(property, child, value == null ? null : child.GetValue(value),
                            ToLabel(property.Name) + ": " + ToLabel(child.Name).ToLowerInvariant());
                    }
                }
            }
            // A last row that takes the remaining height keeps the auto-sized rows at the top.
            tlpOptions.RowCount++;
            tlpOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 100));
        }

        /// <summary>
        /// Gets the public options of a type that can be written, but those set elsewhere
        /// </summary>
        private static IEnumerable<PropertyInfo> GetOptions(Type type)
        {
            // GetSetMethod() finds only a public setter; indexers are left out.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.GetSetMethod() != null && x.GetIndexParameters().Length == 0 && !m_optionsSetElsewhere.Contains(x.Name));
        }

        /// <summary>
        /// Tells whether a value type has an editor of its own
        /// </summary>
        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            // IntPtr and UIntPtr count as primitive but get no editor.
            return (type.IsPrimitive && type != typeof(IntPtr) && type != typeof(UIntPtr)) || type.IsEnum || type == typeof(string)
                || type == typeof(decimal) || type == typeof(Color) || type == typeof(DateTime);
        }

        /// <summary>
        /// Adds a labelled editor of one option
        /// </summary>
        private void AddEditor(PropertyInfo parent, PropertyInfo property, object value, string label)
        {
            var editor = new OptionEditor { Parent = parent, Property = property };
            CreateEditor(editor, property.PropertyType, value);
            // A null parent adds nothing to the name, so a nested option's name holds both the
            // parent's name and its own.
            editor.Control.Name = "edit" + parent?.Name + property.Name;
            m_editors.Add(editor);
            AddRow(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, editor.Control);
        }

        /// <summary>
        /// Creates the control that edits a value of the given type and the function that reads the edited value
        /// </summary>
        private void CreateEditor(OptionEditor editor, Type type, object value)
        {
            // Only DateTime? keeps its nullable type: its picker's check box can leave it unset.
            // Other nullable options are edited as their underlying type and always get a value.
            var dateType = Nullable.GetUnderlyingType(type) ?? type;
            if (dateType != typeof(DateTime))
            {
                // Other nullable options are edited as their underlying type
                type = dateType;
            }
            // A null value type becomes its default, so the casts below do not throw on null.
            if (value == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
            {
                value = Activator.CreateInstance(type);
            }

            if (type == typeof(bool))
            {
                var checkBox = new CheckBox { Checked = (bool)value, AutoSize = true };
                checkBox.CheckedChanged += OnOptionChanged;
                editor.Control = checkBox;
                editor.GetValue = () => checkBox.Checked;
            }
            else if (type.IsEnum)
            {
                var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
                comboBox.Items.AddRange(Enum.GetValues(type).Cast<object>().ToArray());
                comboBox.SelectedItem = value;
                comboBox.SelectedIndexChanged += OnOptionChanged;
                editor.Control = comboBox;
                // With no item selected (a value that is not one of the listed members), the
                // option keeps the value it had.
                editor.GetValue = () => comboBox.SelectedItem ?? value;
            }
            else if (type == typeof(Color))
            {
                var colorEdit = new ColorEdit { Color = (Color)value, Width = 160 };
                colorEdit.EditValueChanged += OnOptionChanged;
                editor.Control = colorEdit;
                editor.GetValue = () => colorEdit.Color;
            }
            else if (dateType == typeof(DateTime))
            {
                // The check box is shown only for DateTime?, whose unchecked box gives null.
                var picker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", ShowCheckBox = type != dateType, Width = 180 };
                if (value != null)
                {
                    // The picker throws for a value below MinDate, which default(DateTime) is.
                    picker.Value = (DateTime)value < picker.MinDate ? picker.MinDate : (DateTime)value;
                }
                picker.Checked = value != null;
                picker.ValueChanged += OnOptionChanged;
                editor.Control = picker;
                editor.GetValue = () => picker.ShowCheckBox && !picker.Checked ? null : (object)picker.Value;
            }
            else if (type == typeof(char))
            {
                // A maximum length of 2 leaves room for "\t". Any other text gives its first
                // character.
                var textBox = new TextBox { Text = CharToText((char)value), MaxLength = 2, Width = 40 };
                textBox.TextChanged += OnOptionChanged;
                editor.Control = textBox;
                editor.GetValue = () => TextToChar(textBox.Text);
            }
            else if (type == typeof(string))
            {
                var textBox = new TextBox { Text = (string)value, Dock = DockStyle.Fill, UseSystemPasswordChar = editor.Property.Name.Contains("Password") };
                textBox.TextChanged += OnOptionChanged;
                editor.Control = textBox;
                // Empty text gives null only when the option was null, so an unset option stays
                // unset while a set one can be cleared to an empty string.
                editor.GetValue = () => textBox.Text.Length == 0 && value == null ? null : textBox.Text;
            }
            else
            {
                // Numbers: none of the options is negative
                bool fraction = type == typeof(float) || type == typeof(double) || type == typeof(decimal);
                // The maximum is capped at 1e9 because the MaxValue of float or double does not
                // fit in decimal; a byte gets 255.
                double maximum = Math.Min(Convert.ToDouble(type.GetField("MaxValue").GetValue(null), CultureInfo.InvariantCulture), 1e9);
                var numeric = new NumericUpDown { Minimum = 0, Maximum = (decimal)maximum, DecimalPlaces = fraction ? 2 : 0, Width = 100 };
                // NumericUpDown throws for a value outside Minimum..Maximum, so the value is
                // clamped first; a negative one shows as 0.
                numeric.Value = Math.Min(numeric.Maximum, Math.Max(0, Convert.ToDecimal(value, CultureInfo.InvariantCulture)));
                numeric.ValueChanged += OnOptionChanged;
                editor.Control = numeric;
                // The decimal is converted back to the option's own type, which SetValue needs.
                editor.GetValue = () => Convert.ChangeType(numeric.Value, type, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Adds a row of the options page: a control over both columns, or a label and its editor
        /// </summary>
        private void AddRow(Control first, Control second)
        {
            // The post-increment gives the index of the new row.
            int row = tlpOptions.RowCount++;
            tlpOptions.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.AutoSize));
            tlpOptions.Controls.Add(first, 0, row);
            if (second == null)
            {
                tlpOptions.SetColumnSpan(first, 2);
            }
            else
            {
                tlpOptions.Controls.Add(second, 1, row);
            }
        }

        /// <summary>
        /// Writes the edited options into a configuration of the edited type
        /// </summary>
        private void ApplyOptions(ExportConfiguration configuration)
        {
            // Editors of the configuration's own options have no parent; the others are grouped by
            // the option object that holds them.
            foreach (var group in m_editors.GroupBy(x => x.Parent))
            {
                if (group.Key == null)
                {
                    foreach (var editor in group)
                    {
                        editor.Property.SetValue(configuration, editor.GetValue());
                    }
                    continue;
                }

                var owner = group.Key.GetValue(configuration);
                if (owner == null)
                {
                    // An option object that is not set stays unset while its options keep their defaults
                    if (group.All(x => IsDefault(x.GetValue(), x.Property.PropertyType)))
                    {
                        continue;
                    }
                    owner = Activator.CreateInstance(group.Key.PropertyType);
                }
                foreach (var editor in group)
                {
                    editor.Property.SetValue(owner, editor.GetValue());
                }
                // Written back because the option object may have just been created.
                group.Key.SetValue(configuration, owner);
            }
            // The data rows control saves the odd and even row options that the editors skip.
            m_dataRows?.SaveOptions(configuration);
        }

        /// <summary>
        /// Tells whether a value is the default of its type
        /// </summary>
        private static bool IsDefault(object value, Type type)
        {
            return value == null || (type.IsValueType && value.Equals(Activator.CreateInstance(type)));
        }

        /// <summary>
        /// Shows a character option; the tab as \t
        /// </summary>
        private static string CharToText(char value)
        {
            // The null character shows as an empty box, and TextToChar reads an empty box back as
            // '\0'.
            return value == '\0' ? string.Empty : value == '\t' ? "\\t" : value.ToString();
        }

        /// <summary>
        /// Reads a character option; \t is the tab
        /// </summary>
        private static char TextToChar(string text)
        {
            return text.Length == 0 ? '\0' : text == "\\t" ? '\t' : text[0];
        }

        /// <summary>
        /// Makes a label of an option name: "EvenDataRowFont" gives "Even data row font"
        /// </summary>
        private static string ToLabel(string name)
        {
            // The second alternative splits an acronym from the following word: "PDFVersion" gives
            // "PDF Version", then "Pdf version".
            var words = Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
            return words.Substring(0, 1) + words.Substring(1).ToLowerInvariant();
        }
        #endregion

        #region Preview
        /// <summary>
        /// Updates the preview when an option changes
        /// </summary>
        private void OnOptionChanged(object sender, EventArgs e)
        {
            RefreshPreview();
        }

        /// <summary>
        /// Shows the preview rows with the header and data row fonts and colours of the edited options
        /// </summary>
        private void RefreshPreview()
        {
            if (!m_showPreview || m_configuration == null || dgvPreview.DataSource == null)
            {
                return;
            }

            // The preview applies the options to a new configuration of the same type, so the
            // project's configuration changes only on OK.
            var edited = (ExportConfiguration)Activator.CreateInstance(m_configuration.GetType());
            try
            {
                ApplyOptions(edited);
            }
            catch (Exception)
            {
                // An option the configuration refuses is reported on OK
                return;
            }

            var type = edited.GetType();
            var includeHeader = type.GetProperty("IncludeHeader") ?? type.GetProperty("ExportHeader");
            // The header is shown when neither property exists.
            dgvPreview.ColumnHeadersVisible = includeHeader == null || (bool)includeHeader.GetValue(edited);
            ApplyAppearance(dgvPreview.ColumnHeadersDefaultCellStyle, RowAppearance.Read(edited, RowAppearance.HEADER));
            ApplyAppearance(dgvPreview.RowsDefaultCellStyle, RowAppearance.Read(edited, RowAppearance.ODD_ROWS));
            ApplyAppearance(dgvPreview.AlternatingRowsDefaultCellStyle, RowAppearance.Read(edited, RowAppearance.EVEN_ROWS));
            var borderColor = type.GetProperty("BorderColor");
            dgvPreview.GridColor = borderColor != null && borderColor.PropertyType == typeof(Color)
                ? Opaque((Color)borderColor.GetValue(edited), SystemColors.ControlDark) : SystemColors.ControlDark;

            // The grid does not fit the rows to their fonts by itself
            dgvPreview.ColumnHeadersHeight = (dgvPreview.ColumnHeadersDefaultCellStyle.Font ?? dgvPreview.Font).Height + 8;
            // All rows get one height, that of the taller of the odd and even fonts.
            int rowHeight = Math.Max((dgvPreview.RowsDefaultCellStyle.Font ?? dgvPreview.Font).Height,
                (dgvPreview.AlternatingRowsDefaultCellStyle.Font ?? dgvPreview.Font).Height) + 8;
            foreach (DataGridViewRow row in dgvPreview.Rows)
            {
                row.Height = rowHeight;
            }
            dgvPreview.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>
        /// Gives a cell style the font and colours of a kind of rows, or the grid's own where there are none
        /// </summary>
        private void ApplyAppearance(DataGridViewCellStyle style, RowAppearance rows)
        {
            style.Font = rows?.CreateFont(dgvPreview.Font);
            // Color.Empty leaves the cell style to take the grid's colour.
            style.ForeColor = Opaque(rows?.ForegroundColor ?? Color.Empty, Color.Empty);
            style.BackColor = Opaque(rows?.BackgroundColor ?? Color.Empty, Color.Empty);
        }

        /// <summary>
        /// A colour the grid can paint: not empty and not transparent
        /// </summary>
        private static Color Opaque(Color color, Color fallback)
        {
            // A colour with any transparency (A below 255) is replaced by the fallback.
            return color.IsEmpty || color.A < 255 ? fallback : color;
        }

        /// <summary>
        /// Rows shown while no table is selected in the main window
        /// </summary>
        private static DataTable CreateSampleRows()
        {
            var rows = new DataTable("Sample");
            rows.Columns.Add("ID", typeof(int));
            rows.Columns.Add("Name", typeof(string));
            rows.Columns.Add("Created", typeof(DateTime));
            for (int index = 1; index <= PREVIEW_ROWS; index++)
            {
                rows.Rows.Add(index, "Row " + index, DateTime.Today.AddDays(-index));
            }
            return rows;
        }
        #endregion

        #region Nested types
        /// <summary>
        /// The editor of one option: the option (of the configuration, or of an option object of it) and its control
        /// </summary>
        private sealed class OptionEditor
        {
            public PropertyInfo Parent;
            public PropertyInfo Property;
            public Control Control;
            public Func<object> GetValue;
        }
        #endregion
    }
}
