using System;
using System.IO;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Implementation of base <see cref="DataImporter"/> for importing
    /// data from <see cref="TextReader"/>.
    /// </summary>
    internal abstract class TextReaderDataImporter : DataImporter
    {
        #region Fields

        /// <summary>
        /// One reader per table. It is opened in BeginImportTableDataAsync, then disposed and set
        /// to null in ReleaseImportTableDataResources, so it is null between tables.
        /// </summary>
        private TextReader m_fileDataReader;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="TextReaderDataImporter"/> instance.
        /// </summary>
        /// <param name="databaseConnector">Database connector.</param>
        public TextReaderDataImporter(DatabaseConnector databaseConnector)
            : base(databaseConnector)
        {
        }

        #endregion

        #region DataImporter implementation

        /// <summary>
        /// Begins import data of table.
        /// </summary>
        protected override async Task BeginImportTableDataAsync()
        {
            await base.BeginImportTableDataAsync().ConfigureAwait(false);
            // Runs after the base begin step, so Configuration.ImportFile is read once the base
            // has done its per-table setup.
            CreateFileDataReader();
        }

        /// <summary>
        /// Releases data import source resources.
        /// </summary>
        protected override void ReleaseImportTableDataResources()
        {
            base.ReleaseImportTableDataResources();

            // Release also runs when no reader was opened, or a second time; the null check covers
            // both.
            if (m_fileDataReader != null)
            {
                m_fileDataReader.Dispose();
                m_fileDataReader = null;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets file data reader.
        /// </summary>
        protected TextReader FileDataReader => m_fileDataReader;

        /// <summary>
        /// Gets text encoding.
        /// </summary>
        protected abstract TextEncoding TextEncoding { get; }

        #endregion

        #region Private methods

        private void CreateFileDataReader()
        {
            try
            {
                // The file is opened with the configured encoding. Errors such as a missing file
                // or denied access become one error that names the file, with the cause kept.
                m_fileDataReader = new StreamReader(Configuration.ImportFile, EncodingConverter.Convert(TextEncoding));
            }
            catch (Exception exception)
            {
                throw new ApplicationException(string.Format(Properties.Resources.OpenImportFileError,
                    Configuration.ImportFile), exception);
            }
        }

        #endregion
    }
}
