/*
 * Base for exporters that write rows into an OLE DB destination through parameterized insert
 * commands. The first table's begin step creates the destination and opens one connection; later
 * tables reuse it, and it is disposed only in ReleaseExportResources. Each table then gets its own
 * create-table statement and an insert command whose parameters are added in column order. For
 * each record, the parameters are filled from the current data record, values OLE DB cannot take
 * directly are converted, and the insert runs. Derived classes supply the connection string, the
 * statement texts and the parameter types.
 */
using SelsaRen.Pump.Engine.Database;
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Exports data to OLE DB destinations.
    /// </summary>
    internal abstract class OleDbDataExporter : DataExporter
    {
        /// <summary>
        /// The earliest date an OLE Automation date can hold; earlier DateTime values are replaced
        /// by DBNull in GetDateTimeValue.
        /// </summary>
        private static readonly DateTime m_oleDateTimeMinValue = new DateTime(100, 01, 01);
        private const string m_provider = "Microsoft.ACE.OLEDB.12.0";
        private OleDbConnection m_connection;
        private OleDbCommand m_insertCommand;

        public OleDbDataExporter(DatabaseConnector databaseConnector)
            : base(databaseConnector)
        {
        }

        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            // Only the first table opens the connection, and CreateDatabase runs before it so the
            // destination exists when OpenAsync is called.
            if (m_connection == null)
            {
                CreateDatabase();
                await CreateConnectionAsync().ConfigureAwait(false);
            }

            // Table creation and the insert command are repeated for every table on the shared
            // connection.
            await CreateTableAsync().ConfigureAwait(false);
            CreateInsertCommand();
        }

        protected override Task ExportDataRecordAsync()
        {
            foreach (var column in CurrentTable.Columns)
            {
                // Parameters are looked up by column.Index, so that index must match the position
                // at which CreateInsertCommand added the column's parameter.
                m_insertCommand.Parameters[column.Index].Value = GetParameterValue(column);
            }

            return m_insertCommand.ExecuteNonQueryAsync();
        }

        protected override void ReleaseExportTableDataResources()
        {
            base.ReleaseExportTableDataResources();

            // The insert command belongs to one table and is disposed per table, while the
            // connection lasts until ReleaseExportResources.
            if (m_insertCommand != null)
            {
                m_insertCommand.Dispose();
                m_insertCommand = null;
            }
        }

        protected override void ReleaseExportResources()
        {
            ClearConnection();
        }

        protected virtual void CreateDatabase()
        {
        }

        protected virtual Task CreateConnectionAsync()
        {
            m_connection = new OleDbConnection(ConnectionString);
            return m_connection.OpenAsync();
        }

        protected void ClearConnection()
        {
            if (m_connection != null)
            {
                m_connection.Dispose();
                m_connection = null;
            }
        }

        protected virtual async Task CreateTableAsync()
        {
            using (var command = m_connection.CreateCommand())
            {
                command.CommandText = GetCreateTableStatement();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// DBNull passes through untouched. Time, DateTimeOffset and the hierarchy and spatial UDTs
        /// are sent as their ToString text. Date types go through the OLE date range check, and
        /// everything else is passed unchanged.
        /// </summary>
        protected virtual object GetParameterValue(ExportTableColumn column)
        {
            var columnValue = GetDataRecordValue(column);

            if (columnValue == DBNull.Value)
            {
                return columnValue;
            }

            switch (column.DbType)
            {
                case SqlDbType.Time:
                    return columnValue.ToString();
                case SqlDbType.Udt:
                    if (CheckIsSqlHierarchyId(column.DbTypeName) || CheckIsGeography(column.DbTypeName) || CheckIsGeometry(column.DbTypeName))
                    {
                        return columnValue.ToString();
                    }
                    break;
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.DateTime2:
                    // The cast requires the record value of these column types to be a DateTime.
                    return GetDateTimeValue(column.Name, (DateTime)columnValue);
                case SqlDbType.DateTimeOffset:
                    return columnValue.ToString();
            }

            return columnValue;
        }

        protected abstract string GetCreateTableStatement();
        protected abstract string GetInsertStatement();
        protected abstract OleDbType GetOleDbType(ExportTableColumn column);
        protected abstract string ConnectionString { get; }

        protected static string GetParameterName(ExportTableColumn column)
        {
            // Whitespace is stripped so the name is a single token; for example, column "Order
            // Total" gives "@OrderTotal".
            return "@" + RemoveWhitespace(column.Name);
        }

        protected static string Provider
        {
            get { return m_provider; }
        }

        private void CreateInsertCommand()
        {
            m_insertCommand = m_connection.CreateCommand();
            m_insertCommand.CommandText = GetInsertStatement();

            foreach (var column in CurrentTable.Columns)
            {
                // OLE DB binds parameters by position, so this order is what ties each value to
                // its place in the insert statement.
                m_insertCommand.Parameters.Add(GetParameterName(column), GetOleDbType(column));
            }
        }

        private object GetDateTimeValue(string columnName, DateTime columnValue)
        {
            // A value before year 100 cannot be stored. If a handler is set, a warning naming the
            // column is shown, and the field is written as null; for example, DateTime.MinValue
            // (year 1) becomes DBNull.
            if (columnValue < m_oleDateTimeMinValue)
            {
                if (WarningHandler != null)
                {
                    WarningHandler.ShowWarning(string.Format(Resources.InvalidOleDateWarning, columnName));
                }
                return DBNull.Value;
            }

            return columnValue;
        }

        private static string RemoveWhitespace(string input)
        {
            return new string(input.Where(c => !Char.IsWhiteSpace(c)).ToArray());
        }
    }
}
