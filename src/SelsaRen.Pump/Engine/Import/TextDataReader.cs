using System.IO;
using System.Linq;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Provides reading of text data.
    /// </summary>
    internal sealed class TextDataReader : LineByLineDataReader
    {
        #region Constants

        /// <summary>
        /// A line of at least this many copies of one character, e.g. "----------", counts as a
        /// grid line and is skipped.
        /// </summary>
        private const int m_minGridLineLength = 10;

        #endregion

        #region Fields

        private readonly TextImportConfiguration m_configuration;
        private bool m_continueReading;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="TextDataReader"/> instance.
        /// </summary>
        /// <param name="textReader">Import data.</param>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Import configuration.</param>
        public TextDataReader(TextReader textReader, DatabaseConnector databaseConnector,
            TextImportConfiguration configuration)
            : base(textReader, databaseConnector, configuration)
        {
            m_configuration = configuration;
        }

        #endregion

        #region LineByLineDataReader implementation

        /// <summary>
        /// Reads and adds values from the last read line.
        /// </summary>
        protected override void ReadValues(string line)
        {
            // The flag is reset for every line and set only for skipped lines, so reading
            // continues past blank and grid lines.
            m_continueReading = false;

            // Skip grid lines
            if (string.IsNullOrWhiteSpace(line)
                || line.Length >= m_minGridLineLength && line.All(character => character == line[0]))
            {
                m_continueReading = true;
                return;
            }

            // Fixed size text format
            if (m_configuration.FixedWidth > 0)
            {
                // The last field may be shorter than the width: width 4 on a 10-character line
                // gives fields of 4, 4 and 2 characters.
                for (var i = 0; i < line.Length; i += (int) m_configuration.FixedWidth)
                {
                    var text = line.Substring(i, System.Math.Min((int) m_configuration.FixedWidth, line.Length - i));
                    AddValue(text.Trim());
                }
            }
            // Delimited text format (csv)
            else if (m_configuration.Delimiter != null)
            {
                var values = line.Split(m_configuration.Delimiter.Value);
                var delimiterString = m_configuration.Delimiter.ToString();
                for (var i = 0; i < values.Length; i++)
                {
                    var value = values[i];
                    // A leading or trailing delimiter is a border, not an empty field. With '|',
                    // "|a|b|" gives a and b, while "a||b" still gives a, an empty value, and b.
                    if ((i == 0 && line.StartsWith(delimiterString))
                        || (i == values.Length - 1 && line.EndsWith(delimiterString)))
                    {
                        continue;
                    }

                    AddValue(value.Trim());
                }
            }
        }

        /// <summary>
        /// Gets value indicating whether should skip data of current line.
        /// </summary>
        protected override bool SkipLineData => SkipCurrentLine || IsHeaderLine;

        /// <summary>
        /// Gets value indicating whether to continue read next line even if current line is empty.
        /// </summary>
        protected override bool ContinueReading => m_continueReading;

        /// <summary>
        /// Gets value indicating if should skip current line.
        /// </summary>
        private bool SkipCurrentLine => m_configuration.SkipLinesCount > LineIndex
                                        || (m_configuration.ImportEvenLinesOnly && (LineIndex + 1) % 2 == 1);

        /// <summary>
        /// Gets value indicating if is current line header line.
        /// </summary>
        private bool IsHeaderLine => m_configuration.HeaderPosition == LineIndex + 1;

        #endregion
    }
}
