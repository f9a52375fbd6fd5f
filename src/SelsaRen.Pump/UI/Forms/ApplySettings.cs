namespace SelsaRen.Pump.UI.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Engine.Database;
    using Properties;

    /// <summary>
    /// The dialog of Apply in the import settings: the user ticks the tables and views of the project's database
    /// that get the settings of the selected table; the ticked names are in <see cref="Tables"/> and <see cref="Views"/>.
    /// </summary>
    /// <seealso cref="DevExpress.XtraEditors.XtraForm" />
    public class ApplySettings : XtraForm
    {
        #region fields

        private readonly CheckedListBox m_tables;
        private readonly CheckedListBox m_views;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="tables">The full names of the tables that have the settings already: they are ticked.</param>
        /// <param name="views">The full names of the views that have the settings already: they are ticked.</param>
        public ApplySettings(HashSet<string> tables, HashSet<string> views)
        {
            Text = Tooltips.APPLY_SETTINGS;
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 420);

            m_tables = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill, IntegralHeight = false };
            m_views = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill, IntegralHeight = false };
            var ok = new SimpleButton { Text = GuiStrings.OkCaption, Size = new Size(80, 26), DialogResult = DialogResult.OK };
            var cancel = new SimpleButton { Text = GuiStrings.Cancel, Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 3, Dock = DockStyle.Fill, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(new LabelControl { Text = "Tables" }, 0, 0);
            layout.Controls.Add(new LabelControl { Text = "Views" }, 1, 0);
            layout.Controls.Add(m_tables, 0, 1);
            layout.Controls.Add(m_views, 1, 1);
            layout.Controls.Add(buttons, 0, 2);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            AcceptButton = ok;
            CancelButton = cancel;

            // a name is listed as the database has it; names it lacks stay in the list they came from
            tables = tables ?? new HashSet<string>();
            views = views ?? new HashSet<string>();
            var projectTables = ReadProjectTables();
            var known = projectTables.Select(table => table.FullName).ToList();
            var ticked = new HashSet<string>(tables.Concat(views));
            Fill(m_tables, projectTables.Where(table => !table.IsView).Select(table => table.FullName).Concat(tables.Except(known)), ticked);
            Fill(m_views, projectTables.Where(table => table.IsView).Select(table => table.FullName).Concat(views.Except(known)), ticked);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the full names of the ticked tables.
        /// </summary>
        public IEnumerable<string> Tables => m_tables.CheckedItems.Cast<string>().ToList();

        /// <summary>
        /// Gets the full names of the ticked views.
        /// </summary>
        public IEnumerable<string> Views => m_views.CheckedItems.Cast<string>().ToList();

        #endregion

        #region methods

        /// <summary>
        /// Lists the names in order, those in <paramref name="ticked"/> ticked.
        /// </summary>
        private static void Fill(CheckedListBox list, IEnumerable<string> names, HashSet<string> ticked)
        {
            foreach (string name in names.Distinct().OrderBy(name => name, StringComparer.OrdinalIgnoreCase))
            {
                list.Items.Add(name, ticked.Contains(name));
            }
        }

        /// <summary>
        /// Reads the tables and views of the project's database; none if there is no connection.
        /// </summary>
        private static List<ITableInfo> ReadProjectTables()
        {
            try
            {
                return MainForm.Instance.Project?.DatabaseConnector?.Tables.ToList() ?? new List<ITableInfo>();
            }
            catch (Exception)
            {
                return new List<ITableInfo>();
            }
        }

        #endregion
    }
}
