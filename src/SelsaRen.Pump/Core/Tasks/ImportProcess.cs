/*
 * Runs the project's configured imports. ImportData turns each entry of the execution list into a
 * queued import task and records each target table's row count. It then shows a progress form
 * whose start handler runs the queue on a pool thread and waits for it. Afterwards it reads the
 * row counts again, sends timing and counts as feature telemetry, and, if there was no error,
 * shows a summary dialog or, in script mode, offers to open the script.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Threading;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.Core.Telemetry.Sensors.Feature;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Forms;

namespace SelsaRen.Pump.Core.Tasks
{
	internal class ImportProcess
	{
		#region Construction

		public ImportProcess()
		{
			m_instance = this;

		}

		#endregion // Construction

		#region Private Members

		private TrackFeature m_trackFeature;
		private readonly string IMPORTING_DATA = GuiStrings.ImportingData;
		private bool m_hasError;
		private readonly DataPumpTaskQueue m_tasks = new DataPumpTaskQueue();
		private readonly PumpProgressForm ProgressForm = new PumpProgressForm();
		private readonly PumpProgressInfo ProgressInfo = new PumpProgressInfo();
		private readonly PumpProject Project = MainForm.Instance.Project;
		private ImportTask m_importTask;
		private ImportProcess m_instance;
		private string m_scriptFileName;

		#endregion // Private Members

		#region Public Methods

		public async Task ImportData(string scriptFileName = null)
		{
			m_trackFeature = new TrackFeature("Process", "Import");
			m_trackFeature.AddOrChangeFeature("NumberOfTargetTables", MainForm.Instance.MappedTables.ToString());
			m_trackFeature.AddOrChangeFeature("NumberOfTargetColumns", MainForm.Instance.MappedColumns.ToString());
			m_trackFeature.AddOrChangeFeature("ImportMode", string.IsNullOrEmpty(scriptFileName) ? "ImportData" : "CreateImportScript");
			m_scriptFileName = scriptFileName;
			Stopwatch watch = new Stopwatch();
			watch.Start();
			DatabaseConnector target = Project.DatabaseConnector;
			// Tasks get a new connector built from the project's target, while importers are
			// created against the target itself. This connector's Tables are read after the run
			// for row counts.
			DatabaseConnector connection = new DatabaseConnector(target);
			IErrorHandler errorHandler = GuiOptions.Instance.CreateErrorHandler();

			// The imported tables are reset at the start of each run, so tables from an earlier
			// run are not mixed in.
			if (Project.ImportedTables != null)
				Project.ImportedTables.Clear();
			else
				Project.ImportedTables = new List<ITableInfo>();

			foreach (ImportConfiguration configuration in Project.ProjectConfig.ImportExecution)
			{
				IDataImporter importer = DataImporterFactory.Create(target, configuration);

				m_importTask = new ImportTask(connection, configuration, importer, errorHandler);

				m_tasks.Enqueue(m_importTask);

				if (m_importTask.Configuration.TargetTable != null)
				{
					// The row count before the import is taken from the base table, so the summary
					// can compare it with the count read afterwards.
					m_importTask.Configuration.TargetTable.PreProcessRowCount = m_importTask.Configuration.TargetTable.BaseTable.RowCount;
				}

				Project.ImportedTables.Add(m_importTask.Configuration.TargetTable);
			}

			// The import itself runs in Progress_StartWorkInternal, which is passed in as the
			// form's start handler and sets m_hasError.
			ProgressForm.StartProgressForm(false, IMPORTING_DATA, ProgressInfo, Progress_StartWorkInternal);
			// The list is rebuilt from the execution list, dropping configurations without a
			// target table before the row counts are read again.
			Project.ImportedTables = Project.ProjectConfig.ImportExecution.Select(c => c.TargetTable).Where(t => t != null).ToList();
			watch.Stop();
			// Seconds rounded to two decimals: 61234 ms gives 61.23.
			Project.ProcessDuration = Math.Round(watch.ElapsedMilliseconds / 1000d, 2);
			// The parts are not zero-padded, so 1 minute 5 seconds reads 0:1:5.
			m_trackFeature.AddOrChangeFeature("ExecuteTime(h:m:s)", watch.Elapsed.Hours + ":" + watch.Elapsed.Minutes
			                                                        + ":" + watch.Elapsed.Seconds);
			m_trackFeature.SendData();
			foreach (ITableInfo tableInfo in Project.ImportedTables)
			{
				foreach (ITableInfo table in connection.Tables)
				{
					// Tables are matched by full name to record the row count after the import.
					if (table.FullName.Equals(tableInfo.FullName))
					{
						tableInfo.PostProcessRowCount = table.BaseTable.RowCount;
					}
				}
			}

			if (!m_hasError)
			{
				if (string.IsNullOrEmpty(m_scriptFileName))
				{
					new SummaryResults().ShowDialog();
				}
				else if (MetroMessage.Question(MainForm.Instance, $"Open script? {Project.RealScriptFileName}", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
				{
					MainForm.Instance.Project.GenerationOutputTsqlCreate(Project.DatabaseConnector.ConnectionString, null);
				}
			}
		}

		#endregion // Public Methods

		#region Private Methods

		private void Progress_StartWorkInternal(object sender, EventArgs e)
		{
			ProgressInfo.ProgressUpdate.StartStep(0);
			try
			{
				// Task.Run with Wait runs the async queue to completion before the handler
				// returns. A failure arrives wrapped in an AggregateException, and that
				// exception's message is what the user sees.
				Task.Run(async () =>
				{
					await m_tasks.ExecuteAsync(CancellationToken.None, m_scriptFileName);
				}).Wait();
				m_hasError = false;
			}
			catch (ThreadAbortException)
			{
				m_hasError = true;
			}
			catch (Exception ex)
			{
				m_hasError = true;
				MetroMessage.Info(MainForm.Instance, ex.Message);
			}
		}

		#endregion // Private Methods
	}
}
