/*
 * Wraps one import configuration and its importer as a queueable task. Executing it hands the
 * error handler and the optional script file name to the importer's asynchronous import.
 */
using System;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Import;

namespace SelsaRen.Pump.Core.Tasks
{
	internal sealed class ImportTask : DataPumpTask
	{
		#region Construction

		public ImportTask(DatabaseConnector databaseConnector, ImportConfiguration configuration, IDataImporter importer, IErrorHandler errorHandler)
			: base(databaseConnector)
		{
			m_configuration = configuration;
			m_importer = importer;
			m_errorHandler = errorHandler;
		}

		#endregion // Construction

		#region Public Methods

		public override Task ExecuteAsync(string scriptFileName = null)
		{
			var progress = new Progress<int>();
			// The importer's task is returned directly, so any failure surfaces to whoever awaits
			// ExecuteAsync.
			return m_importer.ImportAsync(progress, m_errorHandler, scriptFileName);

		}

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// ImportProcess reads this to get each task's target table and its row counts.
		/// </summary>
		public ImportConfiguration Configuration
		{
			get { return m_configuration; }
		}

		#endregion // Public Properties

		#region Private Members

		private readonly ImportConfiguration m_configuration;
		private readonly IDataImporter m_importer;
		private readonly IErrorHandler m_errorHandler;
		#endregion // Datamembers
	}
}
