/*
 * Reads a .dbf file through OLE DB by treating the file's folder as the data source and the file's
 * name without extension as the table to select.
 */
using System.Data.OleDb;
using System.IO;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System.Data.Common;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class DbfDataReader : AdoDotNetDataReader
    {
        const string m_provider = "Microsoft.ACE.OLEDB.12.0";

        private readonly DbfImportConfiguration m_configuration;

        public DbfDataReader(DatabaseConnector databaseConnector, DbfImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_configuration = configuration;
        }

        protected override string SelectTable
        {
            // For example, an ImportFile of "data\CUSTOMER.DBF" gives the table "CUSTOMER" here
            // and the data source "data" in ConnectionString.
            get { return Path.GetFileNameWithoutExtension(m_configuration.ImportFile); }
        }

        protected override DbConnection CreateConnection() 
        {
            return new OleDbConnection(this.ConnectionString);
        }

        private string ConnectionString
        {
            get
            {
                // The extended property selects the dBASE IV format and the user is fixed. Nothing
                // from the configuration enters the string except the file's directory.
                var builder = new OleDbConnectionStringBuilder
                {
                    Provider = m_provider,
                    DataSource = Path.GetDirectoryName(m_configuration.ImportFile),
                    ["Extended Properties"] = "dBASE IV",
                    ["User ID"] = "Admin"
                };
                return builder.ConnectionString;
            }
        }
    }
}
