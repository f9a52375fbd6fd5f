/*
 * Reads the first table of an OpenDocument text document into an ImportData and returns it as a
 * completed task. Headers come from the cells of the table's first header row when there is one,
 * and data rows come from Rows using each cell's Value, up to ReadDataLimit rows. A document with
 * no tables yields an empty result.
 */
using Independentsoft.Office.Odf;
using System.Linq;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class OdtDataReader : ImportDataReader
    {
        public OdtDataReader(string importFilePath) : base(importFilePath)
        {
        }

        public override Task<ImportData> ReadAsync()
        {
            ImportData importData = new ImportData();

            var document = new TextDocument(ImportFilePath);
            var tables = document.GetTables();
            if (tables.Count < 1)
            {
                return Task.FromResult(importData);
            }

            // Take 1st table in document
            var table = tables.First();
            ReadHeaders(table, importData);

            foreach (var row in table.Rows)
            {
                importData.AddDataRow(row.Cells.Select(cell => cell.Value).ToArray());
                if (importData.DataRows.Count == ReadDataLimit)
                {
                    break;
                }
            }

            return Task.FromResult(importData);
        }

        private void ReadHeaders(Table table, ImportData importData)
        {
            // With no header rows the headers stay empty, and header rows after the first are
            // ignored.
            if (table.HeaderRows.Count <= 0)
            {
                return;
            }
            foreach (var cell in table.HeaderRows[0].Cells)
            {
                importData.AddHeader(cell.Value);
            }
        }
    }
}
