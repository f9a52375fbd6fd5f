namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Core.DataReader;
    using Core.Helpers;
    using Engine.Configuration;
    using Properties;

    /// <summary>
    /// Options of an Excel source: version, sheet, cell range, rows or columns, and where the header is.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportExcelOptions : ImportControl
    {
        /// <summary>
        /// A cell reference such as B12
        /// </summary>
        private static readonly Regex m_cellPattern = new Regex("^[A-Za-z]{1,3}[1-9][0-9]*$");

        /// <summary>
        /// The cells of the range as typed; the range is set once both are given
        /// </summary>
        private string m_startCell;
        private string m_endCell;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The Excel file.</param>
        public ImportExcelOptions(string importFile)
            : base(importFile)
        {
            AddChoice("Version", () => Items((ExcelVersion[])Enum.GetValues(typeof(ExcelVersion))),
                () => Config.Version, value => Config.Version = value);
            AddSheet(() => Excel2007DataReader.GetSheets(Config.ImportFile).Select(sheet => sheet.Name), () => Config.Sheet, value => Config.Sheet = value);
            AddLoader(() =>
            {
                m_startCell = Config.Range?.StartCell;
                m_endCell = Config.Range?.EndCell;
            });
            AddText("Start cell (empty = whole sheet)", () => m_startCell, value => SetRange(value, m_endCell),
                value => CheckCell(value, GuiStrings.NoValidStartRange));
            AddText("End cell (empty = whole sheet)", () => m_endCell, value => SetRange(m_startCell, value),
                value => CheckCell(value, GuiStrings.NoValidEndRange));
            AddCheck("Import by rows (else by columns)", () => Config.ImportByRows, value => Config.ImportByRows = value);
            AddChoice("Header", () => new[]
                {
                    new ComboBoxItem<ExcelHeaderType> { Value = ExcelHeaderType.None, Text = "None" },
                    new ComboBoxItem<ExcelHeaderType> { Value = ExcelHeaderType.FirstRowInRange, Text = "First row in range" },
                    new ComboBoxItem<ExcelHeaderType> { Value = ExcelHeaderType.RowInDocument, Text = "Row in document" }
                },
                () => Config.HeaderType, value => Config.HeaderType = value);
            AddNumber("Header row in document", () => Config.HeaderPosition, value => Config.HeaderPosition = value);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private ExcelImportConfiguration Config => (ExcelImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new Excel2007DataReader(Config.ImportFile, Config.Sheet, Config.Range, Config.ImportByRows,
                Config.HeaderType, Config.HeaderPosition);
        }

        /// <summary>
        /// Returns the error message if the text is neither empty nor a cell reference.
        /// </summary>
        private static string CheckCell(string value, string error)
        {
            return value.Length == 0 || m_cellPattern.IsMatch(value) ? null : error;
        }

        /// <summary>
        /// Sets the range when both cells are given, else the whole sheet (no range).
        /// </summary>
        private void SetRange(string startCell, string endCell)
        {
            m_startCell = startCell;
            m_endCell = endCell;
            Config.Range = string.IsNullOrEmpty(startCell) || string.IsNullOrEmpty(endCell)
                ? null
                : new ExcelCellRange { StartCell = startCell.ToUpperInvariant(), EndCell = endCell.ToUpperInvariant() };
        }
    }
}
