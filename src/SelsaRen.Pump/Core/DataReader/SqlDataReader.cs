/*
 * Reads INSERT statements from a SQL script file by passing the whole text to the engine's
 * SqlScriptParser. ReadFileInfoAsync counts the lines and gathers the distinct table names the
 * inserts target, and returns them in a SqlFileInfo. ReadAsync turns the inserts into an
 * ImportData after dropping the first SkipLinesCount lines. When ImportTable is set, it keeps only
 * inserts for that table.
 */
using SelsaRen.Pump.Engine.Parsing;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class SqlDataReader : ImportDataReader
    {
        public SqlDataReader(string importFilePath) : base(importFilePath)
        {
        }

        public async Task<SqlFileInfo> ReadFileInfoAsync()
        {
            int lineCount = 0;
            // Duplicate names collapse under the default case-sensitive comparison, so Orders and
            // orders remain two entries.
            var tables = new HashSet<string>();
            var textBuilder = new StringBuilder();
            using (var reader = new StreamReader(ImportFilePath))
            {
                while (await reader.ReadLineAsync() is string line)
                {
                    lineCount++;
                    textBuilder.AppendLine(line);
                }
            }
            foreach (var insert in new SqlScriptParser().Parse(textBuilder.ToString()))
            {
                tables.Add(insert.Table);
            }
            return new SqlFileInfo() { LineCount = lineCount, Tables = tables };
        }

        public override async Task<ImportData> ReadAsync()
        {
            ImportData importData = new ImportData();
            int lineIndex = 0;
            var textBuilder = new StringBuilder();
            using (var reader = new StreamReader(ImportFilePath))
            {
                while (await reader.ReadLineAsync() is string line)
                {
                    if (lineIndex++ >= SkipLinesCount)
                    {
                        textBuilder.AppendLine(line);
                    }
                }
            }

            foreach (var insert in new SqlScriptParser().Parse(textBuilder.ToString()))
            {
                // Table names are compared ordinally and with case; a null or empty ImportTable
                // admits inserts for every table.
                if (!string.IsNullOrEmpty(ImportTable) && insert.Table != ImportTable)
                {
                    continue;
                }
                // Headers come from the first accepted insert only, and later inserts contribute
                // just their values, in their own column order.
                if (importData.Headers.Count == 0)
                {
                    foreach (var column in insert.Columns)
                    {
                        importData.AddHeader(column);
                    }
                }
                importData.AddDataRow(insert.Values);

                if (importData.DataRows.Count == ReadDataLimit)
                {
                    break;
                }
            }
            return importData;
        }

        public string ImportTable { get; set; }

        public uint SkipLinesCount { get; set; }
    }

    internal sealed class SqlFileInfo
    {
        public int LineCount { get; set; }

        public IEnumerable<string> Tables { get; set; }
    }
}
