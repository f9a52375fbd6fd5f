using System.Text;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Provides functionality to import data from text file into database.
    /// </summary>
    internal sealed class TextDataImporter : TextReaderDataImporter
    {
        #region Fields

        private readonly TextImportConfiguration m_configuration;
        private TextDataReader m_dataReader;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="TextDataImporter"/> instance.
        /// </summary>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Import configuration.</param>
        public TextDataImporter(DatabaseConnector databaseConnector, TextImportConfiguration configuration)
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
            // The base call must run first: it opens FileDataReader, which the new TextDataReader
            // wraps. Before it, the reader is null.
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            m_dataReader = new TextDataReader(FileDataReader, DatabaseConnector, m_configuration);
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
