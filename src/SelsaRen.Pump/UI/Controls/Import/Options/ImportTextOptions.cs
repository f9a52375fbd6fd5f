namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using Core.DataReader;
    using Core.FormData;
    using Core.Helpers;
    using Engine.Configuration;

    /// <summary>
    /// Options of a text source: encoding, delimiter or fixed column width, header row, lines to skip, even lines only.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportTextOptions : ImportControl
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The text file.</param>
        public ImportTextOptions(string importFile)
            : base(importFile)
        {
            AddEncoding(() => Config.Encoding, value => Config.Encoding = value);
            AddSeparator("Delimiter", () => Config.Delimiter, value => Config.Delimiter = value, true);
            AddNumber("Fixed column width (0 = none)", () => Config.FixedWidth, value => Config.FixedWidth = value);
            AddNumber("Header row (0 = none)", () => Config.HeaderPosition, value => Config.HeaderPosition = value);
            AddNumber("Lines to skip", () => Config.SkipLinesCount, value => Config.SkipLinesCount = value);
            AddCheck("Import even lines only", () => Config.ImportEvenLinesOnly, value => Config.ImportEvenLinesOnly = value);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private TextImportConfiguration Config => (TextImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new TextDataReader(Config.ImportFile, TextEncodingHelper.TextEncodingToEncoding(Config.Encoding),
                Config.SkipLinesCount, Config.HeaderPosition, Config.FixedWidth, Config.Delimiter);
        }
    }
}
