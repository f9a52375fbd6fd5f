/*
 * Drives an interactive export of the main form's current project. ExportData applies the
 * project's row selection to its export configuration and asks for a folder unless it is a
 * database or blob export. It then runs Progress_StartWorkInternal under a progress form. That
 * handler calls ExportAsync, which blocks until the engine exporter finishes, sends usage
 * telemetry and stores the duration and exported tables on the project. SetExportTables fills the
 * same configuration from the columns checked in the main grid. m_exportConfiguration stays null
 * until SetExportConfiguration or SetExportTables has run.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelsaRen.Pump.Core.Telemetry.Sensors.Feature;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Controls;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Export;
using SelsaRen.Pump.Properties;
using DevExpress.XtraEditors;

namespace SelsaRen.Pump.Core.Tasks
{
    public class ExportProcess
    {
        #region Constants

        #region UserActivityTrack Const
        TrackFeature m_trackFeature;
        #endregion
        
        #endregion

        #region Properties

        string EXPORTING_DATA = GuiStrings.ExportingData;
        public bool ExportDirectoryIsSet = false;
        readonly Progress<int> m_progress;
        public ExportProcess Instance { get; }
        PumpProgressForm ProgressForm = new PumpProgressForm();
        PumpProgressInfo ProgressInfo = new PumpProgressInfo();
        /// <summary>
        /// The project reference is read once when the instance is built. MainForm.Instance must
        /// already exist at that point, and a later replacement of its Project is not seen.
        /// </summary>
        PumpProject Project = MainForm.Instance.Project;
		#endregion

		#region Members
		ExportConfiguration m_exportConfiguration;
        /// <summary>
        /// Starts as true, so the summary dialog appears only after Progress_StartWorkInternal has
        /// completed an export without an exception.
        /// </summary>
        bool m_hasError = true;
        PumpProgressInfo m_progressInfo;
        #endregion Members

        #region Constructors

		public ExportProcess()
		{
			Instance = this;
            this.m_progress = new Progress<int>(ShowProgress);
		}

		#endregion
        #region Public methods

        public void ExportAsync()
        {
            #region UserActivity Sensor
            
            m_trackFeature = new TrackFeature("Process", "Export");
            // Dereferences m_exportConfiguration, so SetExportTables or SetExportConfiguration
            // must have run first.
            var tableCount = m_exportConfiguration.ExportTables.Count();
            var columnCount = m_exportConfiguration.ExportTables.SelectMany(t => t.Columns).Count();
            m_trackFeature.AddOrChangeFeature("NumberOfTargetTables", tableCount.ToString());
            m_trackFeature.AddOrChangeFeature("NumberOfTargetColumns", columnCount.ToString());
            m_trackFeature.Start();
            
            #endregion
            
            Stopwatch timer = new Stopwatch();
            timer.Start();
            var exporter = DataExporterFactory.Create(Project.DatabaseConnector, m_exportConfiguration);
            exporter.WarningHandler = new WarningHandler(MainForm.Instance);
            IErrorHandler errorHandler = UI.GuiOptions.Instance.CreateErrorHandler();

            // Wait blocks the calling thread until the export ends. It rethrows any failure
            // wrapped in AggregateException, which Progress_StartWorkInternal catches.
            Task.Run(async () => await exporter.ExportAsync(m_progress, errorHandler)).Wait();
            timer.Stop();
            
            #region UserActivity Sensor
            
            // The parts are not zero-padded, so 1 h 5 min 7 s is recorded as "1:5:7".
            m_trackFeature.AddOrChangeFeature("ExecuteTime(h:m:s)", (timer.Elapsed.Hours).ToString() + ":"
                            + timer.Elapsed.Minutes + ":" + timer.Elapsed.Seconds);
            m_trackFeature.SendData();
            
            #endregion
            
            // Stored as seconds rounded to two decimals; for example, 83456 ms becomes 83.46.
            Project.ProcessDuration = Math.Round(timer.ElapsedMilliseconds / 1000d, 2);
            Project.ExportedTables?.Clear();
            Project.ExportedTables = exporter.ExportedTables; 
        }

        public bool ExportData()
        {
            if (SetExportConfiguration() == true)
            {
                if (SetExportDirectory() == false)
                {
                    MetroMessage.Warning(MainForm.Instance, GuiStrings.ExportDirectoryNotSpecified, MessageBoxButtons.OK);
                    return false;
                }
                else
                    ProgressForm.StartProgressForm(false, EXPORTING_DATA, this.ProgressInfo, Progress_StartWorkInternal);
                #region show result from export process in Summary
                if (m_hasError == false)
                {
                    SummaryResults middle = new SummaryResults();
                    middle.ShowDialog();
                }
                #endregion
                return true;
            }
            else
                MetroMessage.Warning(MainForm.Instance, GuiStrings.SetExportConfigurationError, MessageBoxButtons.OK);
            return true;
        }

        public bool SetExportDirectory()
        {
            // Database and blob exports need no folder and return true at once. For any other
            // export, cancelling the dialog returns false and leaves ExportDirectory unchanged.
            if (!(m_exportConfiguration is DatabaseExportConfiguration || m_exportConfiguration is BlobExportConfiguration))
            {
                using (XtraFolderBrowserDialog fDialog = new XtraFolderBrowserDialog())
                {
                    if (fDialog.ShowDialog() != DialogResult.OK)
                        return false;

                    m_exportConfiguration.ExportDirectory = fDialog.SelectedPath;
                }
            }
            return true;
        }

        int m_columnCount = 0;
        int m_tableCount = 0;
        MainGrid MainGrid;
        public ExportConfiguration SetExportTables()
        {
            // The counters reset on each call. m_tableCount counts tables newly added, and
            // m_columnCount counts columns added to tables already present, so the first column of
            // a new table is not included in it.
            m_columnCount = m_tableCount = 0;
            m_exportConfiguration = Project.ExportConfiguration;
            MainGrid = SelsaRen.Pump.UI.Forms.MainForm.Instance.MainGrid;
			foreach (var checkedItem in MainGrid.CheckedObjInfo)
            {
                // Views are keyed by their base view and tables by their base table; the resulting
                // FullName is the lookup key below.
                var newTable = checkedItem.TableInfo.IsView ? new TableInfo(checkedItem.TableInfo.BaseView, checkedItem.TableInfo.IsView) : new TableInfo(checkedItem.TableInfo.BaseTable, checkedItem.TableInfo.IsView);
                // Example: checked columns A.x, A.y and B.z on an empty configuration add tables A
                // and B (m_tableCount 2) and put A.y into the existing A (m_columnCount 1).
                var existingTable = m_exportConfiguration.ExportTables.FirstOrDefault(x => x.FullName.Equals(newTable.FullName));
                if (existingTable != null)
                {
                    // A matching entry that is not a TableInfo cannot take columns, so the checked
                    // column is skipped.
                    if (!(existingTable is TableInfo eTable))
                        continue;

                    m_columnCount++;
                    eTable.AddColumn(checkedItem.ColumnInfo);
                }
                else
                {
                    m_tableCount++;
                    newTable.AddColumn(checkedItem.ColumnInfo);
                    m_exportConfiguration.AddExportTable(newTable);
                }
			}
            return m_exportConfiguration;
        }

        public void ShowProgress(int progress)
        {
        }
        #endregion

        #region Event handlers

        private void Progress_StartWorkInternal(object sender, EventArgs e)
        {
            ProgressInfo.ProgressUpdate.StartStep(0);
            try
            {
                ExportAsync();
                m_hasError = false;
            }
            catch (System.Threading.ThreadAbortException)
            {
                // An aborted thread marks the run as failed without a message; any other exception
                // shows its message to the user.
                m_hasError = true;
            }
            catch (Exception ex)
            {
                m_hasError = true;
                MetroMessage.Info(MainForm.Instance, ex.Message);
            }
        }

        #endregion

        #region Private methods

        private bool SetExportConfiguration()
        {
            // Takes the same object that SetExportTables fills, then applies the row selection. It
            // always returns true.
            m_exportConfiguration = Project.ExportConfiguration;
            SetRowSelectionConfiguration(m_exportConfiguration);

            return true;
        }

        private void SetRowSelectionConfiguration(ExportConfiguration cfg)
        {
            // When both flags are set, the filter branch runs second and wins, resetting
            // ExportAllRows to false. With neither flag set, the explicit row range is used and
            // any filter is cleared. With only ExportAllRows set, the previous filter and range
            // are left as they were.
            if (Project.ExportAllRows)
            {
                cfg.ExportAllRows = true;
            }
            if (Project.ExportFiltered)
            {
                cfg.ExportAllRows = false;
                cfg.ExportFilter = Project.ExportFilteredQuery;
            }
            if (!Project.ExportAllRows && !Project.ExportFiltered)
            {
                cfg.ExportAllRows = false;
                cfg.ExportFilter = null;
                cfg.ExportFromRow = Project.ExportFromRow;
                cfg.ExportToRow = Project.ExportToRow;
            }
        }
        #endregion
    }
}
