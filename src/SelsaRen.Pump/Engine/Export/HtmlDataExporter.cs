using System;
using System.Data;
using System.Drawing;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Exports the data of each table to an HTML file holding one styled HTML table.
    /// </summary>
    internal sealed class HtmlDataExporter : TextWriterDataExporter
    {
        private readonly HtmlExportConfiguration m_configuration;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">HTML export configuration.</param>
        public HtmlDataExporter(DatabaseConnector databaseConnector, HtmlExportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        /// <summary>
        /// Begins the export of the current table by writing the document head, the style sheet
        /// and the table header row.
        /// </summary>
        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            var builder = new StringBuilder();
            builder.AppendLine("<!DOCTYPE html>");
            builder.AppendLine("<html>");
            builder.AppendLine("<head>");
            // The declared charset comes from the writer's own encoding so the browser decodes the
            // bytes as they were written; UTF-8 gives utf-8.
            builder.AppendLine("<meta charset=\"" + TableDataWriter.Encoding.WebName + "\">");
            // The table name and column names are encoded so characters such as < and & cannot
            // break the markup.
            builder.AppendLine("<title>" + Encode(CurrentTable.FullName) + "</title>");
            builder.AppendLine("<style>");
            builder.AppendLine("table { border-collapse: collapse; }");
            builder.AppendLine("th, td { padding: 2px 6px; text-align: left; vertical-align: top; " + GetBorderStyle() + " }");
            builder.AppendLine("th {" + GetCellStyle(m_configuration.HeaderForegroundColor,
                m_configuration.HeaderBackgroundColor, m_configuration.HeaderFont) + " }");
            // These class names must match the ones ExportDataRecordAsync gives to the rows.
            builder.AppendLine("tr.odd td {" + GetCellStyle(m_configuration.OddDataRowForegroundColor,
                m_configuration.OddDataRowBackgroundColor, m_configuration.OddDataRowFont) + " }");
            builder.AppendLine("tr.even td {" + GetCellStyle(m_configuration.EvenDataRowForegroundColor,
                m_configuration.EvenDataRowBackgroundColor, m_configuration.EvenDataRowFont) + " }");
            // This rule has higher specificity than the "th, td" rule, so it overrides the left
            // alignment for numeric cells only.
            builder.AppendLine("td.number { text-align: right; }");
            builder.AppendLine("</style>");
            builder.AppendLine("</head>");
            builder.AppendLine("<body>");
            builder.AppendLine("<table>");

            // Without the header option the table goes straight to the body and the document has
            // no th cells.
            if (m_configuration.IncludeHeader)
            {
                builder.Append("<thead><tr>");
                foreach (var column in CurrentTable.Columns)
                {
                    builder.Append("<th>").Append(Encode(column.Name)).Append("</th>");
                }
                builder.AppendLine("</tr></thead>");
            }

            // The tbody opened here is closed in EndExportTableDataAsync, after all data rows.
            builder.AppendLine("<tbody>");
            // The whole head is built first and written in one call.
            await TableDataWriter.WriteAsync(builder.ToString()).ConfigureAwait(false);
        }

        /// <summary>
        /// Exports the current data record as a table row.
        /// </summary>
        protected override async Task ExportDataRecordAsync()
        {
            // The first data row is odd...
            var builder = new StringBuilder(ExportRecordIndex % 2 == 0 ? "<tr class=\"odd\">" : "<tr class=\"even\">");

            // Cells follow the order of CurrentTable.Columns, the same order as the header cells.
            foreach (var column in CurrentTable.Columns)
            {
                var value = GetFormattedDataRecordValue(column);
                // The type list in IsNumber decides which cells get the number class and so align
                // right.
                builder.Append(IsNumber(column.DbType) ? "<td class=\"number\">" : "<td>")
                       .Append(Encode(value))
                       .Append("</td>");
            }

            builder.AppendLine("</tr>");
            await TableDataWriter.WriteAsync(builder.ToString()).ConfigureAwait(false);
        }

        /// <summary>
        /// Ends the export of the current table by closing the table and the document.
        /// </summary>
        protected override async Task EndExportTableDataAsync()
        {
            await base.EndExportTableDataAsync().ConfigureAwait(false);
            // Closes, in reverse order, the tbody, table, body and html elements opened in
            // BeginExportTableDataAsync.
            await TableDataWriter.WriteAsync("</tbody>" + Environment.NewLine + "</table>" + Environment.NewLine +
                "</body>" + Environment.NewLine + "</html>" + Environment.NewLine).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the encoding of the HTML files.
        /// </summary>
        protected override TextEncoding TextEncoding => TextEncoding.Utf8;

        /// <summary>
        /// Gets the export configuration.
        /// </summary>
        protected override ExportConfiguration Configuration => m_configuration;

        /// <summary>
        /// Gets the file extension of the HTML files.
        /// </summary>
        protected override string ExportFileExtension => "html";

        /// <summary>
        /// Gets the data formats made from the HTML value options.
        /// </summary>
        protected override ExportDataFormats DefaultDataFormats => CreateDataFormats(m_configuration.Integer, m_configuration.Float,
            m_configuration.Currency, m_configuration.Date, m_configuration.DateTime, m_configuration.Time, m_configuration.Boolean, m_configuration.Null);

        /// <summary>
        /// Gets the CSS border declaration of the table cells.
        /// </summary>
        /// <returns>CSS declaration.</returns>
        private string GetBorderStyle()
        {
            // A width of 0 turns borders off; the colour is then ignored.
            if (m_configuration.BorderWidth == 0)
            {
                return "border: none;";
            }

            // An unset border colour defaults to black.
            var color = m_configuration.BorderColor.IsEmpty ? Color.Black : m_configuration.BorderColor;
            return $"border: {m_configuration.BorderWidth}px solid {GetColorCode(color)};";
        }

        /// <summary>
        /// Gets the CSS declarations of the colours and the font of a kind of cell.
        /// </summary>
        /// <param name="foregroundColor">Text colour.</param>
        /// <param name="backgroundColor">Background colour.</param>
        /// <param name="font">Font.</param>
        /// <returns>CSS declarations.</returns>
        private static string GetCellStyle(Color foregroundColor, Color backgroundColor, FontInfo font)
        {
            var builder = new StringBuilder();
            // An unset colour writes no declaration, so the cell keeps the colour it would have
            // without it.
            if (!foregroundColor.IsEmpty)
            {
                builder.Append(" color: ").Append(GetColorCode(foregroundColor)).Append(';');
            }
            if (!backgroundColor.IsEmpty)
            {
                builder.Append(" background-color: ").Append(GetColorCode(backgroundColor)).Append(';');
            }
            if (font != null)
            {
                if (!string.IsNullOrEmpty(font.Name))
                {
                    // The name is quoted and single quotes are escaped so the declaration stays
                    // intact; O'Neil becomes 'O\'Neil'.
                    builder.Append(" font-family: '").Append(font.Name.Replace("'", "\\'")).Append("';");
                }
                // A size of 0 or less writes no font-size.
                if (font.Size > 0)
                {
                    builder.Append(" font-size: ").Append(font.Size).Append("pt;");
                }
                // Weight, style and decoration are written even when off, so a font without bold
                // overrides the bold that browsers give th cells by default.
                builder.Append(font.IsBold ? " font-weight: bold;" : " font-weight: normal;");
                builder.Append(font.IsItalic ? " font-style: italic;" : " font-style: normal;");
                builder.Append(font.IsUnderlined ? " text-decoration: underline;" : " text-decoration: none;");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Gets the CSS code of a colour.
        /// </summary>
        /// <param name="color">Colour.</param>
        /// <returns>Colour code, such as #A9A9A9.</returns>
        private static string GetColorCode(Color color)
        {
            // Alpha 0 gives transparent; any other alpha is dropped, so Color.FromArgb(128, 255,
            // 0, 0) becomes #FF0000.
            return color.A == 0 ? "transparent" : $"#{color.R:X2}{color.G:X2}{color.B:X2}";
        }

        /// <summary>
        /// Indicates whether the values of a column type are numbers, which are aligned right.
        /// </summary>
        /// <param name="type">Column type.</param>
        /// <returns>True for numeric types.</returns>
        private static bool IsNumber(SqlDbType type)
        {
            // Only these types align right; bit, date, time and text types stay left.
            switch (type)
            {
                case SqlDbType.TinyInt:
                case SqlDbType.SmallInt:
                case SqlDbType.Int:
                case SqlDbType.BigInt:
                case SqlDbType.Decimal:
                case SqlDbType.Float:
                case SqlDbType.Real:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// HTML-encodes a text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Encoded text.</returns>
        private static string Encode(string text)
        {
            // WebUtility.HtmlEncode escapes characters such as <, >, & and quotes.
            return WebUtility.HtmlEncode(text);
        }
    }
}
