/*
 * Fills a summary panel for the current project's selected action type and, separately, its
 * warning counts. Load writes the type, server and database labels, then the tables and columns
 * ratios for an export or an import. For any other action type, only those first three labels
 * change and the designer's placeholder texts stay. FillWarnings is independent of Load and only
 * reads the error handler it is given.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Controls.Process;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Pump.Properties;
using SelsaRen.Common.UI;

namespace SelsaRen.Pump.UI.Controls.Process
{
    public partial class axSummary : DevExpress.XtraEditors.XtraUserControl, ILoadControl
    {
        /// <summary>
        /// Read once when the control is constructed, so MainForm.Instance must already exist, and
        /// a project later assigned to the main form is not seen here.
        /// </summary>
        private PumpProject Project = MainForm.Instance.Project;
        public axSummary()
        {
            InitializeComponent();
            InitializeIcons();
        }
        /// <summary>
        /// Loads summary control. 
        /// </summary>
        public void Load()
        {
            //type
            lblType.Text = Project.Options.SelectedActionType.GetDescription();
            lblServer.Text = Project.DatabaseConnector.CurrentServer;
            lblDatabase.Text = Project.DatabaseConnector.CurrentDatabase;

            // Export and import each fill the same labels from different sources.
            if(Project.Options.SelectedActionType == ActionType.Export)
            {
                lblDescription.Text = GuiStrings.JobSummaryExportDescription;

                lcAffectedTables.Text = GuiStrings.TABLES_VIEWS_TO_EXPORT;
                hlcActions.Text = $"{Project.ExportConfiguration.ExportTables.Count()}/{MainForm.Instance.NumberOfAllTables}";
                lcAffectedColumns.Text = GuiStrings.COLUMNS_TO_EXPORT;
                lblColumns.Text = $"{MainForm.Instance.CheckedColumnsCount}/{MainForm.Instance.NoOfColumns}";
            }
            if(Project.Options.SelectedActionType == ActionType.Import)
            {
                slblDatasource.Text = GuiStrings.TargetSource;
                // Shown as configured import tables over all tables, e.g. 4/10.
                hlcActions.Text = $"{Project.ProjectConfig.ImportExecution.Count}/{MainForm.Instance.NumberOfAllTables}";

                // Reset before summing so that calling Load again does not add onto the previous
                // total.
                Project.MappedColumnsCount = 0;

                // A configuration with null ColumnMappings adds zero: mappings of 3, null and 2
                // give 5.
                foreach (var importConfiguration in Project.ProjectConfig.ImportExecution)
                    Project.MappedColumnsCount += importConfiguration.ColumnMappings?.Count() ?? 0;

                lblColumns.Text = $"{Project.MappedColumnsCount.ToString()}/{MainForm.Instance.NoOfColumns}";
            }
        }

        /// <summary>
        /// Fills warnings info on summary control
        /// </summary>
        public void FillWarnings(ErrorHandler errorHandler)
        {
            // Each count is a separate pass over PumpErrors. With High, High and Low errors, All
            // is 3, High 2, Medium 0 and Low 1.
            hlcAll.Text = errorHandler.PumpErrors.Count().ToString();
            lblHighCount.Text = errorHandler.PumpErrors.Count(x => x.Severity == Severity.High).ToString();
            lblMediumCount.Text = errorHandler.PumpErrors.Count(x => x.Severity == Severity.Medium).ToString();
            lblLowCount.Text = errorHandler.PumpErrors.Count(x => x.Severity == Severity.Low).ToString();
        }

        /// <summary>
        /// Initialize icons
        /// </summary>
        private void InitializeIcons()
        {
            peDatabase.Image = SelsaRen.Common.UI.Icons.database__pencil.Large64();
        }
    }
}
