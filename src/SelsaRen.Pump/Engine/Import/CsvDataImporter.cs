/*
 * Imports a CSV file by handing the text reader prepared by TextReaderDataImporter to a
 * CsvDataReader built with the CSV configuration. The same configuration's Encoding is what the
 * base receives through TextEncoding.
 */
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class CsvDataImporter : TextReaderDataImporter
    {
        private readonly CsvImportConfiguration m_configuration;
        private CsvDataReader m_dataReader;

        public CsvDataImporter(DatabaseConnector databaseConnector, CsvImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            // The reader is created only after the base step has finished, so FileDataReader is
            // read once that step is done. This class has no release override, and the reader is
            // not disposed here.
            m_dataReader = new CsvDataReader(FileDataReader, DatabaseConnector, m_configuration);
        }

        protected override ImportConfiguration Configuration 
        {
            get { return m_configuration; }
        }

        protected override ImportDataReader ImportDataReader
        {
            get { return m_dataReader; }
        }

        protected override TextEncoding TextEncoding
        {
            get { return m_configuration.Encoding; }
        }
    }
}
