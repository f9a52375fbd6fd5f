/*
 * Imports one sheet of an Excel workbook by combining the base import flow with an
 * Excel2007DataReader. It adds sheet and range checks to the base validation, creates the reader
 * only after the base step has set up the target table and writer, and disposes it after the
 * writers are released.
 */
using System;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    #region Excel2007DataImporter

    /// <summary>
    /// Excel2007DataImporter(import Excel document)
    /// </summary>
    internal sealed class Excel2007DataImporter : DataImporter
    {
        #region Constructors

        public Excel2007DataImporter(DatabaseConnector databaseConnector, ExcelImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        #endregion

        protected override void CheckConfiguration()
        {
            // Base checks run first, so a missing import file or column mapping is reported before
            // a missing sheet.
            base.CheckConfiguration();

            if (string.IsNullOrEmpty(m_configuration.Sheet))
                throw new InvalidOperationException(Resources.InvalidSheet);

            // A range is optional, but when one is given both its start and end cells must be set.
            if (m_configuration.Range != null)
            {
                if (string.IsNullOrEmpty(m_configuration.Range.StartCell))
                    throw new InvalidOperationException(Resources.InvalidStartCell);

                if (string.IsNullOrEmpty(m_configuration.Range.EndCell))
                    throw new InvalidOperationException(Resources.InvalidEndCell);
            }
        }

        protected override async Task BeginImportTableDataAsync()
        {
            // The reader is created after the base step, which may already have created the new
            // table; if the base step throws, no reader exists to dispose.
            await base.BeginImportTableDataAsync().ConfigureAwait(false);

            m_dataReader = new Excel2007DataReader(DatabaseConnector, m_configuration);
        }

        protected override void ReleaseImportTableDataResources()
        {
            // The writers are disposed before the reader; both fields end up null, so a later run
            // starts fresh.
            base.ReleaseImportTableDataResources();

            if (m_dataReader != null)
            {
                m_dataReader.Dispose();
                m_dataReader = null;
            }
        }

        #region Protected Members

        protected override ImportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        protected override ImportDataReader ImportDataReader
        {
            // Null until BeginImportTableDataAsync has run.
            get { return m_dataReader; }
        }

        #endregion

        #region Fields

        private readonly ExcelImportConfiguration m_configuration = null;

        private Excel2007DataReader m_dataReader = null;

        #endregion
    }

    #endregion
}
