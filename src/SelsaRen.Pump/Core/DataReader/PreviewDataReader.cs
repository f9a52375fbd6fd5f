/*
 * Fetches a limited preview of a SQL Server table or a custom query for display. Either
 * constructor fixes the query text up front, while the connection string is built from
 * ConnectionSettings at read time. ReadAsync fills Columns and DataRows in place and stops at
 * readLimit rows, and byte-array values are shown as shortened hex strings. The lists are never
 * cleared, so a second ReadAsync on the same instance appends another set of columns and rows.
 */
using SelsaRen.Pump.Engine.Database;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class PreviewDataReader
    {
        /// <summary>
        /// When this is null, ReadAsync returns at once and both lists stay empty.
        /// </summary>
        private readonly ConnectionSettings m_connectionSettings;
        private readonly int m_readLimit;
        private readonly string m_selectQuery;

        private readonly List<string> m_columns = new List<string>();
        private readonly List<IEnumerable<object>> m_dataRows = new List<IEnumerable<object>>();

        public PreviewDataReader(ConnectionSettings connectionSettings, int readLimit, ITableInfo table)
        {
            m_connectionSettings = connectionSettings;
            m_readLimit = readLimit;
            m_selectQuery = CreateSelectQuery(table, readLimit);
        }

        public PreviewDataReader(ConnectionSettings connectionSettings, int readLimit, CustomQuery customQuery)
        {
            m_connectionSettings = connectionSettings;
            m_readLimit = readLimit;
            // Custom query text carries no TOP of its own, so the row limit is kept only by the
            // read loop.
            m_selectQuery = DatabaseConnector.NormalizeScript(customQuery.Text);
        }

        public async Task ReadAsync()
        {
            string connectionString = CreateConnectionString();
            if (string.IsNullOrEmpty(connectionString))
            {
                return;
            }
            using (var connection = new SqlConnection(connectionString))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = m_selectQuery;
                await connection.OpenAsync().ConfigureAwait(false);
                using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                {
                    ReadColumns(reader);
                    // The count is checked before ReadAsync, so no extra row is fetched once the
                    // limit is reached. With readLimit 0 no row is read, but the columns are still
                    // filled.
                    while (m_dataRows.Count < m_readLimit && await reader.ReadAsync().ConfigureAwait(false))
                    {
                        ReadDataRow(reader);
                    }
                }
            }
        }

        public IEnumerable<string> Columns => m_columns;

        public IEnumerable<IEnumerable<object>> DataRows => m_dataRows;

        private static string CreateSelectQuery(ITableInfo table, int readLimit)
        {
            return $"SELECT TOP {readLimit} * FROM {table.QualifiedName}";
        }

        /// <summary>
        /// Returns null when no settings were given. With integrated security no user or password
        /// is added; otherwise each is added only when non-empty.
        /// </summary>
        private string CreateConnectionString()
        {
            if (m_connectionSettings == null)
            {
                return null;
            }
            var builder = new SqlConnectionStringBuilder()
            {
                DataSource = m_connectionSettings.ServerName,
                InitialCatalog = m_connectionSettings.InitialCatalog,
                IntegratedSecurity = m_connectionSettings.IntegratedSecurity
            };
            if (!m_connectionSettings.IntegratedSecurity)
            {
                if (!string.IsNullOrEmpty(m_connectionSettings.UserId))
                {
                    builder.UserID = m_connectionSettings.UserId;
                }
                if (!string.IsNullOrEmpty(m_connectionSettings.Password))
                {
                    builder.Password = m_connectionSettings.Password;
                }
            }
            return builder.ToString();
        }

        private void ReadColumns(System.Data.IDataReader reader)
        {
            for (int index = 0; index < reader.FieldCount; index++)
            {
                m_columns.Add(reader.GetName(index));
            }
        }

        private void ReadDataRow(System.Data.IDataReader reader)
        {
            var items = new object[reader.FieldCount];
            for (int index = 0; index < reader.FieldCount; index++)
            {
                items[index] = reader.GetValue(index);
            }
            // ConvertValues is an iterator, so the stored row is a lazy sequence over items that
            // redoes the conversion on each enumeration.
            m_dataRows.Add(ConvertValues(items));
        }

        private static IEnumerable<object> ConvertValues(IEnumerable<object> row)
        {
            foreach (var value in row)
            {
                if (value is byte[])
                {
                    yield return ToHexBinaryString((byte[])value);
                }
                else
                {
                    yield return value;
                }
            }
        }

        /// <summary>
        /// Writes "0x" and then two uppercase hex digits per byte while the running length stays
        /// under 80. That caps the output at 39 bytes, or 80 characters, followed by "..." when
        /// bytes remain. For example, {0x01, 0xAB, 0xFF} gives 0x01ABFF, and a 50-byte array shows
        /// 39 bytes and then "...". An empty array gives an empty string rather than "0x".
        /// </summary>
        private static string ToHexBinaryString(byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return string.Empty;
            }
            var builder = new StringBuilder();
            builder.Append("0x");
            int index = 0;
            for (int totalLength = 2; index < bytes.Length && totalLength < 80; ++index, totalLength += 2)
            {
                builder.Append(bytes[index].ToString("X2"));
            }
            if (index < bytes.Length)
            {
                builder.Append("...");
            }
            return builder.ToString();
        }
    }
}
