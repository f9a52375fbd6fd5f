/*
 * Imports an HTML file by supplying the base import with the HTML configuration and an
 * HtmlDataReader over it.
 */
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class HtmlDataImporter : DataImporter
    {
        private readonly HtmlImportConfiguration m_configuration;
        private HtmlDataReader m_dataReader;

        public HtmlDataImporter(DatabaseConnector databaseConnector, HtmlImportConfiguration configuration) : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            // The reader is created only after the base preparation finishes, so ImportDataReader
            // is null until then; constructing it parses the whole file.
            m_dataReader = new HtmlDataReader(DatabaseConnector, m_configuration);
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
    }
}
