namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Core.DataReader;
    using Engine.Configuration;

    /// <summary>
    /// Options of a SQL script source (INSERT statements): the table whose rows are read and the lines to skip.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportSqlOptions : ImportControl
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The SQL file.</param>
        public ImportSqlOptions(string importFile)
            : base(importFile)
        {
            AddChoice("Table", () => Items(ReadTableNames()), () => Config.ImportTable, value => Config.ImportTable = value);
            AddNumber("Lines to skip", () => Config.SkipLinesCount, value => Config.SkipLinesCount = value);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private SqlImportConfiguration Config => (SqlImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new SqlDataReader(Config.ImportFile)
            {
                ImportTable = Config.ImportTable,
                SkipLinesCount = Config.SkipLinesCount
            };
        }

        /// <summary>
        /// Reads the names of the tables the file inserts into; none if the file cannot be read.
        /// </summary>
        private IEnumerable<string> ReadTableNames()
        {
            var names = new List<string>();
            try
            {
                var reader = new SqlDataReader(Config.ImportFile);
                names.AddRange(Task.Run(() => reader.ReadFileInfoAsync()).Result.Tables.OrderBy(name => name));
            }
            catch (Exception)
            {
                // an unreadable file shows no tables; its preview shows what can be read
            }

            if (!string.IsNullOrEmpty(Config.ImportTable) && !names.Contains(Config.ImportTable))
            {
                names.Add(Config.ImportTable);
            }
            return names;
        }
    }
}
