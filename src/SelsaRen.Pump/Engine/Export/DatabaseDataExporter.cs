using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Copies each exported table into a SQL Server database through SqlBulkCopy, not record by
    /// record. The connection is opened lazily for the first table and reused for later ones until
    /// ReleaseExportResources disposes it. When the target database does not exist, it is created
    /// through master. When configured, each table's schema and table are created before its rows
    /// are copied. Views cannot be targets. Tables are exported in dependency order.
    /// </summary>
    internal sealed class DatabaseDataExporter : DataExporter
    {
        /// <summary>
        /// Rows are sent to the server in batches of 500.
        /// </summary>
        private const int m_bulkCopyBatchSize = 500;

        private readonly DatabaseExportConfiguration m_configuration;
        /// <summary>
        /// Shared across all tables of one export; null until the first table begins and again
        /// after release.
        /// </summary>
        private SqlConnection m_connection;

        public DatabaseDataExporter(DatabaseConnector databaseConnector, DatabaseExportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override void CheckConfiguration()
        {
            base.CheckConfiguration();

            if (string.IsNullOrEmpty(m_configuration.ServerName))
            {
                throw new System.InvalidOperationException(Resources.InvalidServerName);
            }

            if (string.IsNullOrEmpty(m_configuration.Database))
            {
                throw new System.InvalidOperationException(Resources.InvalidDatabase);
            }
        }

        protected override async Task BeginExportTableDataAsync()
        {
            // Checked before the base begins the table, so a view fails before any export work is
            // done for it.
            if (CurrentTable.IsView)
            {
                throw new System.ApplicationException(
                    string.Format(Resources.DatabaseExportToViewError, CurrentTable.FullName));
            }

            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            // Only the first table opens the connection; later tables reuse it.
            if (m_connection == null)
            {
                await CreateConnectionAsync().ConfigureAwait(false);
            }

            if (m_configuration.CreateNewTable)
            {
                await CreateNewTableAsync().ConfigureAwait(false);
            }
        }

        protected override async Task ExportTableDataAsync(IDataReader dataReader)
        {
            // create SqlBulkCopy for current table
            SqlBulkCopy bulkCopy = new SqlBulkCopy(m_connection)
            {
                BulkCopyTimeout = 0, // infinite
                BatchSize = m_bulkCopyBatchSize,
                DestinationTableName = CurrentTable.QualifiedName,
            };

            using (bulkCopy)
            {
                // add column mappings
                foreach (ExportTableColumn column in CurrentTable.Columns)
                {
                    // Maps source columns by ordinal to destination columns by name, so the
                    // destination column order need not match.
                    bulkCopy.ColumnMappings.Add(column.ColumnOrdinal, column.Name);
                }

                // import data to destination SQL server
                await bulkCopy.WriteToServerAsync(dataReader).ConfigureAwait(false);
            }
        }

        protected override Task ExportDataRecordAsync()
        {
            // should never get here since SqlBulkCopy is used
            // when exporting to SQL server's table directly through data reader

            throw new System.NotSupportedException();
        }

        protected override void ReleaseExportResources()
        {
            if (m_connection != null)
            {
                m_connection.Dispose();
                m_connection = null;
            }
        }

        protected override ExportConfiguration Configuration =>
            m_configuration;

        protected override bool SortExportTablesInDependencyOrder =>
            true;

        protected override string ExportFileExtension =>
            throw new System.NotSupportedException();

        protected override bool CheckExportDirectory =>
            false;

        /// <summary>
        /// False makes the base hand over a whole data reader to ExportTableDataAsync instead of
        /// calling ExportDataRecordAsync per row.
        /// </summary>
        protected override bool ExportRecordByRecord =>
            false;

        #region Create DB methods

        private async Task CreateConnectionAsync()
        {
            m_connection = new SqlConnection(GetConnectionString());
            bool connectionExists;

            try
            {
                await m_connection.OpenAsync().ConfigureAwait(false);
                connectionExists = true;
            }
            catch (SqlException e)
            {
                // Error 4060 is the only failure taken to mean the database is missing; any other
                // SQL error is rethrown.
                if (e.Number == 4060)
                {
                    // database does not exist
                    connectionExists = false;
                }
                else
                {
                    throw;
                }
            }

            if (!connectionExists)
            {
                // create database and open new connection
                await CreateDatabaseAndOpenConnectionAsync().ConfigureAwait(false);
            }
        }

        private async Task CreateDatabaseAndOpenConnectionAsync()
        {
            // The failed open leaves the connection closed, so its connection string can be
            // replaced. The connection is redirected to master, where the new database is created.
            m_connection.ConnectionString = GetConnectionString("master");

            await m_connection.OpenAsync().ConfigureAwait(false);
            await CreateDatabaseAsync().ConfigureAwait(false);
            // Switches the open connection to the new database, so later commands run there
            // without reconnecting.
            m_connection.ChangeDatabase(m_configuration.Database);
        }

        private async Task CreateDatabaseAsync()
        {
            using (SqlCommand command = m_connection.CreateCommand())
            {
                // The name is bracket-quoted, with each ] doubled. Example: a]b becomes [a]]b].
                command.CommandText = $"CREATE DATABASE [{m_configuration.Database.Replace("]", "]]")}]";
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        #endregion

        #region Export methods

        /// <summary>
        /// The schema must exist before the CREATE TABLE script runs, so it is checked first.
        /// </summary>
        private async Task CreateNewTableAsync()
        {
            await CheckSchemaAsync().ConfigureAwait(false);

            using (SqlCommand command = m_connection.CreateCommand())
            {
                command.CommandText = CurrentTable.GetCreateTableScript();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The dbo schema is assumed to exist in every database and is never checked or created.
        /// </summary>
        private async Task CheckSchemaAsync()
        {
            // skip schema export for default schema, dbo
            if (CurrentTable.Schema == "dbo")
            {
                return;
            }

            // check if schema exists in destination database and create it if not
            bool schemaExists = await CheckIfSchemaExistsAsync().ConfigureAwait(false);
            if (!schemaExists)
            {
                await CreateSchemaAsync().ConfigureAwait(false);
            }
        }

        private async Task<bool> CheckIfSchemaExistsAsync()
        {
            using (SqlCommand command = m_connection.CreateCommand())
            {
                command.CommandText = CheckSchemaQuery;
                // The schema name is passed as a parameter, not pasted into the query text.
                command.Parameters.AddWithValue("@Schema", CurrentTable.Schema);

                // will result in 1 for existing and 0 for non-existing schema
                return System.Convert.ToInt32(await command.ExecuteScalarAsync().ConfigureAwait(false)) == 1;
            }
        }

        private async Task CreateSchemaAsync()
        {
            using (SqlCommand command = m_connection.CreateCommand())
            {
                command.CommandText = $"CREATE SCHEMA [{CurrentTable.Schema.Replace("]", "]]")}]";
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// Builds a connection to the configured server. The catalog is the given database, or the
        /// configured one when null. An empty username selects integrated security. Otherwise the
        /// username is used, and a password is added only if it is non-empty.
        /// </summary>
        private string GetConnectionString(string databaseName = null)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = m_configuration.ServerName,
                InitialCatalog = databaseName ?? m_configuration.Database
            };

            if (string.IsNullOrEmpty(m_configuration.Username))
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = m_configuration.Username;

                if (!string.IsNullOrEmpty(m_configuration.Password))
                {
                    builder.Password = m_configuration.Password;
                }
            }

            return builder.ConnectionString;
        }

        private static string CheckSchemaQuery =>
          "SELECT CASE WHEN EXISTS(SELECT * FROM sys.schemas WHERE name = @Schema) THEN 1 ELSE 0 END";

        #endregion
    }
}
