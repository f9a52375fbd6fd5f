using System.Data.Common;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Base of the readers of ADO.NET sources (SQL Server, Access, dBASE): runs <see cref="SelectStatement"/>
    /// on the connection of the subclass and adds the values of each result row in result column order.
    /// </summary>
    internal abstract class AdoDotNetDataReader : ImportDataReader
    {
        /// <summary>Constructor.</summary>
        /// <param name="databaseConnector">Connector of the target database.</param>
        /// <param name="configuration">Import configuration.</param>
        protected AdoDotNetDataReader(DatabaseConnector databaseConnector, ImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
        }

        /// <summary>Closes the source reader and connection.</summary>
        public override void Dispose()
        {
            // Released in dependency order: reader, then command, then connection. Each field is
            // nulled so that a repeated Dispose does nothing.
            if (m_dataReader != null)
            {
                m_dataReader.Dispose();
                m_dataReader = null;
            }

            if (m_command != null)
            {
                m_command.Dispose();
                m_command = null;
            }

            if (m_connection != null)
            {
                m_connection.Dispose();
                m_connection = null;
            }

            base.Dispose();
        }

        /// <summary>Creates the (closed) connection to the source.</summary>
        protected abstract DbConnection CreateConnection();

        /// <summary>Gets the source table name, such as Name or Schema.Name.</summary>
        protected abstract string SelectTable { get; }

        /// <summary>Gets the query that reads the source rows; by default all columns of <see cref="SelectTable"/>.</summary>
        protected virtual string SelectStatement
        {
            // Reads every column. Values are added in result column order, so the source column
            // order decides how values line up with targets.
            get { return "SELECT * FROM " + new TableNameParser().Parse(SelectTable).QualifiedName; }
        }

        protected override bool ReadValues()
        {
            // The connection and query are opened on the first read only; later calls keep reading
            // the same result set.
            if (m_dataReader == null)
            {
                m_connection = CreateConnection();
                m_connection.Open();
                m_dataReader = CreateCommand().ExecuteReader();
            }

            // At the end of the rows the connection stays open until Dispose.
            if (!m_dataReader.Read())
                return false;

            AddValues();
            return true;
        }

        protected override async Task<bool> ReadValuesAsync()
        {
            if (m_dataReader == null)
            {
                m_connection = CreateConnection();
                await m_connection.OpenAsync().ConfigureAwait(false);
                m_dataReader = await CreateCommand().ExecuteReaderAsync().ConfigureAwait(false);
            }

            if (!await m_dataReader.ReadAsync().ConfigureAwait(false))
                return false;

            AddValues();
            return true;
        }

        private DbCommand CreateCommand()
        {
            // Kept in a field so Dispose can release it.
            m_command = m_connection.CreateCommand();
            m_command.CommandText = SelectStatement;
            // Zero means no time limit, so reading a large table is not cut off by a timeout.
            m_command.CommandTimeout = 0;
            return m_command;
        }

        private void AddValues()
        {
            for (var i = 0; i < m_dataReader.FieldCount; i++)
                AddValue(m_dataReader.GetValue(i));
        }

        private DbConnection m_connection;
        private DbCommand m_command;
        private DbDataReader m_dataReader;
    }
}
