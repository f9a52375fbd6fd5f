/*
 * Turns each text line into field values by splitting at a configured separator while keeping
 * separators inside quoted fields, then stripping the outer quotes and un-doubling the inner ones.
 * The base reader asks SkipLineData before each line, which here drops the first SkipLinesCount
 * lines and the line at HeaderPosition. Skipped lines still advance LineIndex, so both settings
 * count from the top of the input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class CsvDataReader : LineByLineDataReader
    {
        public CsvDataReader(TextReader textReader, DatabaseConnector databaseConnector, CsvImportConfiguration configuration)
            : base(textReader, databaseConnector, configuration)
        {
            m_configuration = configuration;
        }

        protected override void ReadValues(string line)
        {
            foreach (var value in SplitLine(line, m_configuration.SeparatorChar))
                AddValue(Unescape(value));
        }

        /// <summary>
        /// Splits a line at the separators outside quoted values; a quote that is not closed is plain text.
        /// </summary>
        internal static IEnumerable<string> SplitLine(string line, char separator)
        {
            var start = 0;
            while (true)
            {
                var end = start;
                if (start < line.Length && Array.IndexOf(m_quoteChars, line[start]) >= 0)
                {
                    var quote = line[start];
                    var close = start + 1;
                    // Scans for the closing quote. A quote followed by the separator, or one at
                    // the end of the line, closes the field, and a doubled quote is stepped over
                    // as a pair. For "a""b",c the quote at index 2 is doubled, so the scan jumps
                    // to 4, then finds the quote at 5 followed by a comma, and the field ends at
                    // 6.
                    while ((close = line.IndexOf(quote, close)) >= 0 && close + 1 < line.Length && line[close + 1] != separator)
                        close += line[close + 1] == quote ? 2 : 1;
                    // With no closing quote, end stays at start, so an unclosed quote is split at
                    // the next separator like plain text.
                    if (close >= 0)
                        end = close + 1;
                }

                end = line.IndexOf(separator, end);
                // An empty line or a trailing separator still yields one empty value: "a," gives
                // "a" and "".
                if (end < 0)
                {
                    yield return line.Substring(start);
                    yield break;
                }

                yield return line.Substring(start, end - start);
                start = end + 1;
            }
        }

        protected override bool SkipLineData => SkipCurrentLine || IsHeaderLine;

        private static string Unescape(string value)
        {
            foreach (var quoteChar in m_quoteChars)
            {
                // Only a value wrapped in the same quote character at both ends is unquoted:
                // 'it''s' becomes it's, while 'abc is returned unchanged.
                if (value.Length > 1 && value[0] == quoteChar && value[value.Length - 1] == quoteChar)
                    return value.Substring(1, value.Length - 2).Replace(new string(quoteChar, 2), new string(quoteChar, 1));
            }

            return value;
        }

        private bool SkipCurrentLine => (uint)m_configuration.SkipLinesCount > LineIndex;

        /// <summary>
        /// HeaderPosition is one-based: with SkipLinesCount 2 and HeaderPosition 3, line index 2 is
        /// dropped as the header and data starts at index 3.
        /// </summary>
        private bool IsHeaderLine => m_configuration.HeaderPosition == (uint)LineIndex + 1;

        private readonly CsvImportConfiguration m_configuration;
        private static readonly char[] m_quoteChars = {'\'', '"'};
    }
}
