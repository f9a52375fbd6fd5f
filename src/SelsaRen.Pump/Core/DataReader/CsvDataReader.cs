/*
 * Reads a delimited text file line by line into an ImportData, breaking each line with the
 * engine's shared SplitLine helper on the configured separator. While no headers exist, the header
 * position decides them. Zero gives synthetic names "Column 1", "Column 2" and so on, sized from
 * the first line read. Any other value makes the line at that one-based position supply the
 * headers, with quotes trimmed, and that line is not added as data. Lines whose zero-based index
 * is below the skip count are dropped, and reading stops once ReadDataLimit rows are collected.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.DataReader
{
    internal sealed class CsvDataReader : ImportDataReader
    {
        private readonly Encoding m_importFileEncoding;
        private readonly char m_separator;
        private readonly uint m_skipLinesCount;
        private readonly uint m_headerPosition;

        public CsvDataReader(string importFile, Encoding encoding, char separator, uint skipLinesCount, uint headerPosition)
            : base(importFile)
        {
            m_importFileEncoding = encoding;
            m_separator = separator;
            m_skipLinesCount = skipLinesCount;
            m_headerPosition = headerPosition;
        }

        public override async Task<ImportData> ReadAsync()
        {
            ImportData importData = new ImportData();
            using (var reader = new StreamReader(ImportFilePath, m_importFileEncoding))
            {
                // Counts every line read, the header line included, so the skip count and the
                // header position both refer to the file's own line numbering.
                int lineIndex = 0;
                while (await reader.ReadLineAsync() is string line)
                {
                    if (importData.Headers.Count == 0)
                    {
                        // With headerPosition 0 the first line still falls through to the skip
                        // test below. It is both measured for the column count and, unless
                        // skipped, added as data.
                        if (m_headerPosition == 0)
                        {
                            string[] data = SelsaRen.Pump.Engine.Import.CsvDataReader.SplitLine(line, m_separator).ToArray();
                            for (int index = 0; index < data.Length; index++)
                            {
                                importData.AddHeader(string.Format("Column {0}", index + 1));
                            }
                        }
                        else if (lineIndex + 1 == m_headerPosition)
                        {
                            foreach (var value in SelsaRen.Pump.Engine.Import.CsvDataReader.SplitLine(line, m_separator))
                            {
                                importData.AddHeader(value.Trim('"'));
                            }
                            lineIndex++;
                            continue;
                        }
                    }
                    if (lineIndex >= m_skipLinesCount)
                    {
                        // Quotes are trimmed only at each value's ends, and the row is handed over
                        // as a lazy sequence.
                        var row = SelsaRen.Pump.Engine.Import.CsvDataReader.SplitLine(line, m_separator).Select((string value) => value.Trim('"'));
                        importData.AddDataRow(row);
                        // Checked after each added row, so reading ends as soon as the limit is
                        // reached.
                        if (importData.DataRows.Count == ReadDataLimit)
                        {
                            break;
                        }
                    }
                    lineIndex++;
                }
            }
            return importData;
        }
    }
}
