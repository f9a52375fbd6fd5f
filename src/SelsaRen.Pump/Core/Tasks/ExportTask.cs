/*
 * A queued export task. It holds the database connector through its base class, keeps the
 * configuration, exporter and error handler it is given, and runs by delegating to the exporter.
 */
using System;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Export;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.Tasks
{
    internal sealed class ExportTask : DataPumpTask
    {
        #region Fields

        private readonly ExportConfiguration m_configuration;
        private readonly IDataExporter m_exporter;
        private readonly IErrorHandler m_errorHandler;
        #endregion

        #region Constructors

        public ExportTask(DatabaseConnector databaseConnector, ExportConfiguration configuration, IDataExporter exporter, IErrorHandler errorHandler)
            : base(databaseConnector)
        {
            m_configuration = configuration;
            m_exporter = exporter;
            m_errorHandler = errorHandler;
        }

        #endregion

        #region Overridden base Actions

        public override Task ExecuteAsync(string scriptFileName = null)
		{
			// A fresh Progress<int> with no handler is passed, so progress reports from the
			// exporter are not displayed during queued runs.
			return m_exporter.ExportAsync(new Progress<int>(), m_errorHandler);
		}

		#endregion

		#region Properties

        public ExportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        #endregion
    }
}
