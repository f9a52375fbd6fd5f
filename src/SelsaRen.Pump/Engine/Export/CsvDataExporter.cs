/*
 * Writes each exported table as CSV text through the base text writer. An optional header row of
 * column names is written when a table starts, and then one line is written per record. Every line
 * after the first begins with a line break, so no trailing newline is written. Fields are quoted
 * when the configuration forces it or when their content needs it.
 */
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    internal sealed class CsvDataExporter : TextWriterDataExporter
    {
        private readonly CsvExportConfiguration m_configuration;

        public CsvDataExporter(DatabaseConnector databaseConnector, CsvExportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            // The header is written without a line ending; the first data line supplies it.
            if (m_configuration.ExportHeader)
            {
                await TableDataWriter.WriteAsync(CreateHeader()).ConfigureAwait(false);
            }
        }

        protected override async Task ExportDataRecordAsync()
        {
            await TableDataWriter.WriteAsync(CreateData()).ConfigureAwait(false);
        }

        protected override ExportConfiguration Configuration =>
            m_configuration;

        protected override string ExportFileExtension =>
            "csv";

        protected override TextEncoding TextEncoding =>
            m_configuration.Encoding;

        protected override ExportDataFormats DefaultDataFormats => CreateDataFormats(m_configuration.Integer, m_configuration.Float,
            m_configuration.Currency, m_configuration.Date, m_configuration.DateTime, m_configuration.Time, m_configuration.Boolean, m_configuration.Null);

        private string CreateHeader() =>
            string.Join(m_configuration.SeparatorChar.ToString(), CurrentTable.Columns.Select(column => column.Name));

        private string CreateData()
        {
            StringBuilder dataBuilder = new StringBuilder();

            // Starts a new line before every record except the first when no header was written.
            // With a header, record 0 also gets a leading break.
            if (ExportRecordIndex > 0 || m_configuration.ExportHeader)
            {
                dataBuilder.AppendLine();
            }

            foreach (ExportTableColumn column in CurrentTable.Columns)
            {
                // The separator goes before every column except the one at index 0, so lines have
                // no leading or trailing separator.
                if (column.Index > 0)
                {
                    dataBuilder.Append(m_configuration.SeparatorChar);
                }

                AppendColumnContent(dataBuilder, GetFormattedDataRecordValue(column));
            }

            return dataBuilder.ToString();
        }

        /// <summary>
        /// Embedded quote characters are doubled, and any field containing a quote is quoted.
        /// Example with quote '"': a"b becomes "a""b".
        /// </summary>
        private void AppendColumnContent(StringBuilder columnBuilder, string content)
        {
            bool forceQuote = m_configuration.ForceQuote;

            if (content.IndexOf(m_configuration.QuoteChar) != -1)
            {
                forceQuote = true;
                content = content.Replace(m_configuration.QuoteChar.ToString(), new string(m_configuration.QuoteChar, 2));
            }

            // A separator, carriage return or line feed in the content also forces quotes, so the
            // field stays one cell.
            if (!forceQuote && (content.IndexOf(m_configuration.SeparatorChar) != -1 || content.IndexOf('\r') != -1 || content.IndexOf('\n') != -1))
            {
                forceQuote = true;
            }

            // When no quote is needed, {0} is null and formats as empty, so only the content is
            // appended.
            columnBuilder.AppendFormat("{0}{1}{0}", forceQuote ? m_configuration.QuoteChar.ToString() : null, content);
        }
    }
}
