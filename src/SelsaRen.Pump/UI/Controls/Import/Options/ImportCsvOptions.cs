namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using Core.DataReader;
    using Core.Helpers;
    using Engine.Configuration;

    /// <summary>
    /// Options of a CSV source: encoding, separator, header row and lines to skip.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportCsvOptions : ImportControl
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The CSV file.</param>
        public ImportCsvOptions(string importFile)
            : base(importFile)
        {
            AddEncoding(() => Config.Encoding, value => Config.Encoding = value);
            AddSeparator("Separator", () => Config.SeparatorChar, value => Config.SeparatorChar = value.Value, false);
            AddNumber("Header row (0 = none)", () => Config.HeaderPosition, value => Config.HeaderPosition = value);
            AddNumber("Lines to skip", () => Config.SkipLinesCount, value => Config.SkipLinesCount = value);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private CsvImportConfiguration Config => (CsvImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new CsvDataReader(Config.ImportFile, TextEncodingHelper.TextEncodingToEncoding(Config.Encoding),
                Config.SeparatorChar, Config.SkipLinesCount, Config.HeaderPosition);
        }
    }
}
