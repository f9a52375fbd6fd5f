/*
 * Reads an import source from SQL Server into ImportData. The constructor turns server, database
 * and credentials into one connection string. ReadAsync then opens a connection and runs the query
 * chosen by SelectQuery. It records every column name as a header and appends each result row as
 * an object array in reader column order.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class DatabaseDataReader : ImportDataReader
    {
        private readonly string m_importTable;
        private readonly string m_connectionString;
        private readonly string m_customQuery;

        public DatabaseDataReader(string importTable, string server, string database, string username, string password, string customQuery = null) : base(null)
        {
            m_importTable = importTable;
            m_customQuery = customQuery;
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                InitialCatalog = database
            };
            // An empty or null username switches to integrated security, and any password given is
            // then ignored.
            if (string.IsNullOrEmpty(username))
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = username;
                // With a username but no password, the connection string carries no Password
                // entry.
                if (!string.IsNullOrEmpty(password))
                {
                    builder.Password = password;
                }
            }
            m_connectionString = builder.ConnectionString;
        }

        public override async Task<ImportData> ReadAsync()
        {
            ImportData importData = new ImportData();
            // An empty table name yields empty ImportData without connecting, even when a custom
            // query was supplied.
            if (string.IsNullOrEmpty(m_importTable))
            {
                return importData;
            }
            using (var connection = new SqlConnection(m_connectionString))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = SelectQuery;
                    using (var reader = await command.ExecuteReaderAsync())
                    {
                        // Headers are added before any row so header positions line up with each
                        // row's value indexes.
                        for (int fieldIndex = 0; fieldIndex < reader.FieldCount; fieldIndex++)
                        {
                            importData.AddHeader(reader.GetName(fieldIndex));
                        }
                        while (await reader.ReadAsync() == true)
                        {
                            object[] items = Enumerable.Range(0, reader.FieldCount)
                                .Select((int i) => reader.GetValue(i))
                                .ToArray();
                            importData.AddDataRow(items);
                        }
                    }
                }
            }
            return importData;
        }

        private string SelectQuery
        {
            get
            {
                // A custom query replaces the generated one entirely, so ReadDataLimit does not
                // cap its rows.
                if (!string.IsNullOrEmpty(m_customQuery))
                {
                    return m_customQuery;
                }
                // For table Orders and a ReadDataLimit of 500 this gives "SELECT TOP 500 * FROM
                // Orders".
                return $"SELECT TOP {ReadDataLimit} * FROM {m_importTable}";
            }
        }
    }
}
