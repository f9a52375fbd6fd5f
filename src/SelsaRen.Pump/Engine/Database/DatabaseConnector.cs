using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SelsaRen.Common.Dependency;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Class for working with database.
    /// </summary>
    public sealed class DatabaseConnector : IDisposable
    {
        /// <summary>
        /// Regex that represents GO command
        /// </summary>
        private static readonly Regex m_goRegex = new Regex(@"^[ \t]*GO[ \t]*\r?$", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        /// <summary>
        /// Connection string for connecting to database.
        /// </summary>
        private string m_connectionString;

        /// <summary>
        /// <see cref="Scripting"/> instance for scripting database.
        /// </summary>
        private readonly Scripting m_scripter;

        /// <summary>
        /// <see cref="SqlConnection"/> instance used for scripting database.
        /// </summary>
        private SqlConnection m_scripterConnection;

        /// <summary>
        /// Initializes new instance of <see cref="DatabaseConnector"/> class.
        /// </summary>
        public DatabaseConnector()
        {
            // This loads the SQL Server types native libraries before any spatial or hierarchyid
            // value is read.
            SqlServerTypes.Utilities.LoadNativeAssemblies(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Initializes new instance of <see cref="DatabaseConnector"/> class with supplied configuration information.
        /// </summary>
        /// <param name="configuration"><see cref="ConnectionConfiguration"/> with current connection configuration.</param>
        public DatabaseConnector(ConnectionConfiguration configuration)
          : this()
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            if (string.IsNullOrWhiteSpace(configuration.ServerName))
            {
                throw new InvalidOperationException(Resources.InvalidServerName);
            }

            if (string.IsNullOrWhiteSpace(configuration.InitialCatalog))
            {
                throw new InvalidOperationException(Resources.InvalidInitialCatalog);
            }

            // The server and catalog have been checked as non-blank, so the builder always gets
            // both.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
                                                 {
                                                     DataSource = configuration.ServerName,
                                                     InitialCatalog = configuration.InitialCatalog,
                                                     IntegratedSecurity = configuration.IntegratedSecurity
                                                 };
            if (configuration.IntegratedSecurity == false)
            {
                // Empty credentials are left unset rather than written as empty keys.
                if (!string.IsNullOrEmpty(configuration.UserId))
                {
                    builder.UserID = configuration.UserId;
                }

                if (!string.IsNullOrEmpty(configuration.Password))
                {
                    builder.Password = configuration.Password;
                }
            }

            try
            {
                // Additional parameters are applied last, so they can override any key set above.
                // An unknown keyword raises ArgumentException, which is logged and rethrown as
                // InvalidOperationException.
                foreach (var keyValuePair in configuration.AdditionalParameters)
                {
                    builder[keyValuePair.Key] = keyValuePair.Value;
                }
            }
            catch (ArgumentException e)
            {
                string error = string.Format(Resources.UnsupportedAdditionalParameter, e.Message);
                LogWriter.LogError(error);
                throw new InvalidOperationException(error);
            }

            m_connectionString = builder.ConnectionString;
            m_scripter = new Scripting();

            // The connection string must be complete before this call, because the scripter
            // connects and loads metadata immediately.
            ConnectScripter();
        }

        /// <summary>
        /// Initializes new instance of <see cref="DatabaseConnector"/> class from another instance.
        /// </summary>
        /// <param name="other"><see cref="DatabaseConnector"/> to copy new instance from.</param>
        public DatabaseConnector(DatabaseConnector other)
        {
            m_connectionString = other.m_connectionString;
            // Each connector owns its own scripter and connection, so disposing the copy leaves
            // the source untouched. The other connector must not be null.
            m_scripter = new Scripting();

            ConnectScripter();
        }

        /// <summary>
        /// Performs cleanup of resources.
        /// </summary>
        public void Dispose()
        {
            // Only the scripter connection is held here. Readers close their own connections, and
            // a second Dispose does nothing.
            if (m_scripterConnection != null)
            {
                m_scripterConnection.Dispose();
                m_scripterConnection = null;
            }
        }

        /// <summary>
        /// Normalizes script with GO commands by removing GO commands and replacing each with a semicolon,
        /// to be supported by SQLClient.
        /// </summary>
        public static string NormalizeScript(string script)
        {
            // Null and empty scripts are returned unchanged.
            if (string.IsNullOrEmpty(script))
            {
                return script;
            }

            // This replaces only lines made up of GO with optional spaces or tabs, in any case.
            // "GO 5" and "GO -- x" are left as they are. The \r is consumed, so "A\r\nGO\r\nB"
            // becomes "A\r\n;\nB", and the whole script then runs as one batch.
            return m_goRegex.Replace(script, ";");
        }

        /// <summary>
        /// Reads <see cref="ITableInfo"/> for supplied custom query.
        /// </summary>
        /// <param name="query"><see cref="CustomQuery"/> to read <see cref="ITableInfo"/> for.</param>
        /// <returns><see cref="ITableInfo"/> with information about supplied custom query.</returns>
        public async Task<ITableInfo> ReadCustomQueryInfoAsync(CustomQuery query)
        {
            // The query is really executed, not only described, so any side effects happen.
            // Disposing the reader also closes its connection.
            using (SqlDataReader reader = await CreateDataReaderAsync(query).ConfigureAwait(false))
            {
                CustomQueryInfo result = new CustomQueryInfo(query.Name);
                DataTable schemaTable = reader.GetSchemaTable();

                foreach (DataRow row in schemaTable.Rows)
                {
                    result.AddColumn(new CustomQueryColumnInfo(row));
                }

                return result;
            }
        }

        /// <summary>
        /// Gets script for creating table with scripting options from this database.
        /// </summary>
        /// <param name="table">Table to get script for.</param>
        /// <returns>String - script for creating table.</returns>
        public string GetCreateTableScript(ITableInfo table)
        {
            string script;
            // The Table class is passed, so the scripter looks the object up as a table.
            m_scripter.Script(SqlObjClass.Table, table.Owner, table.Name, out script);

            return script;
        }

        /// <summary>
        /// Gets collection of tables in database.
        /// </summary>
        public IEnumerable<ITableInfo> Tables
        {
            get
            {
                // Reload to get newest information...
                m_scripter.Reload();

                List<ITableInfo> result = new List<ITableInfo>();
                // Tables come first in the result and views follow, each in scripter order.
                foreach (SqlTable t in m_scripter.Tables)
                {
                    var table = new TableInfo(t, false);

                    foreach (SqlColumn c in t.Columns)
                    {
                        table.AddColumn(new ColumnInfo(c));
                    }
                    result.Add(table);
                }

                foreach (SqlView v in m_scripter.Views)
                {
                    var view = new TableInfo(v, true);

                    // The cast gives access to the view's column collection.
                    foreach (SqlColumn c in ((SqlCommentedObject)v).Columns)
                    {
                        view.AddColumn(new ColumnInfo(c));
                    }
                    result.Add(view);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets and sets connection string for connecting to database.
        /// </summary>
        public string ConnectionString
        {
            get { return m_connectionString; }
            // A new value affects later readers and connections only. The scripter keeps its
            // existing connection.
            set { m_connectionString = value; }
        }

        /// <summary>
        /// Gets server name where database is located.
        /// </summary>
        public string CurrentServer => m_scripterConnection?.DataSource;

        /// <summary>
        /// Gets current database name.
        /// </summary>
        public string CurrentDatabase => m_scripterConnection?.Database;

        /// <summary>
        /// Creates asynchronous <see cref="SqlDataReader"/> for select from supplied table in supplied row range.
        /// </summary>
        /// <param name="table">Information about table to create data reader for.</param>
        /// <param name="filter">Filter to apply.</param>
        /// <param name="fromRow">Number of first row from which select is done.</param>
        /// <param name="toRow">Number of last row from which select is done.</param>
        /// <returns>Task representing asynchronous operation creation of data reader.</returns>
        internal Task<SqlDataReader> CreateDataReaderAsync(ITableInfo table, string filter, int? fromRow, int? toRow)
        {
            // fromRow and toRow are 1-based and inclusive, and paging applies only when both are
            // set.
            return CreateDataReaderAsync(CreateSelectStatement(table, filter, fromRow, toRow));
        }

        /// <summary>
        /// Creates asynchronous <see cref="SqlDataReader"/> for select from supplied custom query.
        /// </summary>
        /// <param name="query">CustomQuery to create data reader for.</param>
        /// <returns>Task representing asynchronous operation creation of data reader.</returns>
        internal Task<SqlDataReader> CreateDataReaderAsync(CustomQuery query)
        {
            return CreateDataReaderAsync(NormalizeScript(query.Text));
        }

        /// <summary>
        /// Creates new <see cref="SqlConnection"/> to server where database is located.
        /// </summary>
        /// <returns><see cref="SqlConnection"/> that can be used to access content of this database.</returns>
        internal SqlConnection CreateConnection()
        {
            // The caller owns the returned connection, which is not opened here.
            return new SqlConnection(m_connectionString);
        }

        /// <summary>
        /// Gets <see cref="ITabledObject"/> - table or view for supplied <see cref="ITableInfo"/>.
        /// </summary>
        /// <param name="table">Table to get <see cref="ITabledObject"/> for.</param>
        /// <returns><see cref="ITabledObject"/> - table or view used from SQL Compare API.</returns>
        internal ITabledObject GetTabledObject(ITableInfo table)
        {
            // A table is tried first and then a view. The result is null when neither exists.
            ITabledObject result = m_scripter.GetObject(SqlObjClass.Table, table.Owner, table.Name, false) as ITabledObject;
            if (result == null)
            {
                result = m_scripter.GetObject(SqlObjClass.View, table.Owner, table.Name, false) as ITabledObject;
            }

            return result;
        }

        /// <summary>
        /// Converts native SQL integer value to <see cref="SqlDbType"/> enumeration value.
        /// </summary>
        /// <param name="column">Integer value of column type to convert.</param>
        /// <returns><see cref="SqlDbType"/> enumeration value corresponding with supplied integer value.</returns>
        internal static SqlDbType GetColumnType(ISqlColumn column)
        {
            // These type names have no matching SqlDbType name, so they are mapped explicitly. The
            // UDT names are compared with their brackets, as the column reports them.
            if (string.Equals("numeric", column.NativeTypeName, StringComparison.InvariantCultureIgnoreCase))
            {
                return SqlDbType.Decimal;
            }
            else if (string.Equals("sql_variant", column.NativeTypeName, StringComparison.InvariantCultureIgnoreCase))
            {
                return SqlDbType.Variant;
            }
            else if (string.Equals("[hierarchyid]", column.NativeTypeName, StringComparison.InvariantCultureIgnoreCase))
            {
                return SqlDbType.Udt;
            }
            else if (string.Equals("[geography]", column.NativeTypeName, StringComparison.InvariantCultureIgnoreCase))
            {
                return SqlDbType.Udt;
            }
            else if (string.Equals("[geometry]", column.NativeTypeName, StringComparison.InvariantCultureIgnoreCase))
            {
                return SqlDbType.Udt;
            }

            // Other names parse case-insensitively, so "nvarchar" gives NVarChar. An unknown name
            // makes Enum.Parse throw ArgumentException.
            return (SqlDbType)Enum.Parse(typeof(SqlDbType), column.NativeTypeName, true);
        }

        /// <summary>
        /// Gets number of rows in supplied table.
        /// </summary>
        /// <param name="tableName">Name of table to get count for.</param>
        /// <param name="connection">Optional - connection to share during execution.</param>
        /// <param name="transaction">Optional - transaction to share during execution.</param>
        /// <returns>Task representing operation and returning number of rows in supplied table.</returns>
        internal async Task<long> GetTableRowCountAsync(string tableName, SqlConnection connection = null, SqlTransaction transaction = null)
        {
            SqlConnection localConnection = null;
            try
            {
                // A supplied connection must already be open, and it is left open. Only the local
                // connection is disposed below.
                if (connection == null)
                {
                    localConnection = new SqlConnection(m_connectionString);
                    await localConnection.OpenAsync().ConfigureAwait(false);
                    connection = localConnection;
                }

                using (SqlCommand command = connection.CreateCommand())
                {
                    // When the shared connection has an active transaction, the command must be
                    // enlisted in it.
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    // tableName is inserted as given, so it must already be qualified and quoted
                    // as needed.
                    command.CommandText = $"SELECT COUNT(*) FROM {tableName}";

                    return Convert.ToInt64(await command.ExecuteScalarAsync().ConfigureAwait(false));
                }
            }
            finally
            {
                if (localConnection != null)
                {
                    localConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Sorts supplied objects in order which minimizes constraint violation.
        /// </summary>
        /// <param name="tables">Collection of <see cref="ITableInfo"/> to sort.</param>
        /// <returns>Collection of <see cref="ITableInfo"/> sorted in order which minimizes constraint violation.</returns>
        internal IEnumerable<ITableInfo> SortInDependencyOrder(IEnumerable<ITableInfo> tables)
        {
            // This parses the whole database on every call to get the creation order for tables
            // and views.
            ServerParser parser = new ServerParser();
            parser.ConnectToDatabases(new[] { m_scripter });

            parser.ParseDatabase(m_scripter.Description.Name);
            var objects = parser
                         .GetAllParsedObjects()
                         .Where(o => o.ObjectType == ItemClass.Table || o.ObjectType == ItemClass.View);

            OrderItemSet orderItemSet = parser.EstablishCreationOrder(new CreationOrderOptions
                                                                      {
                                                                          ForObjects = objects.ToArray(),
                                                                          ForObjectsClasses = objects.Select(o => o.ObjectType).ToArray(),
                                                                          ReverseOrder = false,
                                                                      }, m_scripter.Description.Name);

            parser.DisconnectFromDatabases();

            List<ITableInfo> result = new List<ITableInfo>();
            // The result follows creation order, and input tables with no match by Schema and Name
            // are dropped.
            foreach (var item in orderItemSet)
            {
                ITableInfo table = tables.FirstOrDefault(t => t.Schema == item.SchemaName && t.Name == item.ObjectName);
                if (table != null)
                {
                    result.Add(table);
                }
            }

            return result;
        }

        /// <summary>
        /// Executes supplied script asynchronously on current database.
        /// </summary>
        /// <param name="script">Script to execute.</param>
        /// <returns>Task representing operation.</returns>
        internal async Task ExecuteScriptAsync(string script)
        {
            using (SqlConnection connection = new SqlConnection(m_connectionString))
            using (SqlCommand command = connection.CreateCommand())
            {
                await connection.OpenAsync().ConfigureAwait(false);
                // A timeout of 0 means the script can run without a time limit.
                command.CommandTimeout = 0;
                command.CommandText = NormalizeScript(script);
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Initializes <see cref="m_scripter"/> field of class.
        /// </summary>
        private void ConnectScripter()
        {
            try
            {
                m_scripterConnection = new SqlConnection(m_connectionString);
                m_scripter.Init(m_scripterConnection);

                // Only tables, primary keys, views and columns are loaded, which keeps Reload
                // limited to what Tables and the paging queries use.
                m_scripter.FormatProvider.Options.Load.UncheckAll();
                m_scripter.FormatProvider.Options.Load[SqlObjClass.Table] = true;
                m_scripter.FormatProvider.Options.Load[SqlObjClass.PrimaryKey] = true;

                m_scripter.FormatProvider.Options.Load[SqlObjClass.View] = true;
                m_scripter.FormatProvider.Options.Load[SqlObjClass.Column] = true;
                m_scripter.Reload();
            }
            catch (SqlException e)
            {
                LogWriter.LogError(Resources.DatabaseConnectError, e.Message);
                // The exception is logged, and the bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Creates asynchronous <see cref="SqlDataReader"/> for select from supplied custom query.
        /// </summary>
        /// <param name="selectStatement">Select statement to create data reader for.</param>
        /// <returns>Task representing asynchronous operation creation of data reader.</returns>
        private async Task<SqlDataReader> CreateDataReaderAsync(string selectStatement)
        {
            // The connection's lifetime passes to the reader through CloseConnection, so the
            // caller must dispose the reader.
            SqlConnection connection = new SqlConnection(m_connectionString);
            await connection.OpenAsync().ConfigureAwait(false);

            SqlCommand command = connection.CreateCommand();
            command.CommandTimeout = 0;
            command.CommandText = selectStatement;

            // KeyInfo adds key and base-table details to the schema table that GetSchemaTable
            // returns.
            return await command.ExecuteReaderAsync(CommandBehavior.KeyInfo | CommandBehavior.CloseConnection).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates select statement for list of columns from supplied table for given row range.
        /// </summary>
        /// <param name="table">Table to create select statement for.</param>
        /// <param name="filter">Filter to apply.</param>
        /// <param name="fromRow">Number of first row  from which select is done.</param>
        /// <param name="toRow">Number of last row to from which select is done.</param>
        /// <returns>String - select statement for supplied table.</returns>
        private string CreateSelectStatement(ITableInfo table, string filter, int? fromRow, int? toRow)
        {
            StringBuilder builder = new StringBuilder();

            IEnumerable<string> columns = GetSelectColumns(table);
            // When no table columns match, the statement selects "*".
            builder.AppendFormat("SELECT {0} FROM {1}", columns.Any() ? string.Join(",", columns) : "*", table.QualifiedName);

            if (!string.IsNullOrEmpty(filter))
            {
                // The filter is appended as given after FROM, so it must carry its own WHERE
                // keyword.
                builder.AppendFormat(" {0}", filter);
            }

            IEnumerable<string> orderBy = GetOrderByColumns(table);
            if (orderBy.Any())
            {
                // Primary key ordering gives paging a repeatable row order.
                builder.AppendFormat(" ORDER BY {0}", string.Join(",", orderBy));
            }

            if (fromRow.HasValue && toRow.HasValue)
            {
                // Rows 11 to 20 become OFFSET 10 ROWS FETCH NEXT 10 ROWS ONLY.
                builder.AppendFormat(" OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY", fromRow.Value - 1, toRow.Value - fromRow.Value + 1);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets select columns for table.
        /// </summary>
        /// <param name="table">Table to get select columns for.</param>
        /// <returns>Array of string which represents qualified names of columns within supplied table.</returns>
        private IEnumerable<string> GetSelectColumns(ITableInfo table)
        {
            ITabledObject tabledObject = GetTabledObject(table);
            if (tabledObject != null)
            {
                foreach (ISqlTabledObjectColumn column in tabledObject.Columns)
                {
                    // Columns keep database order, not the order of table.Columns, and names are
                    // compared case-sensitively.
                    if (table.Columns.Any(x => x.Name == column.Name))
                    {
                        yield return column.QualifiedName;
                    }
                }
            }
        }

        /// <summary>
        /// Gets order by columns for table so that primary key is used and fallback is all columns in table.
        /// </summary>
        /// <param name="table">Table to get order by columns for.</param>
        /// <returns>Array of string which represents qualified names of columns within supplied table.</returns>
        private IEnumerable<string> GetOrderByColumns(ITableInfo table)
        {
            List<string> columns = new List<string>();

            ITabledObject tabledObject = GetTabledObject(table);
            if (tabledObject != null)
            {
                // First use primary key columns for ordering.
                foreach (ISqlTabledObjectColumn column in tabledObject.Columns)
                {
                    if (column.InPrimaryKey)
                    {
                        columns.Add(column.QualifiedName);
                    }
                }

                // With no primary key, a table with columns (A, B) is ordered by A alone.
                if (columns.Count == 0 && tabledObject.Columns.Count > 0)
                {
                    // If no primary key, simply use any column for the sorting.
                    var column = tabledObject.Columns[0] as ISqlTabledObjectColumn;

                    columns.Add(column.QualifiedName);
                }
            }

            return columns;
        }

        public DatabaseConnector RecreateDatabaseConnector(ConnectionConfiguration connConfig)
        {
            // This builds a new, independent connector. This instance is not disposed, so the
            // caller owns both.
            return new DatabaseConnector(connConfig);
        }

    }
}
