/*
 * Supplies the AdoDotNetDataReader base with an OLE DB connection and the name of the table to
 * read, both taken from the import configuration.
 */
using System.Data.Common;
using System.Data.OleDb;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class AccessDataReader : AdoDotNetDataReader
    {
        const string m_provider = "Microsoft.ACE.OLEDB.12.0";

        private readonly AccessImportConfiguration m_configuration;

        public AccessDataReader(DatabaseConnector databaseConnector, AccessImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_configuration = configuration;
        }

        protected override DbConnection CreateConnection() 
        {
            return new OleDbConnection(this.ConnectionString);
        }

        /// <summary>
        /// This is the configured ImportTable, which AccessDataImporter's CheckConfiguration
        /// rejects when it is empty.
        /// </summary>
        protected override string SelectTable
        {
            get { return m_configuration.ImportTable; }
        }

        /// <summary>
        /// The string is built fresh on each call from the fixed provider, with the configured
        /// ImportFile as data source, so every connection that CreateConnection makes reflects the
        /// current file.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                var builder = new OleDbConnectionStringBuilder
                {
                    Provider = m_provider,
                    DataSource = m_configuration.ImportFile
                };
                return builder.ConnectionString;
            }
        }
    }
}
