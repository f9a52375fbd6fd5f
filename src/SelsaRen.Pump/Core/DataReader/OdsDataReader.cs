/*
 * Reads one named sheet of an OpenDocument spreadsheet through the Independentsoft Odf library
 * into an ImportData, and lists a file's sheet names through GetSheets. ReadAsync does its work
 * synchronously and wraps the result in a completed task. Headers come from the first suitable
 * header row, and data rows come from the table's Rows, with each cell turned into a string by
 * GetValue, up to ReadDataLimit rows. If no sheet has the given name, the result is empty.
 */
using Independentsoft.Office.Odf;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class OdsDataReader : ImportDataReader
    {
        private readonly string m_sheet;

        public OdsDataReader(string importFilePath, string sheet) : base(importFilePath)
        {
            m_sheet = sheet;
        }

        public override Task<ImportData> ReadAsync()
        {
            var importData = new ImportData();
            var spreadsheet = new Independentsoft.Office.Odf.Spreadsheet(ImportFilePath);
            // Names are compared with ==, so case must match, and the first match wins when names
            // repeat.
            var table = spreadsheet.GetTables().FirstOrDefault(sheet => sheet.Name == m_sheet);
            if (table != null)
            {
                ReadHeaders(table, importData);
                for (int rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
                {
                    // Each row is as wide as its own cell count, so rows can differ in length from
                    // each other and from the headers.
                    importData.AddDataRow(table.Rows[rowIndex].Cells.Select(cell => GetValue(cell)).ToArray());
                    if (importData.DataRows.Count == ReadDataLimit)
                    {
                        break;
                    }
                }
            }
            return Task.FromResult(importData);
        }

        /// <summary>
        /// The tables are loaded here, while the names are projected lazily when the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<string> GetSheets(string importFile)
        {
            Spreadsheet spreadsheet = new Independentsoft.Office.Odf.Spreadsheet(importFile);
            return spreadsheet.GetTables().Select(table => table.Name);
        }

        private void ReadHeaders(Table table, ImportData importData)
        {
            var headerRow = GetHeaderRow(table);
            if (headerRow != null)
            {
                for (int i = 0; i < headerRow.Cells.Count; i++)
                {
                    importData.AddHeader(GetValue(headerRow.Cells[i]));
                }
            }
        }

        /// <summary>
        /// A header row holding a single cell with SpannedColumnsCount above zero is passed over.
        /// The first row with several cells, or with one non-spanning cell, is used. Returns null
        /// when there are no header rows or all of them are passed over, which leaves the headers
        /// empty.
        /// </summary>
        private Row GetHeaderRow(Table table)
        {
            foreach (var row in table.HeaderRows)
            {
                if (row.Cells.Count != 1 || row.Cells[0].SpannedColumnsCount <= 0)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Prefers the cell's typed Value and reformats time values. Without a Value, falls back to
        /// the first Text element of the first Paragraph, so only that first text element is read.
        /// Returns null when neither exists.
        /// </summary>
        private static string GetValue(Cell cell)
        {
            if (cell.Value != null)
            {
                // Check for TIME type cell
                if (cell.Type == CellValueType.Time)
                {
                    return GetTimeValue(cell);
                }
                return cell.Value;
            }
            if (cell.Content.Any() && cell.Content.First() is Paragraph)
            {
                var paragraph = (Paragraph)cell.Content.First();
                if (paragraph.Content.Any() && paragraph.Content.First() is Text)
                {
                    return ((Text)paragraph.Content.First()).Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Time values are parsed as XML durations; for example, PT13H30M00S becomes 13:30:00
        /// through TimeSpan.ToString. Any value that fails to parse is returned unchanged.
        /// </summary>
        private static string GetTimeValue(Cell cell)
        {
            try
            {
                var time = XmlConvert.ToTimeSpan(cell.Value);
                return time.ToString();
            }
            catch
            {
                return cell.Value;
            }
        }
    }
}
