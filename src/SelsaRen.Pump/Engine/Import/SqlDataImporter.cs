/*
 * Imports data from a SQL script file, always read as UTF-8. BeginImportTableDataAsync lets the
 * base prepare first, then builds the reader over the base's FileDataReader. As a result,
 * ImportDataReader is null until table import begins.
 */
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class SqlDataImporter : TextReaderDataImporter
    {
        public SqlDataImporter(DatabaseConnector databaseConnector, SqlImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);

            m_dataReader = new SqlDataReader(FileDataReader, DatabaseConnector, m_configuration);
        }

        protected override ImportConfiguration Configuration => m_configuration;

        protected override ImportDataReader ImportDataReader => m_dataReader;

        protected override TextEncoding TextEncoding => TextEncoding.Utf8;

        private readonly SqlImportConfiguration m_configuration;
        private SqlDataReader m_dataReader;
    }
}
