/*
 * Base for text readers that build each record from whole lines. ReadValues and ReadValuesAsync
 * ask SkipLineData before every line, and read and discard lines while it is true. Otherwise they
 * pass the line to the subclass's ReadValues(string), which adds the field values. Both paths
 * share one line counter that advances after each handled line, skipped or not. A true result
 * means a record was read; false means the input ended first.
 */
using System.IO;
using System.Threading.Tasks;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using TextReader = System.IO.TextReader;

namespace SelsaRen.Pump.Engine.Import
{
    internal abstract class LineByLineDataReader : ImportDataReader
    {
        public LineByLineDataReader(TextReader textReader, DatabaseConnector databaseConnector, ImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_textReader = textReader;
        }

        protected abstract void ReadValues(string line);

        protected override async Task<bool> ReadValuesAsync()
        {
            while (true)
            {
                // Skipped lines are still counted, so SkipLineData is re-evaluated against the
                // next index on each pass.
                if (SkipLineData)
                {
                    if (!await ReadLineAsync(false).ConfigureAwait(false))
                        return false;

                    continue;
                }

                if (await ReadLineAsync(true).ConfigureAwait(false))
                {
                    // When a subclass returns true here, the following line is read in the same
                    // call before it returns. The loop goes on until ContinueReading turns false,
                    // and if the input ends during this, the call returns false even though values
                    // were added.
                    if (ContinueReading)
                        continue;

                    return true;
                }

                break;
            }

            return false;
        }

        protected override bool ReadValues()
        {
            while (true)
            {
                if (SkipLineData)
                {
                    if (!ReadLine(false))
                        return false;

                    continue;
                }

                if (ReadLine(true))
                {
                    if (ContinueReading)
                        continue;

                    return true;
                }

                break;
            }

            return false;
        }

        protected virtual bool ContinueReading => false;

        protected abstract bool SkipLineData { get; }

        protected int LineIndex => m_lineIndex;

        private async Task<bool> ReadLineAsync(bool readValues)
        {
            // ReadLineAsync returns null only at the end of input, which ends reading.
            var line = await m_textReader.ReadLineAsync().ConfigureAwait(false);
            if (line == null)
                return false;

            if (readValues)
                ReadValues(line);

            // Incremented after ReadValues(line), so during parsing LineIndex is still the index
            // of the line being parsed.
            m_lineIndex++;
            return true;
        }

        private bool ReadLine(bool readValues)
        {
            var line = m_textReader.ReadLine();
            if (line == null)
                return false;

            if (readValues)
                ReadValues(line);

            m_lineIndex++;
            return true;
        }

        private readonly TextReader m_textReader;
        private int m_lineIndex;
    }
}
