namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using System;
    using System.Collections.Generic;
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
            AddChoice("Sheet", () => Items(ReadSheetNames()), () => Config.Sheet, value => Config.Sheet = value);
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

        /// <summary>
        /// Reads the names of the sheets (only the configured one if the file cannot be read).
        /// </summary>
        private IEnumerable<string> ReadSheetNames()
        {
            var names = new List<string>();
            try
            {
                names.AddRange(OdsDataReader.GetSheets(Config.ImportFile));
            }
            catch (Exception)
            {
                // an unreadable file shows no sheets; its preview stays empty
            }

            // a sheet the file lacks cannot be read: the first sheet takes its place
            if (names.Count > 0 && !names.Contains(Config.Sheet))
            {
                Config.Sheet = names[0];
            }
            else if (names.Count == 0 && !string.IsNullOrEmpty(Config.Sheet))
            {
                names.Add(Config.Sheet);
            }
            return names;
        }
    }
}
