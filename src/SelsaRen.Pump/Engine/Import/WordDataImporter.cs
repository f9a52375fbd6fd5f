using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Provides functionality to import data from Word file into database.
    /// </summary>
    internal sealed class WordDataImporter : DataImporter
    {
        #region Fields

        private readonly WordImportConfiguration m_configuration;
        /// <summary>
        /// A new reader is created for each table in BeginImportTableDataAsync.
        /// </summary>
        private WordDataReader m_dataReader;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="WordDataImporter"/> instance.
        /// </summary>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Import configuration.</param>
        public WordDataImporter(DatabaseConnector databaseConnector, WordImportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        #endregion

        #region DataImporter implementation

        /// <summary>
        /// Begins import data of table.
        /// </summary>
        protected override async Task BeginImportTableDataAsync()
        {
            // Unlike the text and XML importers, no TextReader is opened here; WordDataReader gets
            // only the connector and the configuration.
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            m_dataReader = new WordDataReader(DatabaseConnector, m_configuration);
        }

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
