namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using Core.DataReader;
    using Engine.Configuration;

    /// <summary>
    /// Options of an ODS (OpenDocument spreadsheet) source: the sheet, trimming of the values and the number of rows to import.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportOdsOptions : ImportControl
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The ODS file.</param>
        public ImportOdsOptions(string importFile)
            : base(importFile)
        {
            AddSheet(() => OdsDataReader.GetSheets(Config.ImportFile), () => Config.Sheet, value => Config.Sheet = value);
            AddDocumentOptions(() => Config);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private OdsImportConfiguration Config => (OdsImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new OdsDataReader(Config.ImportFile, Config.Sheet);
        }
    }
}
