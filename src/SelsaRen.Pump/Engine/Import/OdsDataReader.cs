/*
 * Reads rows from the named sheet of a spreadsheet, one row per ReadValues call, adding one value
 * per cell in cell order. Dates and booleans are parsed from the cell's stored value, times come
 * from a fixed duration string, and other cells are read as text and optionally trimmed. An
 * optional ImportRowCount caps how many rows are read, and the async path runs the same
 * synchronous read.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using Independentsoft.Office.Odf;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class OdsDataReader : ImportDataReader
    {
        public OdsDataReader(DatabaseConnector databaseConnector, OdsImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_configuration = configuration;
            var ods = new Spreadsheet(m_configuration.ImportFile);
            // Sheet names are compared exactly; when none matches, m_table stays null and
            // ReadValues reports no rows.
            m_table = ods.GetTables().FirstOrDefault(table => table.Name == configuration.Sheet);
        }

        protected override bool ReadValues()
        {
            if (m_table == null || m_table.Rows.Count == 0)
                return false;

            if (m_configuration.ImportRowCount.HasValue)
            {
                // ImportRowCount counts from the first row: with 10, rows 0 to 9 are read and the
                // call for row 10 returns false, while 0 reads nothing.
                if ((uint)m_rowIndex == m_configuration.ImportRowCount.Value)
                    return false;
            }

            if (m_rowIndex == m_table.Rows.Count)
                return false;

            var row = m_table.Rows[m_rowIndex];

            for (var i = 0; i < row.Cells.Count; i++)
                AddValue(GetCellValue(row.Cells[i]));

            // Advanced only after the whole row has been added, so the next call picks up the
            // following row.
            m_rowIndex++;
            return true;
        }

        protected override Task<bool> ReadValuesAsync()
        {
            return Task.FromResult(ReadValues());
        }

        protected override DataConverter CreateDataConverter()
        {
            return new OdsDataConverter();
        }

        private object GetCellValue(Cell cell)
        {
            switch (cell.Type)
            {
                case CellValueType.Date:
                    // DateTime.Parse here uses the current culture.
                    return DateTime.Parse(cell.Value);

                case CellValueType.Time:
                    return GetTimeCellValue(cell);

                case CellValueType.Boolean:
                    return bool.Parse(cell.Value);

                default:
                    // Any other cell type is taken as text, so numbers reach the converter as
                    // strings.
                    return GetStringCellValue(cell);
            }
        }

        private string GetStringCellValue(Cell cell)
        {
            if (cell.Value != null)
                return Trim(cell.Value);

            // Without a stored value, the first text run of the first paragraph is used, and later
            // paragraphs and runs are ignored.
            var paragraph = cell.Content.OfType<Paragraph>().FirstOrDefault();

            if (paragraph != null)
            {
                var text = paragraph.Content.OfType<Text>().FirstOrDefault();

                if (text != null)
                    return Trim(text.Value);
            }

            return null;
        }

        private TimeSpan? GetTimeCellValue(Cell cell)
        {
            // Accepts only the fixed PTnnHnnMnnS form: "PT13H45M07S" gives 13:45:07, while a
            // three-digit hour part or fractional seconds fails the length check and yields null.
            if (cell.Value != null && cell.Value.Length == 11 && cell.Value.StartsWith("PT") && cell.Value[4] == 'H' && cell.Value[7] == 'M' && cell.Value[10] == 'S' &&
                int.TryParse(cell.Value.Substring(2, 2), out var hours) && int.TryParse(cell.Value.Substring(5, 2), out var minutes) && int.TryParse(cell.Value.Substring(8, 2), out var seconds))
            {
                return new TimeSpan(hours, minutes, seconds);
            }

            return null;
        }

        private string Trim(string value)
        {
            if (!m_configuration.AutoTrimValues)
                return value;

            return value.Trim();
        }

        private readonly OdsImportConfiguration m_configuration;
        private readonly Table m_table;
        private int m_rowIndex;
    }
}
