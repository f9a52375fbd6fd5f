namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using Core.DataReader;
    using Engine.Configuration;

    /// <summary>
    /// Options of a Word source (its tables are read): trimming of the values and the number of rows to import.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportWordOptions : ImportControl
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The file.</param>
        public ImportWordOptions(string importFile)
            : base(importFile)
        {
            AddDocumentOptions(() => Config);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private WordImportConfiguration Config => (WordImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new WordDataReader(Config.ImportFile, Config.AutoTrimValues);
        }
    }
}
