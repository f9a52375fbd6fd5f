/*
 * Reads a delimited or fixed-width text file line by line into ImportData, producing headers and
 * string rows up to ReadDataLimit. ReadAsync skips blank lines and lines made of one repeated
 * character. It takes headers from a given 1-based line or makes "Column N" names, and passes each
 * remaining line to GetValues to split. GetValues decides from the header pass whether an empty
 * first or last field is a border to drop, and applies that to every later line.
 */
using SelsaRen.Pump.Core.DataReader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Core.FormData
{
    internal sealed class TextDataReader : ImportDataReader
    {
        private readonly char? m_delimiter;
        private readonly int m_fixedWidth;
        private readonly uint m_headerPosition;
        private readonly Encoding m_importFileEncoding;
        private readonly uint m_skipLinesCount;
        private bool m_skipFirstColumn;
        private bool m_skipLastColumn;

        public TextDataReader(string importFile, Encoding encoding, uint skipLinesCount, uint headerPosition, uint fixedWidth, char? delimiter)
            : base(importFile)
        {
            m_importFileEncoding = encoding;
            m_skipLinesCount = skipLinesCount;
            m_headerPosition = headerPosition;
            // Convert.ToInt32 throws OverflowException for widths above int.MaxValue; zero turns
            // fixed-width splitting off.
            m_fixedWidth = Convert.ToInt32(fixedWidth);
            m_delimiter = delimiter;
        }

        public override async Task<ImportData> ReadAsync()
        {
            var importData = new ImportData();

            using (var reader = new StreamReader(ImportFilePath, m_importFileEncoding))
            {
                // lineIndex counts every physical line, blank and separator lines included,
                // because continue still runs the increment.
                for (var lineIndex = 0; ; ++lineIndex)
                {
                    var line = await reader.ReadLineAsync();
                    if (line == null)
                        break;
                    if (string.IsNullOrWhiteSpace(line))
                        continue;
                    // A line such as "=====" (or even "aa") is treated as a separator and dropped.
                    if (line.Length > 1 && line.All(character => character == line[0]))
                        continue;

                    if (importData.Headers.Count == 0)
                    {
                        var rowValues = GetValues(line, true);
                        // With position 0, names are generated from the first line's field count
                        // and that line still falls through to be read as data.
                        if (m_headerPosition == 0)
                        {
                            for (var i = 0; i < rowValues.Count; i++)
                                importData.AddHeader(string.Format("Column {0}", i + 1));
                        }
                        else if (lineIndex + 1 == m_headerPosition)
                        {
                            foreach (var header in rowValues)
                                importData.AddHeader(header);
                            continue;
                        }
                    }
                    if (lineIndex < m_skipLinesCount)
                        continue;
                    importData.AddDataRow(GetValues(line, false));
                    if (importData.DataRows.Count == ReadDataLimit)
                        break;
                }
            }
            return importData;
        }

        private List<string> GetValues(string line, bool isHeader)
        {
            var values = new List<string>();
            if (m_fixedWidth != 0)
            {
                // Width 4 on "abcdefghij" gives "abcd", "efgh", "ij", each trimmed.
                for (var i = 0; i < line.Length; i += m_fixedWidth)
                    values.Add(line.Substring(i, Math.Min(m_fixedWidth, line.Length - i)).Trim());
            }
            if (m_delimiter.HasValue)
            {
                var rows = line.Split(m_delimiter.Value);
                if (rows.Length == 0)
                    return values;
                // While headers are still empty, each line recomputes the flags, so the header
                // line, or the first line when names are generated, sets them; "|a|b|" split on
                // '|' yields a and b.
                if (isHeader)
                {
                    m_skipFirstColumn = string.IsNullOrWhiteSpace(rows[0]);
                    m_skipLastColumn = string.IsNullOrWhiteSpace(rows[rows.Length - 1]);
                }
                for (var i = 0; i < rows.Length; i++)
                {
                    if ((i == 0 && m_skipFirstColumn) || (i == rows.Length - 1 && m_skipLastColumn))
                        continue;
                    values.Add(rows[i].Trim());
                }
            }
            return values;
        }
    }
}
