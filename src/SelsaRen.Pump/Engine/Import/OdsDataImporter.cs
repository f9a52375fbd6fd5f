/*
 * Imports one named sheet of a spreadsheet file. The configuration must name a sheet, and the
 * reader for it is created only once table import begins, after the base preparation. Until
 * BeginImportTableDataAsync has run, ImportDataReader returns null.
 */
using System;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class OdsDataImporter : DataImporter
    {
        public OdsDataImporter(DatabaseConnector databaseConnector, OdsImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override void CheckConfiguration()
        {
            base.CheckConfiguration();

            // Checked here so a missing sheet name fails before any reading; a name that matches
            // no sheet is only met by the reader, which then yields no rows.
            if (string.IsNullOrEmpty(m_configuration.Sheet))
                throw new InvalidOperationException(Resources.InvalidSheet);
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);

            m_dataReader = new OdsDataReader(DatabaseConnector, m_configuration);
        }

        protected override ImportConfiguration Configuration => m_configuration;

        protected override ImportDataReader ImportDataReader => m_dataReader;

        private readonly OdsImportConfiguration m_configuration;
        private OdsDataReader m_dataReader;
    }
}
