/*
 * Imports rows from a table in a file opened through OLE DB by plugging its configuration and an
 * AccessDataReader into the DataImporter hooks. CheckConfiguration adds a required import table
 * name to the base checks. BeginImportTableDataAsync builds the reader, and
 * ReleaseImportTableDataResources disposes it. ImportDataReader is therefore null before the begin
 * step and again after release.
 */
using System;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class AccessDataImporter : DataImporter
    {
        private readonly AccessImportConfiguration m_configuration;
        private AccessDataReader m_dataReader;

        public AccessDataImporter(DatabaseConnector databaseConnector, AccessImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override void CheckConfiguration()
        {
            base.CheckConfiguration();
            if (string.IsNullOrEmpty(m_configuration.ImportTable))
            {
                throw new InvalidOperationException(Resources.InvalidImportTable);
            }
        }

        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            // The reader's constructor runs on a thread-pool thread, and the field is assigned
            // before this await completes.
            await Task.Run(() => m_dataReader = new AccessDataReader(DatabaseConnector, m_configuration));
        }

        protected override void ReleaseImportTableDataResources()
        {
            base.ReleaseImportTableDataResources();
            if (m_dataReader != null)
            {
                m_dataReader.Dispose();
                // Clearing the field makes a second release call do nothing.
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
