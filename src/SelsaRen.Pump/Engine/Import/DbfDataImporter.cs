/*
 * Imports a dBASE table file through a DbfDataReader. The reader is built on a thread-pool thread
 * after the base begin step, then disposed and cleared on release, so ImportDataReader is null
 * outside that window. Unlike AccessDataImporter, this class adds no configuration checks of its
 * own.
 */
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class DbfDataImporter : DataImporter
    {
        private readonly DbfImportConfiguration m_configuration;
        private DbfDataReader m_dataReader;

        public DbfDataImporter(DatabaseConnector databaseConnector, DbfImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            await Task.Run(() => m_dataReader = new DbfDataReader(DatabaseConnector, m_configuration));
        }

        protected override void ReleaseImportTableDataResources()
        {
            base.ReleaseImportTableDataResources();
            if (m_dataReader != null)
            {
                m_dataReader.Dispose();
                // Nulling the field makes a repeated release do nothing.
                m_dataReader = null;
            }
        }

        protected override ImportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        protected override ImportDataReader ImportDataReader
        {
            get { return m_dataReader; }
        }
    }
}
