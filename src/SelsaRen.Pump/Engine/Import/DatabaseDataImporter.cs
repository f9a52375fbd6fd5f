/*
 * Imports a table from a SQL Server source into the target table through a DatabaseDataReader.
 * CheckConfiguration extends the base checks with required server, database and source table
 * names, then refuses a source that is the target itself. The reader is created in
 * BeginImportTableDataAsync and disposed and cleared in ReleaseImportTableDataResources. Because
 * the source is a server table rather than a file, CheckImportFile reports false.
 */
using System;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class DatabaseDataImporter : DataImporter
    {
        private readonly DatabaseImportConfiguration m_configuration;
        private DatabaseDataReader m_dataReader;

        public DatabaseDataImporter(DatabaseConnector databaseConnector, DatabaseImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override void CheckConfiguration()
        {
            base.CheckConfiguration();

            if (string.IsNullOrEmpty(m_configuration.ServerName))
            {
                throw new InvalidOperationException(Resources.InvalidServerName);
            }
            if (string.IsNullOrEmpty(m_configuration.Database))
            {
                throw new InvalidOperationException(Resources.InvalidDatabase);
            }
            if (string.IsNullOrEmpty(m_configuration.SourceTable))
            {
                throw new InvalidOperationException(Resources.InvalidSourceTable);
            }
            // This check runs last because it calls Equals on ServerName, Database and
            // SourceTable, which the checks above have proved non-empty.
            CheckSourceTableAndTargetTable();
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            m_dataReader = new DatabaseDataReader(DatabaseConnector, m_configuration);
        }

        protected override void ReleaseImportTableDataResources()
        {
            base.ReleaseImportTableDataResources();
            if (m_dataReader != null)
            {
                m_dataReader.Dispose();
                m_dataReader = null;
            }
        }

        protected override string GetImportErrorMessage(Exception exception)
        {
            // Formats the source table, the target table name and the exception's message into the
            // resource text.
            return string.Format(Resources.ImportDatabaseError, m_configuration.SourceTable, TargetTableName, exception.Message);
        }

        protected override ImportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        protected override ImportDataReader ImportDataReader
        {
            get { return m_dataReader; }
        }

        protected override bool CheckImportFile
        {
            get { return false; }
        }

        private void CheckSourceTableAndTargetTable()
        {
            // Throws only when all three conditions hold: CreateNewTable is off, the server and
            // database equal the connector's current ones ignoring case, and the source equals the
            // target's Name or FullName. For example, server "sql1" against current "SQL1" with
            // the same database, source "dbo.Orders" and target FullName "dbo.Orders" throws,
            // while a different database passes.
            if (!m_configuration.CreateNewTable)
            {
                if (m_configuration.ServerName.Equals(DatabaseConnector.CurrentServer, StringComparison.CurrentCultureIgnoreCase) &&
                    m_configuration.Database.Equals(DatabaseConnector.CurrentDatabase, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (m_configuration.SourceTable.Equals(m_configuration.TargetTable.Name, StringComparison.CurrentCultureIgnoreCase) ||
                        m_configuration.SourceTable.Equals(m_configuration.TargetTable.FullName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        throw new InvalidOperationException(Resources.InvalidSourceTableAndTargetTable);
                    }
                }
            }
        }
    }
}
