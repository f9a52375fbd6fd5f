/*
 * Reads up to ReadDataLimit rows from one table of an Access file through the ACE OLE DB provider
 * and packs them into an ImportData. Column names from the reader become headers in field order,
 * and each row's values are added as an object array in the same order. A null or empty table name
 * yields an empty ImportData without opening a connection.
 */
using System.Data.OleDb;
using System.Linq;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class AccessDataReader : ImportDataReader
    {
        private const string m_provider = "Microsoft.ACE.OLEDB.12.0";

        private readonly string m_importTable;

        public AccessDataReader(string importFile, string importTable) : base(importFile)
        {
            m_importTable = importTable;
        }

        public override async Task<ImportData> ReadAsync()
        {
            ImportData importData = new ImportData();
            if (string.IsNullOrEmpty(m_importTable))
            {
                return importData;
            }
            using (var connection = new OleDbConnection(ConnectionString))
            using (var command = connection.CreateCommand())
            {
                // Closing brackets in the table name are doubled so the whole name stays one
                // bracketed identifier; for example, a]b becomes [a]]b]. TOP limits the rows at
                // the source, so the read loop below needs no count check.
                command.CommandText = $"SELECT TOP {ReadDataLimit} * FROM [{m_importTable.Replace("]", "]]")}]";
                await connection.OpenAsync();
                using (var reader = await command.ExecuteReaderAsync())
                {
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
            return importData;
        }

        /// <summary>
        /// Rebuilt on every access from the provider constant and ImportFilePath, so it always
        /// points at the path given to the base constructor.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder
                {
                    Provider = m_provider,
                    DataSource = ImportFilePath
                };
                return builder.ConnectionString;
            }
        }
    }
}
