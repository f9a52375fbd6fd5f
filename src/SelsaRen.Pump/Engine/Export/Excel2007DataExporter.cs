using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.Streaming;
using NPOI.XSSF.UserModel;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Exports table data to Excel workbooks, Excel 2007 (.xlsx) or Excel 97-2003 (.xls): one sheet
    /// per table, in a file per table or in one file for all tables.
    /// </summary>
    internal sealed class Excel2007DataExporter : DataExporter
    {
        private const string GeneralFormat = "General";
        private const string DateTimeFormat = "yyyy-mm-dd hh:mm:ss";
        private const string TimeFormat = "hh:mm:ss";
        private const int MaxSheetNameLength = 31;

        private readonly ExcelExportConfiguration m_configuration;
        private readonly bool m_xls97;
        private readonly Dictionary<string, ICellStyle> m_cellStyles = new Dictionary<string, ICellStyle>();
        private readonly Dictionary<int, short> m_paletteIndexes = new Dictionary<int, short>();
        private IWorkbook m_workbook;
        private ISheet m_sheet;
        private int m_rowIndex;
        private string[] m_columnFormats;
        private short m_nextPaletteIndex;

        /// <summary>Constructor.</summary>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Excel export configuration.</param>
        /// <param name="xls97">If true, writes Excel 97-2003 (.xls) files, otherwise Excel 2007 (.xlsx) files.</param>
        public Excel2007DataExporter(DatabaseConnector databaseConnector, ExcelExportConfiguration configuration, bool xls97)
            : base(databaseConnector)
        {
            m_configuration = configuration;
            m_xls97 = xls97;
        }

        /// <summary>Begins the export of the current table by adding its sheet to the workbook.</summary>
        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            if (m_workbook == null)
            {
                CreateWorkbook();
            }
            // Checked before any sheet is added, so a table wider than the format's column limit
            // adds nothing to the workbook.
            if (CurrentTable.Columns.Count > m_workbook.SpreadsheetVersion.MaxColumns)
            {
                throw new ApplicationException(Resources.TooManyExportColumns);
            }

            // Formats are computed once per table and indexed by column.Index, so indexes must run
            // from 0 to Count - 1.
            m_columnFormats = new string[CurrentTable.Columns.Count];
            foreach (var column in CurrentTable.Columns)
            {
                m_columnFormats[column.Index] = GetColumnFormat(column);
            }
            CreateSheet();
        }

        /// <summary>Exports the current data record as a row; a full sheet is continued on a new one.</summary>
        protected override Task ExportDataRecordAsync()
        {
            // When a sheet reaches the format's row limit, the table continues on a new sheet with
            // the same headers. That sheet is numbered, e.g. "Orders (2)".
            if (m_rowIndex >= m_workbook.SpreadsheetVersion.MaxRows)
            {
                CreateSheet();
            }

            // The first data row is odd...
            var isEven = ExportRecordIndex % 2 == 1;
            var row = m_sheet.CreateRow(m_rowIndex);
            try
            {
                foreach (var column in CurrentTable.Columns)
                {
                    var cell = row.CreateCell(column.Index);
                    var format = SetCellValue(cell, column);
                    cell.CellStyle = isEven
                        ? GetCellStyle("Even", m_configuration.EvenDataRowForegroundColor,
                            m_configuration.EvenDataRowBackgroundColor, m_configuration.EvenDataRowFont, format)
                        : GetCellStyle("Odd", m_configuration.OddDataRowForegroundColor,
                            m_configuration.OddDataRowBackgroundColor, m_configuration.OddDataRowFont, format);
                }
            }
            catch
            {
                // A record that fails midway leaves no partial row. m_rowIndex is not advanced, so
                // the next record reuses the row index.
                m_sheet.RemoveRow(row);
                throw;
            }
            m_rowIndex++;
            // Completes synchronously. A zero delay returns an already completed task.
            return Task.Delay(0);
        }

        /// <summary>Ends the export of the current table; the workbook is saved unless it collects all tables.</summary>
        protected override async Task EndExportTableDataAsync()
        {
            await base.EndExportTableDataAsync().ConfigureAwait(false);

            // A single-file workbook is saved only after the last table. Otherwise each table is
            // saved to its own file.
            if (!m_configuration.ExportToSingleFile || IsLastTable)
            {
                SaveWorkbook();
            }
        }

        /// <summary>Releases the table resources, and the workbook when each table has a file of its own.</summary>
        protected override void ReleaseExportTableDataResources()
        {
            base.ReleaseExportTableDataResources();
            m_sheet = null;

            // Per-table workbooks are closed here even when the table failed. The single-file
            // workbook stays open for the following tables.
            if (!m_configuration.ExportToSingleFile)
            {
                CloseWorkbook();
            }
        }

        /// <summary>Saves the single workbook when the last table failed, and releases it.</summary>
        protected override void ReleaseExportResources()
        {
            try
            {
                // A workbook still open with sheets here is a single-file export that stopped
                // before its last table. Whatever was written is saved, and a save error is only
                // logged, so closing and base release still run.
                if (m_workbook != null && m_workbook.NumberOfSheets > 0)
                {
                    SaveWorkbook();
                }
            }
            catch (Exception exception)
            {
                LogWriter.LogError(exception.Message);
            }
            finally
            {
                CloseWorkbook();
            }
            base.ReleaseExportResources();
        }

        /// <summary>The export configuration.</summary>
        protected override ExportConfiguration Configuration => m_configuration;

        /// <summary>The file extension: xls or xlsx.</summary>
        protected override string ExportFileExtension => m_xls97 ? "xls" : "xlsx";

        /// <summary>The name of the export file: the table name, or the database name for a single file.</summary>
        protected override string ExportFileName => m_configuration.ExportToSingleFile
            ? $"{CurrentDatabase}.{ExportFileExtension}"
            : base.ExportFileName;

        /// <summary>Creates the workbook, with the author and creation date in its properties.</summary>
        private void CreateWorkbook()
        {
            // Styles and palette entries belong to one workbook, so the caches restart with each
            // new workbook.
            m_cellStyles.Clear();
            m_paletteIndexes.Clear();
            // Free palette entries are handed out from this index downward.
            m_nextPaletteIndex = 0x3F;

            // The author goes into the file properties only when the file header is enabled.
            var author = m_configuration.IncludeFileHeader ? m_configuration.Author : null;
            var created = m_configuration.CreationDate ?? DateTime.Now;
            if (m_xls97)
            {
                var workbook = new HSSFWorkbook();
                workbook.CreateInformationProperties();
                workbook.SummaryInformation.Author = author;
                workbook.SummaryInformation.CreateDateTime = created;
                m_workbook = workbook;
            }
            else
            {
                // The streaming workbook keeps only the last rows in memory...
                var workbook = new XSSFWorkbook();
                workbook.GetProperties().CoreProperties.Creator = author;
                workbook.GetProperties().CoreProperties.Created = created;
                // Keeps a window of 100 rows in memory. Older rows are flushed and can no longer
                // be changed, so rows are only ever added or removed at the current end.
                m_workbook = new SXSSFWorkbook(workbook, 100);
            }
        }

        /// <summary>Saves the workbook to the export file and closes it.</summary>
        private void SaveWorkbook()
        {
            try
            {
                using (var stream = new FileStream(ExportFilePath, FileMode.Create, FileAccess.Write))
                {
                    m_workbook.Write(stream, true);
                }
            }
            catch (Exception exception)
            {
                throw new ApplicationException(string.Format(Resources.CreateExportFileError,
                    ExportFileName, Configuration.ExportDirectory), exception);
            }
            finally
            {
                // The workbook is released even if writing fails. The field becomes null, so the
                // next table creates a new workbook.
                CloseWorkbook();
            }
        }

        /// <summary>Closes the workbook and deletes its temporary files.</summary>
        private void CloseWorkbook()
        {
            if (m_workbook != null)
            {
                (m_workbook as SXSSFWorkbook)?.Dispose();
                m_workbook.Close();
                m_workbook = null;
            }
        }

        /// <summary>Adds a sheet for the current table with the page setup, the file header and the column header.</summary>
        private void CreateSheet()
        {
            m_sheet = m_workbook.CreateSheet(GetSheetName(CurrentTable.Name));
            // Row numbering restarts for every sheet, including continuation sheets.
            m_rowIndex = 0;

            m_sheet.PrintSetup.Landscape = m_configuration.IsLandscapeOrientation;
            m_sheet.PrintSetup.PaperSize = GetPaperSize();
            if (m_configuration.Margins != null)
            {
                // Margins are in hundredths of an inch...
                m_sheet.SetMargin(MarginType.LeftMargin, m_configuration.Margins.Left / 100.0);
                m_sheet.SetMargin(MarginType.RightMargin, m_configuration.Margins.Right / 100.0);
                m_sheet.SetMargin(MarginType.TopMargin, m_configuration.Margins.Top / 100.0);
                m_sheet.SetMargin(MarginType.BottomMargin, m_configuration.Margins.Bottom / 100.0);
            }

            if (m_configuration.IncludeFileHeader)
            {
                var cell = m_sheet.CreateRow(m_rowIndex).CreateCell(0);
                cell.SetCellValue(GetFileHeaderText());
                cell.CellStyle = GetCellStyle("FileHeader", Color.Empty, Color.Empty, null, GeneralFormat);
                if (CurrentTable.Columns.Count > 1)
                {
                    // The file header spans all table columns. With a single column there is
                    // nothing to merge.
                    m_sheet.AddMergedRegion(new CellRangeAddress(m_rowIndex, m_rowIndex, 0, CurrentTable.Columns.Count - 1));
                }
                m_rowIndex++;
            }

            if (m_configuration.IncludeHeader)
            {
                var row = m_sheet.CreateRow(m_rowIndex);
                var style = GetCellStyle("Header", m_configuration.HeaderForegroundColor,
                    m_configuration.HeaderBackgroundColor, m_configuration.HeaderFont, GeneralFormat);
                foreach (var column in CurrentTable.Columns)
                {
                    var cell = row.CreateCell(column.Index);
                    cell.SetCellValue(column.Name);
                    cell.CellStyle = style;
                }
                m_rowIndex++;
                // Freezes every row above the first data row, so the file header and the column
                // header stay visible while scrolling.
                m_sheet.CreateFreezePane(0, m_rowIndex);
            }

            // Wide enough for the column name and for dates, which Excel shows as ### when cut...
            foreach (var column in CurrentTable.Columns)
            {
                // Width in characters: 12 for dates, 20 for date-times and 10 otherwise. It is
                // raised to the name length plus 2 and capped at 60, and the unit is 1/256 of a
                // character. For example, an int column named CustomerName gives 14 * 256 = 3584.
                var width = column.DbType == SqlDbType.Date ? 12 : IsDateTime(column.DbType) ? 20 : 10;
                m_sheet.SetColumnWidth(column.Index, Math.Min(60, Math.Max(width, column.Name.Length + 2)) * 256);
            }
        }

        /// <summary>Gets the file header text: author, creation date and legal text.</summary>
        private string GetFileHeaderText()
        {
            var parts = new List<string>();
            if (!string.IsNullOrEmpty(m_configuration.Author))
            {
                parts.Add(string.Format(Resources.AuthorHeader, m_configuration.Author));
            }
            if (m_configuration.UseCreationDate || m_configuration.CreationDate.HasValue)
            {
                parts.Add(string.Format(Resources.CreationDateHeader, m_configuration.CreationDate ?? DateTime.Now));
            }
            if (!string.IsNullOrEmpty(m_configuration.LegalText))
            {
                parts.Add(string.Format(Resources.LegalHeader, m_configuration.LegalText));
            }
            // The parts are separated by five spaces. With no parts the header cell is empty.
            return string.Join("     ", parts);
        }

        /// <summary>
        /// Gets a sheet name that Excel accepts: at most 31 characters, none of []:*?/\, no apostrophe
        /// at either end, and unique in the workbook regardless of case (else numbered " (2)", " (3)"...).
        /// </summary>
        private string GetSheetName(string name)
        {
            // Example: "Q1:Sales" becomes "Q1_Sales". Apostrophes are trimmed from both ends only.
            // A name left empty becomes "Sheet".
            name = Regex.Replace(name ?? string.Empty, @"[\[\]:*?/\\]", "_").Trim('\'');
            if (name.Length == 0)
            {
                name = "Sheet";
            }

            var sheetName = name.Length > MaxSheetNameLength ? name.Substring(0, MaxSheetNameLength) : name;
            for (var number = 2; ContainsSheet(sheetName); number++)
            {
                var suffix = $" ({number})";
                // The suffix is added to the cleaned name, not to the previous candidate. For a
                // 40-character name, the second try is its first 27 characters plus " (2)", which
                // is 31.
                sheetName = (name.Length + suffix.Length > MaxSheetNameLength
                    ? name.Substring(0, MaxSheetNameLength - suffix.Length) : name) + suffix;
            }
            return sheetName;
        }

        /// <summary>Indicates whether the workbook has a sheet of the name, ignoring the case as Excel does.</summary>
        private bool ContainsSheet(string name)
        {
            for (var i = 0; i < m_workbook.NumberOfSheets; i++)
            {
                if (string.Equals(m_workbook.GetSheetName(i), name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the cell value typed: numbers, dates, times and booleans natively, NULL as an empty cell,
        /// everything else (binary as hex) as formatted text.
        /// </summary>
        /// <returns>The Excel number format of the cell.</returns>
        private string SetCellValue(ICell cell, ExportTableColumn column)
        {
            var format = m_columnFormats[column.Index];
            var value = GetDataRecordValue(column);
            switch (value)
            {
                case DBNull _:
                    // The cell is still styled with the column format, so empty cells keep the row
                    // colours and borders.
                    cell.SetBlank();
                    return format;
                case bool boolean:
                    cell.SetCellValue(boolean);
                    return format;
                case float _:
                case double _:
                    cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    return format;
                case byte _:
                case short _:
                case int _:
                case long _:
                case decimal _:
                    // Excel keeps 15 digits: longer numbers (such as bigint keys) go as text...
                    var number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    // Example: bigint 1234567890123456 (16 digits) is at or above 1e15 and falls
                    // through to text. Decimals of that size do the same.
                    if (Math.Abs(number) < 1e15)
                    {
                        cell.SetCellValue(number);
                        return format;
                    }
                    break;
                // Excel date serials start in 1900, so earlier dates fall through to text.
                case DateTime dateTime when dateTime.Year >= 1900:
                    cell.SetCellValue(dateTime);
                    // A General format would show the raw serial number, so the default date-time
                    // format replaces it.
                    return format == GeneralFormat ? DateTimeFormat : format;
                case TimeSpan time:
                    // Times are stored as a fraction of a day, e.g. 06:00 becomes 0.25.
                    cell.SetCellValue(time.TotalDays);
                    return format == GeneralFormat ? TimeFormat : format;
            }

            var text = GetFormattedDataRecordValue(column);
            var maxLength = m_workbook.SpreadsheetVersion.MaxTextLength;
            if (text.Length > maxLength)
            {
                // Text longer than the format's cell text limit is rejected. Such text is far
                // longer than 50 characters, so the excerpt can always be taken.
                throw new ApplicationException(string.Format(Resources.ColumnDataIsTooLong, text.Substring(0, 50) + "...", maxLength));
            }
            cell.SetCellValue(text);
            // Text cells always use General whatever the column format. This also makes their
            // cached style key "kind|General".
            return GeneralFormat;
        }

        /// <summary>Gets the Excel number format of a column from its type and the export data formats.</summary>
        private string GetColumnFormat(ExportTableColumn column)
        {
            var formats = Configuration.DataFormats ?? new ExportDataFormats();
            switch (column.DbType)
            {
                case SqlDbType.TinyInt:
                case SqlDbType.SmallInt:
                case SqlDbType.Int:
                case SqlDbType.BigInt:
                    return ToExcelNumberFormat(formats.IntegerFormat, "0");
                case SqlDbType.Float:
                case SqlDbType.Real:
                    return ToExcelNumberFormat(formats.FloatFormat, GeneralFormat);
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    return ToExcelNumberFormat(formats.CurrencyFormat, "#,##0.00");
                case SqlDbType.Decimal:
                    // Decimal ignores the configured formats and follows the column scale. Scale 2
                    // gives "0.00"; scale 0 or above 30 gives "0".
                    return column.NumericScale > 0 && column.NumericScale <= 30 ? "0." + new string('0', column.NumericScale) : "0";
                case SqlDbType.Date:
                    return ToExcelDateFormat(formats.DateFormat, "yyyy-mm-dd");
                case SqlDbType.Time:
                    return ToExcelDateFormat(formats.TimeFormat, TimeFormat);
                default:
                    // Only DateTime, DateTime2 and SmallDateTime use the configured date-time
                    // format. Every other type stays General.
                    return IsDateTime(column.DbType) ? ToExcelDateFormat(formats.DateTimeFormat, DateTimeFormat) : GeneralFormat;
            }
        }

        /// <summary>
        /// Converts a .NET numeric format (standard, such as N2, F3, C, P1, or custom, such as #,##0.00)
        /// to an Excel number format; other standard formats give the default.
        /// </summary>
        private static string ToExcelNumberFormat(string format, string defaultFormat)
        {
            // Matches a standard format letter with up to two digits, e.g. "N2", "p1", "D".
            var match = Regex.Match(format ?? string.Empty, @"^([CcDdFfNnPp])(\d{0,2})$");
            if (!match.Success)
            {
                // Other one-letter formats such as "G" or "E" give the default. Longer strings are
                // passed to Excel as custom formats unchanged.
                return string.IsNullOrEmpty(format) || format.Length == 1 ? defaultFormat : format;
            }

            var kind = char.ToUpperInvariant(match.Groups[1].Value[0]);
            // Without digits, D means 1 digit and the others mean 2, so "C" acts as "C2".
            var digits = match.Groups[2].Value.Length > 0 ? int.Parse(match.Groups[2].Value) : kind == 'D' ? 1 : 2;
            var decimals = digits > 0 ? "." + new string('0', digits) : string.Empty;
            switch (kind)
            {
                // The symbol is quoted as a literal. With "$" as the current currency symbol, "C2"
                // gives "$"#,##0.00 with the $ in quotes.
                case 'C': return "\"" + CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol + "\"#,##0" + decimals;
                // Minimum digit count: "D3" gives "000" and "D0" gives "0".
                case 'D': return new string('0', Math.Max(1, digits));
                case 'F': return "0" + decimals;
                case 'N': return "#,##0" + decimals;
                // Only P remains here. "P1" gives "0.0%", and Excel's % scales by 100 as .NET's P
                // does.
                default: return "0" + decimals + "%";
            }
        }

        /// <summary>
        /// Converts a custom .NET date/time format to an Excel date format (MM to mm, HH to hh, tt to AM/PM,
        /// f to 0); standard (one letter) formats give the default.
        /// </summary>
        private static string ToExcelDateFormat(string format, string defaultFormat)
        {
            // One-letter standard formats such as "d" or "G" have no Excel counterpart, so the
            // default is used.
            if (string.IsNullOrEmpty(format) || format.Length == 1)
            {
                return defaultFormat;
            }

            var builder = new StringBuilder();
            for (var i = 0; i < format.Length; i++)
            {
                switch (format[i])
                {
                    case 't':
                        builder.Append("AM/PM");
                        while (i + 1 < format.Length && format[i + 1] == 't') i++;
                        break;
                    case 'f':
                    case 'F': builder.Append('0'); break;
                    // Excel reads m as month or minute from context. For example, "dd.MM.yyyy
                    // HH:mm:ss.fff" becomes "dd.mm.yyyy hh:mm:ss.000".
                    case 'M': builder.Append('m'); break;
                    case 'H': builder.Append('h'); break;
                    default: builder.Append(format[i]); break;
                }
            }
            return builder.ToString();
        }

        /// <summary>Gets a cached cell style of the workbook for a kind of cell and a number format.</summary>
        /// <param name="kind">Kind of cell: FileHeader, Header, Even or Odd.</param>
        /// <param name="foregroundColor">Text colour.</param>
        /// <param name="backgroundColor">Background colour.</param>
        /// <param name="fontInfo">Font.</param>
        /// <param name="format">Excel number format.</param>
        private ICellStyle GetCellStyle(string kind, Color foregroundColor, Color backgroundColor, FontInfo fontInfo, string format)
        {
            // The key holds only kind and format, not colours or font. The first style built for a
            // kind is reused for the rest of the workbook.
            var key = kind + "|" + format;
            if (m_cellStyles.TryGetValue(key, out var style))
            {
                return style;
            }

            // Styles are cached rather than made per cell, which keeps large exports within the
            // workbook's cell style limit.
            style = m_workbook.CreateCellStyle();
            style.VerticalAlignment = VerticalAlignment.Top;
            style.DataFormat = m_workbook.CreateDataFormat().GetFormat(format);

            var font = m_workbook.CreateFont();
            if (fontInfo != null)
            {
                if (!string.IsNullOrEmpty(fontInfo.Name))
                {
                    font.FontName = fontInfo.Name;
                }
                if (fontInfo.Size > 0)
                {
                    font.FontHeightInPoints = fontInfo.Size;
                }
                font.IsBold = fontInfo.IsBold;
                font.IsItalic = fontInfo.IsItalic;
                font.Underline = fontInfo.IsUnderlined ? FontUnderlineType.Single : FontUnderlineType.None;
            }
            if (!foregroundColor.IsEmpty)
            {
                // xlsx fonts take RGB directly. The xls font can only refer to a palette index.
                if (font is XSSFFont xssfFont)
                    xssfFont.SetColor(new XSSFColor(GetRgb(foregroundColor)));
                else
                    font.Color = GetPaletteIndex(foregroundColor);
            }
            style.SetFont(font);

            // A fully transparent background gets no fill at all.
            if (!backgroundColor.IsEmpty && backgroundColor.A > 0)
            {
                style.FillPattern = FillPattern.SolidForeground;
                if (style is XSSFCellStyle xssfStyle)
                    xssfStyle.SetFillForegroundColor(new XSSFColor(GetRgb(backgroundColor)));
                else
                    style.FillForegroundColor = GetPaletteIndex(backgroundColor);
            }

            SetBorders(style);
            m_cellStyles.Add(key, style);
            return style;
        }

        /// <summary>Sets the configured border width and colour on all sides of a cell style.</summary>
        private void SetBorders(ICellStyle style)
        {
            BorderStyle border;
            switch (m_configuration.BorderWidth)
            {
                case ExcelBorderWidth.Thin: border = BorderStyle.Thin; break;
                case ExcelBorderWidth.Medium: border = BorderStyle.Medium; break;
                case ExcelBorderWidth.Thick: border = BorderStyle.Thick; break;
                // Any other width means no borders, and the border colour is then ignored.
                default: return;
            }

            style.BorderLeft = style.BorderRight = style.BorderTop = style.BorderBottom = border;
            // An empty border colour means black.
            var color = m_configuration.BorderColor.IsEmpty ? Color.Black : m_configuration.BorderColor;
            if (style is XSSFCellStyle xssfStyle)
            {
                var xssfColor = new XSSFColor(GetRgb(color));
                xssfStyle.SetLeftBorderColor(xssfColor);
                xssfStyle.SetRightBorderColor(xssfColor);
                xssfStyle.SetTopBorderColor(xssfColor);
                xssfStyle.SetBottomBorderColor(xssfColor);
            }
            else
            {
                style.LeftBorderColor = style.RightBorderColor = style.TopBorderColor = style.BottomBorderColor = GetPaletteIndex(color);
            }
        }

        /// <summary>
        /// Gets the xls palette index of a colour: the palette colour itself, else a palette entry not given out
        /// yet (from the end) redefined to the colour, else the most similar palette colour.
        /// </summary>
        private short GetPaletteIndex(Color color)
        {
            // Alpha is dropped, so colours differing only in transparency share one palette index.
            var rgb = color.ToArgb() & 0xFFFFFF;
            if (m_paletteIndexes.TryGetValue(rgb, out var index))
            {
                return index;
            }

            // Only the non-XSSF branches call this, so the workbook here is the xls one.
            var palette = ((HSSFWorkbook)m_workbook).GetCustomPalette();
            var found = palette.FindColor(color.R, color.G, color.B);
            // Skips entries already handed out to other colours. Entries below 0x08 are never
            // redefined.
            while (found == null && m_nextPaletteIndex >= 0x08 && m_paletteIndexes.ContainsValue(m_nextPaletteIndex))
            {
                m_nextPaletteIndex--;
            }
            // An exact palette match is reused without redefining any entry.
            if (found != null)
            {
                index = found.Indexed;
            }
            else if (m_nextPaletteIndex >= 0x08)
            {
                index = m_nextPaletteIndex--;
                palette.SetColorAtIndex(index, color.R, color.G, color.B);
            }
            else
            {
                // Once no free entry is left, the closest existing palette colour stands in.
                index = palette.FindSimilarColor(color.R, color.G, color.B).Indexed;
            }
            m_paletteIndexes.Add(rgb, index);
            return index;
        }

        /// <summary>Gets the Excel paper size code of the page size: 1 Letter, 5 Legal, 7 Executive, 8 A3, 9 A4.</summary>
        private short GetPaperSize()
        {
            switch (m_configuration.PageSize)
            {
                case PageSize.A3: return 8;
                case PageSize.Executive: return 7;
                case PageSize.Legal: return 5;
                case PageSize.Letter: return 1;
                // Any other page size falls back to 9.
                default: return 9;
            }
        }

        /// <summary>Gets the red, green and blue bytes of a colour.</summary>
        private static byte[] GetRgb(Color color)
        {
            return new[] { color.R, color.G, color.B };
        }

        /// <summary>Indicates whether a column type holds dates with times.</summary>
        private static bool IsDateTime(SqlDbType type)
        {
            return type == SqlDbType.DateTime || type == SqlDbType.DateTime2 || type == SqlDbType.SmallDateTime;
        }
    }
}
