using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Pump.Core.DataReader;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.UI.Controls.Export
{
    /// <summary>
    /// Shows the first rows of the table or view selected in the main grid
    /// </summary>
    public class TablePreview : DevExpress.XtraEditors.XtraUserControl
    {
        #region Variables
        /// <summary>
        /// Number of rows shown
        /// </summary>
        public const int PREVIEW_ROWS = 50;

        private readonly Label lblTable = new Label { Name = "lblTable", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        private readonly GridControl gcPreview = new GridControl { Name = "gcPreview", Dock = DockStyle.Fill };
        private readonly GridView gvPreview = new GridView();
        private ITableInfo m_selectedTable;
        private int m_refreshCount;
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes an empty preview
        /// </summary>
        public TablePreview()
        {
            gvPreview.OptionsBehavior.Editable = false;
            gvPreview.OptionsView.ShowGroupPanel = false;
            gvPreview.OptionsView.ColumnAutoWidth = false;
            gcPreview.MainView = gvPreview;
            gcPreview.ViewCollection.Add(gvPreview);
            Controls.Add(gcPreview);
            Controls.Add(lblTable);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the table or view to preview; <see cref="RefreshTable"/> reads its rows
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public ITableInfo SelectedTable
        {
            get { return m_selectedTable; }
            set { m_selectedTable = value; }
        }

        /// <summary>
        /// Gets the rows shown (null while no table is shown)
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable Rows => gcPreview.DataSource as DataTable;
        #endregion

        #region Functions
        /// <summary>
        /// Reads the first rows of the selected table from the database of the active connection and shows them;
        /// shows the error instead if they cannot be read
        /// </summary>
        public async Task RefreshTable()
        {
            int refresh = ++m_refreshCount;
            var table = m_selectedTable;
            ShowRows(null);
            if (table == null)
            {
                lblTable.Text = string.Empty;
                return;
            }

            lblTable.Text = table.FullName;
            DataTable rows;
            try
            {
                rows = await ReadRowsAsync(table, PREVIEW_ROWS);
            }
            catch (Exception ex)
            {
                if (refresh == m_refreshCount)
                {
                    lblTable.Text = table.FullName + ": " + ex.Message;
                }
                return;
            }

            // A later refresh (another table) wins
            if (refresh != m_refreshCount)
            {
                return;
            }

            ShowRows(rows);
        }

        /// <summary>
        /// Reads the first rows of a table from the database of the active connection
        /// </summary>
        internal static async Task<DataTable> ReadRowsAsync(ITableInfo table, int count)
        {
            var reader = new PreviewDataReader(SettingsManager.ActiveConnection, count, table);
            await reader.ReadAsync();

            var rows = new DataTable(table.Name);
            foreach (string column in reader.Columns)
            {
                rows.Columns.Add(column, typeof(object));
            }
            foreach (var row in reader.DataRows)
            {
                rows.Rows.Add(row.Select(x => x ?? DBNull.Value).ToArray());
            }
            return rows;
        }

        /// <summary>
        /// Shows rows with their own columns
        /// </summary>
        private void ShowRows(DataTable rows)
        {
            gvPreview.BeginUpdate();
            gvPreview.Columns.Clear();
            gcPreview.DataSource = rows;
            gvPreview.EndUpdate();
            if (rows != null)
            {
                gvPreview.BestFitColumns(false);
            }
        }
        #endregion
    }
}
