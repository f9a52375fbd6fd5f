/*
 * Reads source rows from a SQL Server database for DatabaseDataImporter. It gives the
 * AdoDotNetDataReader base a SqlConnection, the source table name and, when one is configured, a
 * custom query in place of the base select statement.
 */
using System.Data.SqlClient;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System.Data.Common;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class DatabaseDataReader : AdoDotNetDataReader
    {
        private readonly DatabaseImportConfiguration m_configuration;

        public DatabaseDataReader(DatabaseConnector databaseConnector, DatabaseImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_configuration = configuration;
        }

        protected override DbConnection CreateConnection() 
        {
            return new SqlConnection(ConnectionString);
        }

        protected override string SelectTable
        {
            get { return m_configuration.SourceTable; }
        }

        protected override string SelectStatement
        {
            get 
            {
                // A non-empty CustomQuery takes precedence over the base statement, while
                // SelectTable still reports SourceTable either way.
                if (!string.IsNullOrEmpty(m_configuration.CustomQuery))
                {
                    return m_configuration.CustomQuery;
                }

                return base.SelectStatement;
            }
        }

        private string ConnectionString
        {
            get
            {
                var builder = new SqlConnectionStringBuilder
                {
                    DataSource = m_configuration.ServerName,
                    InitialCatalog = m_configuration.Database
                };
                // With no username, Windows integrated security is used and Password is ignored.
                // With a username, a SQL login is used, and Password is added only when it is
                // non-empty.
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
                // The string is rebuilt on each call, so every connection created reflects the
                // current configuration.
                return builder.ConnectionString;
            }
        }
    }
}
