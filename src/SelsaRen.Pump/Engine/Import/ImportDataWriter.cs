/*
 * Base for writers that put imported rows into one SQL Server table over a connection opened at
 * construction. When the configuration asks for a single transaction, every command and bulk copy
 * it creates is bound to that transaction, and the writes are kept only if CommitTransaction runs.
 * Subclasses pick target columns through the column properties. Timestamp columns are dropped, the
 * supplied filter chooses the mapped ones, and these are split into key and non-key sets that must
 * each be non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal abstract class ImportDataWriter : IDisposable
    {
        private readonly DatabaseConnector m_databaseConnector;
        private System.Data.SqlClient.SqlConnection m_connection;
        private System.Data.SqlClient.SqlTransaction m_transaction;
        private readonly ImportConfiguration m_configuration;
        private readonly ITabledObject m_targetTableObject;
        private readonly ITargetTableColumnFilter m_targetTableColumnFilter;

        public ImportDataWriter(DatabaseConnector databaseConnector, ImportConfiguration configuration, ITargetTableColumnFilter targetTableColumnFilter)
        {
            m_databaseConnector = databaseConnector;
            m_connection = databaseConnector.CreateConnection();
            m_connection.Open();
            // The transaction lives for the whole writer, so every delete and insert it issues
            // commits or rolls back together.
            if (configuration.IsSingleTransaction)
            {
                m_transaction = m_connection.BeginTransaction();
            }
            m_configuration = configuration;
            m_targetTableObject = GetTargetTableObject(databaseConnector, configuration);
            m_targetTableColumnFilter = targetTableColumnFilter;
        }

        public virtual void Dispose()
        {
            // Disposing a SqlTransaction that was not committed rolls it back. It is released
            // before the connection that owns it.
            if (m_transaction != null)
            {
                m_transaction.Dispose();
                m_transaction = null;
            }

            if (m_connection != null)
            {
                m_connection.Dispose();
                m_connection = null;
            }
        }

        protected System.Data.SqlClient.SqlCommand CreateCommand()
        {
            var command = m_transaction == null ? m_connection.CreateCommand() : new System.Data.SqlClient.SqlCommand(null, m_connection, m_transaction);
            // 0 means no time limit, so long imports are not cut off by the default command
            // timeout.
            command.CommandTimeout = 0;
            return command;
        }

        protected System.Data.SqlClient.SqlBulkCopy CreateSqlBulkCopy()
        {
            var bulkCopy = m_transaction == null ? new System.Data.SqlClient.SqlBulkCopy(m_connection) : new System.Data.SqlClient.SqlBulkCopy(m_connection, System.Data.SqlClient.SqlBulkCopyOptions.Default, m_transaction);
            // As with commands, 0 removes the bulk copy time limit.
            bulkCopy.BulkCopyTimeout = 0;
            return bulkCopy;
        }

        protected async Task DeleteAsync()
        {
            using (var deleteCommand = CreateCommand())
            {
                // Removes every row of the target table; under a single transaction this is undone
                // if the import is not committed.
                deleteCommand.CommandText = string.Format("DELETE FROM {0}", TargetTableObject.QualifiedName);
                await deleteCommand.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        protected void CommitTransaction()
        {
            // Without a single transaction each command has already taken effect on its own, so
            // this does nothing.
            m_transaction?.Commit();
        }

        protected Task<long> GetTableRowCountAsync(string tableName)
        {
            return m_databaseConnector.GetTableRowCountAsync(tableName, m_connection, m_transaction);
        }

        protected ImportConfiguration Configuration
        {
            get
            {
                return m_configuration;
            }
        }

        protected ITabledObject TargetTableObject
        {
            get
            {
                return m_targetTableObject;
            }
        }

        protected IEnumerable<ISqlTabledObjectColumn> TargetTableColumns
        {
            get
            {
                // Timestamp (rowversion) columns are left out because SQL Server sets them itself
                // and rejects explicit values.
                return TargetTableObject.Columns.OfType<ISqlTabledObjectColumn>().Where(column => DatabaseConnector.GetColumnType(column) != System.Data.SqlDbType.Timestamp);
            }
        }

        protected IEnumerable<ISqlTabledObjectColumn> MappedTargetTableColumns
        {
            get
            {
                // Each access re-runs the filter over a fresh column sequence.
                return m_targetTableColumnFilter.Filter(TargetTableColumns);
            }
        }

        protected IEnumerable<IColumn> PrimaryKeyColumns
        {
            get
            {
                // A lazy query checked with Any, so each access enumerates the columns again;
                // having no mapped key column throws InvalidOperationException.
                var columns = MappedTargetTableColumns.Where(column => column.InPrimaryKey).Cast<IColumn>();
                if (!columns.Any())
                {
                    throw new InvalidOperationException(Resources.PrimaryKeyIsRequred);
                }

                return columns;
            }
        }

        protected IEnumerable<IColumn> UpdateColumns
        {
            get
            {
                // Having only key columns mapped leaves nothing to update, so this throws
                // InvalidOperationException.
                var columns = MappedTargetTableColumns.Where(column => column.InPrimaryKey == false).Cast<IColumn>();
                if (!columns.Any())
                {
                    throw new InvalidOperationException(Resources.UpdateColumnMappingError);
                }

                return columns;
            }
        }

        private static ITabledObject GetTargetTableObject(DatabaseConnector databaseConnector, ImportConfiguration configuration)
        {
            // A table the connector cannot find throws with its full name, so construction fails
            // instead of producing a writer without a target.
            var tableObject = databaseConnector.GetTabledObject(configuration.TargetTable);
            if (tableObject == null)
            {
                throw new InvalidOperationException(string.Format(Resources.ImportToNonExistentTableError, configuration.TargetTable.FullName));
            }
            return tableObject;
        }
    }
}
