using System;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Properties;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Provides functionality to import data from XML file into database.
    /// </summary>
    internal sealed class XmlDataImporter : TextReaderDataImporter
    {
        #region Fields

        private readonly XmlImportConfiguration m_configuration;
        private XmlDataReader m_dataReader;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="XmlDataImporter"/> instance.
        /// </summary>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Import configuration.</param>
        public XmlDataImporter(DatabaseConnector databaseConnector, XmlImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        #endregion

        #region DataImporter implementation

        /// <summary>
        /// Validates configuration.
        /// </summary>
        protected override void CheckConfiguration()
        {
            base.CheckConfiguration();

            // Runs after the base checks, so their errors are reported first. Without a data
            // element name, the configuration is rejected before any table is read.
            if (string.IsNullOrEmpty(m_configuration.DataElementName))
            {
                throw new InvalidOperationException(Resources.InvalidDataElementName);
            }
        }

        /// <summary>
        /// Begins import data of table.
        /// </summary>
        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            // FileDataReader has been opened by the base call above, and XmlDataReader reads from
            // it.
            m_dataReader = new XmlDataReader(FileDataReader, DatabaseConnector, m_configuration);
        }

        /// <summary>
        /// Releases data import source resources.
        /// </summary>
        protected override void ReleaseImportTableDataResources()
        {
            // The XML reader is disposed before the base disposes the TextReader it reads from,
            // the reverse of the order of creation.
            if (m_dataReader != null)
            {
                m_dataReader.Dispose();
                m_dataReader = null;
            }

            base.ReleaseImportTableDataResources();
        }

        #endregion

        #region TextReaderDataImporter implementation

        /// <summary>
        /// Gets text encoding.
        /// </summary>
        protected override TextEncoding TextEncoding => m_configuration.Encoding;

        /// <summary>
        /// Gets import configuration.
        /// </summary>
        protected override ImportConfiguration Configuration => m_configuration;

        /// <summary>
        /// Gets data reader.
        /// </summary>
        protected override ImportDataReader ImportDataReader => m_dataReader;

        #endregion
    }
}
