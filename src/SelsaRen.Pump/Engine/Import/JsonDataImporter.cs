/*
 * Imports JSON through the text-reader importer. It supplies the configured encoding through
 * TextEncoding and reads FileDataReader with a JsonDataReader created for each table import.
 */
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class JsonDataImporter : TextReaderDataImporter
    {
        private readonly JsonImportConfiguration m_configuration;
        private JsonDataReader m_dataReader;

        public JsonDataImporter(DatabaseConnector databaseConnector, JsonImportConfiguration configuration) : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            // Created after the base preparation and built from FileDataReader, so the reader
            // wraps that text source rather than opening the file itself.
            m_dataReader = new JsonDataReader(FileDataReader, DatabaseConnector, m_configuration);
        }

        protected override void ReleaseImportTableDataResources()
        {
            // Base resources are released first. The reader is then disposed and cleared, so
            // ImportDataReader returns null until the next BeginImportTableDataAsync.
            base.ReleaseImportTableDataResources();
            if (m_dataReader != null)
            {
                m_dataReader.Dispose();
                m_dataReader = null;
            }
        }

        protected override ImportConfiguration Configuration
        {
            get
            {
                return m_configuration;
            }
        }

        protected override ImportDataReader ImportDataReader
        {
            get
            {
                return m_dataReader;
            }
        }

        protected override TextEncoding TextEncoding
        {
            get
            {
                return m_configuration.Encoding;
            }
        }
    }
}
