namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using Core.DataReader;
    using Core.Helpers;
    using Engine.Configuration;

    /// <summary>
    /// Options of a JSON source: its encoding.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportJsonOptions : ImportControl
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The JSON file.</param>
        public ImportJsonOptions(string importFile)
            : base(importFile)
        {
            AddEncoding(() => Config.Encoding, value => Config.Encoding = value);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private JsonImportConfiguration Config => (JsonImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new JsonDataReader(Config.ImportFile, TextEncodingHelper.TextEncodingToEncoding(Config.Encoding));
        }
    }
}
