/*
 * Reads rows from the first table of a text document, one row per ReadValues call and one value
 * per cell, and a document without tables yields no rows. ImportRowCount caps the row count as in
 * the spreadsheet reader. Values stay text, optionally trimmed, and the async path wraps the
 * synchronous read.
 */
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using Independentsoft.Office.Odf;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class OdtDataReader : ImportDataReader
    {
        public OdtDataReader(DatabaseConnector databaseConnector, OdtImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_configuration = configuration;
            var ods = new TextDocument(m_configuration.ImportFile);
            // Only the first table is read; any later tables in the document are ignored.
            m_table = ods.GetTables().FirstOrDefault();
        }

        protected override bool ReadValues()
        {
            if (m_table == null || m_table.Rows.Count == 0)
                return false;

            if (m_configuration.ImportRowCount.HasValue)
            {
                // With ImportRowCount 5, rows 0 to 4 are read and the sixth call returns false.
                if ((uint)m_rowIndex == m_configuration.ImportRowCount.Value)
                    return false;
            }

            if (m_rowIndex == m_table.Rows.Count)
                return false;

            var row = m_table.Rows[m_rowIndex];

            for (var i = 0; i < row.Cells.Count; i++)
                AddValue(GetCellValue(row.Cells[i]));

            m_rowIndex++;
            return true;
        }

        protected override Task<bool> ReadValuesAsync()
        {
            return Task.FromResult(ReadValues());
        }

        private object GetCellValue(Cell cell)
        {
            if (!m_configuration.AutoTrimValues)
                return cell.Value;

            // Trimming follows AutoTrimValues; without it the cell's value is passed on as stored.
            return cell.Value.Trim();
        }

        private readonly OdtImportConfiguration m_configuration;
        private readonly Table m_table;
        private int m_rowIndex;
    }
}
