/*
 * Imports the table of a text document. Unlike the spreadsheet importer it needs no sheet name,
 * and like it, it creates its reader only after the base has begun table import, so
 * ImportDataReader is null before then.
 */
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class OdtDataImporter : DataImporter
    {
        public OdtDataImporter(DatabaseConnector databaseConnector, OdtImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);

            m_dataReader = new OdtDataReader(DatabaseConnector, m_configuration);
        }

        protected override ImportConfiguration Configuration => m_configuration;

        protected override ImportDataReader ImportDataReader => m_dataReader;

        private readonly OdtImportConfiguration m_configuration;
        private OdtDataReader m_dataReader;
    }
}
