/*
 * Reads up to ReadDataLimit rows from a dBASE file through the ACE OLE DB provider. The connection
 * uses the file's folder as the data source and the query uses the file name as the table. Headers
 * and rows are then filled from the reader in field order.
 */
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class DbfDataReader : ImportDataReader
    {
        private const string m_provider = "Microsoft.ACE.OLEDB.12.0";

        public DbfDataReader(string importFile) : base(importFile)
        {
        }

        public override async Task<ImportData> ReadAsync()
        {
            ImportData importData = new ImportData();
            using (var connection = new OleDbConnection(ConnectionString))
            using (var command = connection.CreateCommand())
            {
                // Closing brackets in the file name are doubled so the name stays a single
                // bracketed identifier.
                command.CommandText = $"SELECT TOP {ReadDataLimit} * FROM [{TableName.Replace("]", "]]")}]";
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
        /// Built from the directory rather than the file, with the "dBASE IV" extended property
        /// selecting the dBASE format and the user fixed to Admin.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                var builder = new OleDbConnectionStringBuilder
                {
                    Provider = m_provider,
                    DataSource = Path.GetDirectoryName(ImportFilePath),
                    ["Extended Properties"] = "dBASE IV",
                    ["User ID"] = "Admin"
                };
                return builder.ConnectionString;
            }
        }

        /// <summary>
        /// Keeps the extension; for example, C:\data\orders.dbf gives orders.dbf.
        /// </summary>
        private string TableName => Path.GetFileName(ImportFilePath);
    }
}
