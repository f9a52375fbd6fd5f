/*
 * Shows the error handler's PumpErrors in a read-only grid, with ObjectName in the Table column
 * and Description next to it. A cell-draw handler, wired in the constructor, adds a small table
 * icon to each Table cell. OnLoad rebinds the grid whenever it is called.
 */
using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Common.UI;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Controls.Process;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Pump.Properties;

namespace SelsaRen.Pump.UI.Controls.Process
{
    public partial class axWarnings : DevExpress.XtraEditors.XtraUserControl
    {

        public axWarnings()
        {
            InitializeComponent();
            InitializeEvents();
        }

        /// <summary>
        /// Assign events to controls
        /// </summary>
        private void InitializeEvents()
        {
            gvWarnings.CustomDrawCell += GvWarnings_CustomDrawCell;
        }

        /// <summary>
        /// Inserts small image to the first cell's column
        /// </summary>
        private void GvWarnings_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            // Only cells of the Table column get the icon; Description cells draw normally.
            if (e.Column.Equals(colTableName))
                ExtendedUi.InsertCellImage(gvWarnings, e.Cell, SelsaRen.Common.UI.Icons.table_error.Small());
        }

        /// <summary>
        /// Loads summary warnings
        /// </summary>
        public void OnLoad(ErrorHandler errorHandler)
        {
            // Clearing first makes the grid rebind even when the same PumpErrors collection is
            // passed again.
            gcWarnings.DataSource = null;
            gcWarnings.DataSource = errorHandler.PumpErrors;
        }
    }
}
