/*
 * Lets the user choose which rows of each table to export and stores that choice in the main
 * form's project and, when it has one, in the project's export configuration. The constructor
 * builds the layout, wires the three radio buttons to UpdateEditors and then loads the stored
 * values, so only the chosen way's editors are enabled. LoadProjectOptions takes each value from
 * the configuration when one exists and otherwise from the project. SetProjectOptions checks the
 * input, puts WHERE in front of the filter if it lacks one, and writes the same values to both
 * places.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Forms;
using EngineResources = SelsaRen.Pump.Engine.Properties.Resources;

namespace SelsaRen.Pump.UI.Controls.Export
{
    /// <summary>
    /// Chooses the rows of each table to export: all rows, the rows that a filter (a WHERE clause) selects, or a
    /// range of row numbers
    /// </summary>
    public class RowSelectionControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region Variables
        private readonly RadioButton rbAllRows = new RadioButton { Name = "rbAllRows", Text = "Export all rows", AutoSize = true };
        private readonly RadioButton rbFilter = new RadioButton { Name = "rbFilter", Text = "Export the rows that a filter selects", AutoSize = true };
        private readonly RadioButton rbRange = new RadioButton { Name = "rbRange", Text = "Export a range of rows", AutoSize = true };
        private readonly TextBox teFilter = new TextBox { Name = "teFilter", Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 90, Dock = DockStyle.Fill };
        private readonly NumericUpDown seFromRow = new NumericUpDown { Name = "seFromRow", Minimum = 1, Maximum = int.MaxValue, Width = 120 };
        private readonly NumericUpDown seToRow = new NumericUpDown { Name = "seToRow", Minimum = 1, Maximum = int.MaxValue, Width = 120 };
        /// <summary>
        /// Read once when the control is created, so MainForm.Instance must already be set, and a
        /// project opened afterwards is not followed.
        /// </summary>
        private readonly PumpProject m_project = MainForm.Instance.Project;
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes the control with the row choice of the current project
        /// </summary>
        public RowSelectionControl()
        {
            InitializeComponent();
            rbAllRows.CheckedChanged += (sender, args) => UpdateEditors();
            rbFilter.CheckedChanged += (sender, args) => UpdateEditors();
            rbRange.CheckedChanged += (sender, args) => UpdateEditors();
            LoadProjectOptions();
        }

        /// <summary>
        /// Builds the layout of the choices
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            var title = new Label { Text = "Rows to export", AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 3, 3, 9) };
            var hint = new Label { Text = "Filter: a WHERE clause, e.g. WHERE Price > 10", AutoSize = true, ForeColor = SystemColors.GrayText };
            AddRow(layout, title, null);
            AddRow(layout, rbAllRows, null);
            AddRow(layout, rbFilter, null);
            AddRow(layout, hint, null);
            AddRow(layout, teFilter, null);
            AddRow(layout, rbRange, null);
            AddRow(layout, new Label { Text = "From row:", AutoSize = true, Anchor = AnchorStyles.Left }, seFromRow);
            AddRow(layout, new Label { Text = "To row:", AutoSize = true, Anchor = AnchorStyles.Left }, seToRow);
            layout.RowCount++;
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            Controls.Add(layout);
            Size = new Size(310, 340);
        }

        /// <summary>
        /// Adds a row of a control over both columns, or of a label and its editor
        /// </summary>
        private static void AddRow(TableLayoutPanel layout, Control first, Control second)
        {
            // RowCount++ yields the old count, which is the index of the new row, and each row
            // gets its own RowStyle so styles and rows stay aligned.
            int row = layout.RowCount++;
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(first, 0, row);
            if (second == null)
            {
                // A lone control spans both columns, so the title, the radio buttons and the
                // multi-line filter box use the full width.
                layout.SetColumnSpan(first, 2);
            }
            else
            {
                layout.Controls.Add(second, 1, row);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Shows the row choice of the project's export configuration (or of the project when it has none)
        /// </summary>
        private void LoadProjectOptions()
        {
            var configuration = m_project.ExportConfiguration;
            // When the configuration is null, each value falls back to the project's own setting.
            bool allRows = configuration?.ExportAllRows ?? m_project.ExportAllRows;
            string filter = configuration?.ExportFilter ?? m_project.ExportFilteredQuery;
            int fromRow = configuration?.ExportFromRow ?? m_project.ExportFromRow;
            int toRow = configuration?.ExportToRow ?? m_project.ExportToRow;

            teFilter.Text = filter ?? string.Empty;
            // NumericUpDown throws on values below its Minimum of 1, so a stored start of 0 or
            // less is shown as 1.
            seFromRow.Value = Math.Max(1, fromRow);
            // The end is never shown below the start, and an end of 0 or less shows 100; for
            // example, from 150 and to 0 gives max(150, 100) = 150.
            seToRow.Value = Math.Max(seFromRow.Value, toRow > 0 ? toRow : 100);
            // All rows takes priority, then a non-empty stored filter; with neither, the range is
            // chosen.
            if (allRows)
            {
                rbAllRows.Checked = true;
            }
            else if (!string.IsNullOrEmpty(filter))
            {
                rbFilter.Checked = true;
            }
            else
            {
                rbRange.Checked = true;
            }
            UpdateEditors();
        }

        /// <summary>
        /// Enables the editors of the chosen way only
        /// </summary>
        private void UpdateEditors()
        {
            // Switching buttons raises CheckedChanged on both of them, and both calls reach the
            // same state because this reads only the current checks.
            teFilter.Enabled = rbFilter.Checked;
            seFromRow.Enabled = rbRange.Checked;
            seToRow.Enabled = rbRange.Checked;
        }

        /// <summary>
        /// Checks the choice and writes it into the project and its export configuration
        /// </summary>
        /// <returns>False (after telling the user why) if the filter is empty or the range is not valid</returns>
        public bool SetProjectOptions()
        {
            string filter = teFilter.Text.Trim();
            int fromRow = (int)seFromRow.Value;
            int toRow = (int)seToRow.Value;

            if (rbFilter.Checked)
            {
                if (filter.Length == 0)
                {
                    MetroMessage.Info(this, GuiStrings.QueryNotSet);
                    return false;
                }
                // WHERE counts only when whitespace follows it, so "Price > 10" becomes "WHERE
                // Price > 10", while "WHEREabc" also gets the prefix.
                if (!Regex.IsMatch(filter, @"^WHERE\s", RegexOptions.IgnoreCase))
                {
                    filter = "WHERE " + filter;
                }
            }
            // The range is checked only when it is chosen; equal start and end, which is a single
            // row, passes.
            if (rbRange.Checked && fromRow > toRow)
            {
                MetroMessage.Info(this, EngineResources.InvalidExportRange);
                return false;
            }

            m_project.ExportAllRows = rbAllRows.Checked;
            m_project.ExportFiltered = rbFilter.Checked;
            // The filter text is kept only for the filter choice and null otherwise, and the
            // configuration copies this value below. The row numbers are stored whatever the
            // choice.
            m_project.ExportFilteredQuery = rbFilter.Checked ? filter : null;
            m_project.ExportFromRow = fromRow;
            m_project.ExportToRow = toRow;

            var configuration = m_project.ExportConfiguration;
            if (configuration != null)
            {
                configuration.ExportAllRows = rbAllRows.Checked;
                configuration.ExportFilter = m_project.ExportFilteredQuery;
                configuration.ExportFromRow = fromRow;
                configuration.ExportToRow = toRow;
            }
            return true;
        }
        #endregion
    }
}
