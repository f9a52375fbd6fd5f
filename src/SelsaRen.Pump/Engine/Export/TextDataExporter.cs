/*
 * Writes each exported table as a fixed-width text grid into a .txt file in the configured
 * encoding. AppendSpace pads every cell, header or data, to ColumnLength. ExtractColumnContent
 * handles longer values by aborting, truncating or wrapping them onto extra lines, consuming the
 * row's string array in place. With ShowGrid on, AppendGridLine draws horizontal lines around the
 * header and under each data row, and vertical characters bracket every cell. The header is
 * written when a table starts, and each record adds its line break, its content and its lower grid
 * line.
 */
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Exports data to text.
    /// </summary>
    internal sealed class TextDataExporter : TextWriterDataExporter
    {
        private readonly TextExportConfiguration m_configuration;

        public TextDataExporter(DatabaseConnector databaseConnector, TextExportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            if (m_configuration.IncludeHeader)
            {
                await TableDataWriter.WriteAsync(CreateHeader()).ConfigureAwait(false);
            }
        }

        protected override async Task ExportDataRecordAsync()
        {
            await TableDataWriter.WriteAsync(CreateData()).ConfigureAwait(false);
        }

        protected override ExportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        protected override string ExportFileExtension
        {
            get { return "txt"; }
        }

        protected override TextEncoding TextEncoding
        {
            get { return m_configuration.Encoding; }
        }

        private string CreateHeader()
        {
            var lineBuilder = new StringBuilder();

            if (m_configuration.ShowGrid)
            {
                // The header is framed by header-style horizontal lines above and below, with
                // column names as cell content.
                AppendGridLine(lineBuilder, m_configuration.HorizontalHeaderChar, CurrentTable.Columns.Count);
                lineBuilder.AppendLine();
            }

            AppendRowContent(lineBuilder, CurrentTable.Columns.Select(column => column.Name).ToArray(), true);

            if (m_configuration.ShowGrid)
            {
                lineBuilder.AppendLine();
                AppendGridLine(lineBuilder, m_configuration.HorizontalHeaderChar, CurrentTable.Columns.Count);
            }

            return lineBuilder.ToString();
        }

        private string CreateData()
        {
            var lineBuilder = new StringBuilder();

            // Without a header, the first data row draws its own top border.
            if (ExportRecordIndex == 0 && m_configuration.ShowGrid && !m_configuration.IncludeHeader)
            {
                AppendGridLine(lineBuilder, m_configuration.HorizontalDataRowChar, CurrentTable.Columns.Count);
                lineBuilder.AppendLine();
            }

            // Line breaks come before rows, not after, so the first row of a table with no header
            // starts right at the top of the file.
            if (ExportRecordIndex > 0 || m_configuration.IncludeHeader)
            {
                lineBuilder.AppendLine();
            }

            var rowContent = CurrentTable.Columns.Select(column => GetFormattedDataRecordValue(column));
            AppendRowContent(lineBuilder, rowContent.ToArray(), false);

            if (m_configuration.ShowGrid)
            {
                lineBuilder.AppendLine();
                AppendGridLine(lineBuilder, m_configuration.HorizontalDataRowChar, CurrentTable.Columns.Count);
            }

            return lineBuilder.ToString();
        }

        private void AppendRowContent(StringBuilder rowBuilder, string[] rowContent, bool isHeader)
        {
            var isFirstAppendRowContent = true;
            // Each pass writes one physical line, taking up to ColumnLength characters from every
            // cell, and the loop ends once every cell is emptied. A row whose cells are all empty
            // or null therefore writes nothing, not even vertical grid characters.
            while (rowContent.Any(columnContent => !string.IsNullOrEmpty(columnContent)))
            {
                if (!isFirstAppendRowContent)
                {
                    rowBuilder.AppendLine();
                }

                for (var columnIndex = 0; columnIndex < rowContent.Length; columnIndex++)
                {
                    if (columnIndex == 0 && m_configuration.ShowGrid)
                    {
                        rowBuilder.Append(isHeader ? m_configuration.VerticalHeaderChar : m_configuration.VerticalDataRowChar);
                    }

                    // Tabs are expanded once, on the first pass, before any cell is measured, so
                    // lengths count the expanded spaces.
                    if (isFirstAppendRowContent && !m_configuration.UseTabs)
                    {
                        rowContent[columnIndex] = ReplaceTabs(rowContent[columnIndex]);
                    }

                    var columnContent = ExtractColumnContent(rowContent, columnIndex);
                    AppendSpace(rowBuilder, columnContent, true);
                    rowBuilder.Append(columnContent);
                    AppendSpace(rowBuilder, columnContent, false);

                    if (m_configuration.ShowGrid)
                    {
                        rowBuilder.Append(isHeader ? m_configuration.VerticalHeaderChar : m_configuration.VerticalDataRowChar);
                    }
                }

                isFirstAppendRowContent = false;
            }
        }

        private string ExtractColumnContent(string[] rowContent, int columnIndex)
        {
            var result = rowContent[columnIndex];

            // Content that fits is consumed entirely, leaving an empty string so later passes pad
            // this cell with blanks.
            if (result.Length <= m_configuration.ColumnLength)
            {
                rowContent[columnIndex] = string.Empty;
                return result;
            }

            switch (m_configuration.LongColumnDataAction)
            {
                case LongDataAction.Abort:
                    throw new ApplicationException(string.Format(Resources.ColumnDataIsTooLong, result, m_configuration.ColumnLength));
                case LongDataAction.Truncate:
                    result = result.Substring(0, m_configuration.ColumnLength);
                    rowContent[columnIndex] = string.Empty;
                    break;
                // Wrap keeps the rest for the next pass; with ColumnLength 4, abcdefghij gives
                // abcd, then efgh, then ij on three lines.
                case LongDataAction.Wrap:
                    result = result.Substring(0, m_configuration.ColumnLength);
                    int length = rowContent[columnIndex].Length - m_configuration.ColumnLength;
                    rowContent[columnIndex] = rowContent[columnIndex].Substring(m_configuration.ColumnLength, length);
                    break;
            }
            return result;
        }

        private void AppendSpace(StringBuilder columnBuilder, string content, bool isSpaceBeforeContent)
        {
            // Content that exactly fills the column needs no padding on either side.
            if (content.Length == m_configuration.ColumnLength)
            {
                return;
            }

            var spaceLength = 0;
            var spaceTotalLength = m_configuration.ColumnLength - content.Length;

            switch (m_configuration.Alignment)
            {
                case HorizontalTextAlignment.Left:
                    if (isSpaceBeforeContent)
                    {
                        return;
                    }

                    spaceLength = spaceTotalLength;
                    break;
                case HorizontalTextAlignment.Right:
                    if (!isSpaceBeforeContent)
                    {
                        return;
                    }

                    spaceLength = spaceTotalLength;
                    break;
                case HorizontalTextAlignment.Center:
                    // Center puts the smaller half of the padding before the content; for example,
                    // 5 spaces become 2 before and 3 after.
                    if (isSpaceBeforeContent)
                    {
                        spaceLength = Convert.ToInt32(Math.Floor((double)spaceTotalLength / 2));
                    }
                    else
                    {
                        spaceLength = Convert.ToInt32(Math.Ceiling((double)(spaceTotalLength) / 2));
                    }
                    break;
            }

            columnBuilder.Append(' ', spaceLength);
        }

        private void AppendGridLine(StringBuilder lineBuilder, char horizontalChar, int columnsCount)
        {
            // Each column takes ColumnLength characters plus one vertical character, plus one more
            // for the leading border; 3 columns of 10 give 34.
            var lineLength = columnsCount * m_configuration.ColumnLength + columnsCount + 1;
            lineBuilder.Append(horizontalChar, lineLength);
        }

        private string ReplaceTabs(string text)
        {
            // Each tab becomes TabSpacesNumber spaces, with no alignment to tab stops.
            return text.Replace("\t", new string(' ', (int)m_configuration.TabSpacesNumber));
        }
    }
}
