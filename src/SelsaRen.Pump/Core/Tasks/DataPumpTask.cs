/*
 * Base for one queued unit of work bound to a database connection. Subclasses implement
 * ExecuteAsync, which may receive a script file name, and the task owns the connector it is given.
 */
using System;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Core.Tasks
{
    internal abstract class DataPumpTask : IDisposable
    {
        #region Members

        private readonly DatabaseConnector m_databaseConnector;

        #endregion

        #region Constructors

        public DataPumpTask(DatabaseConnector databaseConnector)
        {
            m_databaseConnector = databaseConnector;
        }

        #endregion

        #region Public methods

        public abstract Task ExecuteAsync(string scriptFileName = null);

		#endregion

		#region IDisposable interface members

        public void Dispose()
        {
            // Disposing the task disposes the connector, so the connector must not be shared with
            // anything that outlives the task.
            m_databaseConnector.Dispose();
        }

        #endregion

        #region Properties
        
        public string ServerName
        {
            get
            {
                return m_databaseConnector.CurrentServer;
            }
        }

        public string DatabaseName
        {
            get
            {
                return m_databaseConnector.CurrentDatabase;
            }
        }

        #endregion
    }
}
