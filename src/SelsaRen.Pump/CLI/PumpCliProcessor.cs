/*
 * Runs a saved Pump project from the command line. Process loads the project named by the
 * switches, points it at the active settings connection and fills the main form's grid. It then
 * either exports the selected tables or queues one import task per configured import and runs the
 * queue, blocking on the async work. Exit codes are 0 after the run, 1 when loading fails or an
 * exception is caught, and -1 when no project file switch is given.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Common.Cli;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.Core.Tasks;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Export;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Classes.Models;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Pump.UI.Options;

namespace SelsaRen.Pump.CLI
{
	/// <summary>
	/// Implements command line interface processor for SelsaRen Pump CLI operations
	/// </summary>	
	internal class PumpCliProcessor : CliProcessor
	{
		private PumpCliSwitches m_switches;
		/// <summary>
		/// Static flag that Process sets to true at its start, so any code that reads it can tell a
		/// command line run is active.
		/// </summary>
		public static bool IsConsole = false;
		private ImportTask m_importTask;
		private string m_scriptFileName;

		static void ShowProgress(int obj)
		{
			
		}
		protected override string AppOptionsAsString
		{
			get { return string.Empty; }
		}

		protected override string ProductSupportForum
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// The callback is empty, so progress reports from the export are dropped.
		/// </summary>
		private readonly Progress<int> m_progress = new Progress<int>(ShowProgress);
		/// <summary>
		/// Read when the processor is constructed, so MainForm.Instance must already exist by then.
		/// </summary>
		private PumpProject Project = MainForm.Instance.Project;
		/// <summary>
		/// Collects the import tasks built in Process so that they run together in a single
		/// ExecuteAsync call.
		/// </summary>
		private DataPumpTaskQueue m_tasks = new DataPumpTaskQueue();

		protected override CliSwitchCollection CreateSwitches()
		{
			return new PumpCliSwitches();
		}

		protected override void InitializeAndValidateOptions(CliSwitchCollection cliSwitches)
		{
			// Switches that are not PumpCliSwitches end initialization with CliException code 1.
			m_switches = cliSwitches as PumpCliSwitches;

			if (m_switches != null)
			{
				ValidateSwitches();
			}
			else
			{
				throw new CliException(1, CliStrings.InitSwError);
			}
		}

		private void ValidateSwitches()
		{
		}

		protected override int Process()
		{
			IsConsole = true;
			Stopwatch runTime = new Stopwatch();
			// Returned only when the project file switch is absent.
			var exitCode = -1;

			runTime.Start();
			try
			{
				PumpProject p = new PumpProject();

				if (m_switches.ProjectFile.IsApplied)
				{
					if (p.LoadFromFile(m_switches.ProjectFile.StringValue))
					{
						var remember = new SqlConnectionStringBuilder(p.DatabaseConnector.ConnectionString);
						// The project's stored connection is replaced by the connection from
						// SettingsManager.
						p.DatabaseConnector = new DatabaseConnector(SettingsManager.ActiveConnection.ConnectionConfiguration);
						MainForm.Instance.MainGrid.PopulateSource(p.DatabaseConnector.Tables, p.SelectedActionType, true);
						MainForm.Instance.Project = p;
						if (p.SelectedActionType == ActionType.Export)
						{
							MainForm.Instance.MainGrid.OpenProject_CheckExportObjects();
							foreach (var item in MainForm.Instance.MainGrid.ExportTablesCliHelper)
							{
								// Each grid row maps to a table keyed by its base view or base
								// table. The first row for a name adds a new table holding its
								// column, and later rows with the same name append their columns.
								// Example: rows for columns A and B of one table give one export
								// table holding A and B.
								var t = item.TableInfo.IsView ? new TableInfo(item.TableInfo.BaseView, true) : new TableInfo(item.TableInfo.BaseTable, false);
								var tbl = p.ExportConfiguration.ExportTables.FirstOrDefault(x => x.FullName.Equals(t.FullName));
								if (tbl == null)
								{
									t.AddColumn(item.ColumnInfo);
									p.ExportConfiguration.AddExportTable(t);
								}
								else
								{
									// Columns are appended only when the existing entry is a
									// TableInfo.
									if (tbl is TableInfo ti)
										ti.AddColumn(item.ColumnInfo);
								}
							}							
							// An empty export directory falls back to the CLI subfolder of the
							// default working directory.
							if (string.IsNullOrEmpty(p.ExportConfiguration.ExportDirectory))
							{
								p.ExportConfiguration.ExportDirectory = GetCliExportDirectory(p, PumpProject.GetDefaultWorkingDirectory());
							}
							var exporter = DataExporterFactory.Create(p.DatabaseConnector, p.ExportConfiguration);

							IErrorHandler errorHandler = GuiOptions.Instance.CreateErrorHandler();
							Task.Run(async () => await exporter.ExportAsync(m_progress, errorHandler)).Wait();
							runTime.Stop();
						}
						else if (p.SelectedActionType == ActionType.Import)
						{
							MainForm.Instance.ImportTableOptions.CreateDataSource(MainForm.Instance.Project);

							m_scriptFileName = p.RealScriptFileName;
							var sourceDatabaseConnector = p.DatabaseConnector;
							var targetDatabaseConnector = new DatabaseConnector(sourceDatabaseConnector);
							IErrorHandler errorHandler = GuiOptions.Instance.CreateErrorHandler();
							// The list is reset so that it holds only the tables from this run.
							if (p.ImportedTables != null) p.ImportedTables.Clear();
							else p.ImportedTables = new List<ITableInfo>();
							foreach (ImportConfiguration configuration in p.ProjectConfig.ImportExecution)
							{
								IDataImporter importer = DataImporterFactory.Create(sourceDatabaseConnector, configuration);

								m_importTask = new ImportTask(targetDatabaseConnector, configuration, importer, errorHandler);
								m_tasks.Enqueue(m_importTask);
								// Copies RowCount from the ImportConfig entry with the same import
								// file. If several entries match, the last one wins.
								foreach (ImportConfiguration source in p.ProjectConfig.ImportConfig)
									if (source.ImportFile.Equals(m_importTask.Configuration.ImportFile))
										m_importTask.Configuration.TargetTable.RowCount = source.RowCount;
								p.ImportedTables.Add(m_importTask.Configuration.TargetTable);
							}
							// Wait blocks until every queued task finishes, and a failure surfaces
							// as an exception caught below.
							Task.Run(async () => await m_tasks.ExecuteAsync(System.Threading.CancellationToken.None, m_scriptFileName)).Wait();
							runTime.Stop();
						}
						// ReSharper disable once RedundantJumpStatement
						return 0;
					}
					else
					{
						//not loaded
						return 1;
					}
				}
				return exitCode;
			}
			catch (Exception e)
			{
                // Any failure is written to the console and logged, and the run ends with code 1.
                Write(e.Message);
                Logger.Exception(e);
				return 1; //error code 1 for now
			}
		}

		public static string GetCliExportDirectory(PumpProject pp, string exportDirectory)
		{
			// Appends a backslash and CLI, creating the folder if it is missing. Example: C:\Work
			// gives C:\Work\CLI.
			var autoExportDirectory =  exportDirectory + "\\CLI";
			if (!Directory.Exists(autoExportDirectory))
			{
				Directory.CreateDirectory(autoExportDirectory);
			}

			return autoExportDirectory;
		}
	}
}
