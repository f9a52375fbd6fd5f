using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using Independentsoft.Office.Odf;
using Independentsoft.Office.Odf.Styles;
using SelsaRen.Pump.Engine.Export;
using Size = Independentsoft.Office.Odf.Size;
using Unit = Independentsoft.Office.Odf.Unit;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// ODS export of data from database table
    /// </summary>
    internal sealed class OdsDataExporter : DataExporter
    {
        private readonly OdsExportConfiguration m_configuration;
        private Spreadsheet m_spreadsheet;
        private Table m_table;
        private CellStyle m_headerCellStyle;
        private DateStyle m_dateStyle;
        private NumberStyle m_integerNumberStyle;
        private Cell m_documentHeaderCell;
        private RowStyle m_documentHeaderRowStyle;
        private readonly List<CellStyle> m_oddDataCellStyles = new List<CellStyle>();
        private readonly List<CellStyle> m_evenDataCellStyles = new List<CellStyle>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="databaseConnector">Database connector</param>
        /// <param name="configuration">Export configuration</param>
        public OdsDataExporter(DatabaseConnector databaseConnector, OdsExportConfiguration configuration) : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        /// <summary>
        /// Begins exporting data by exporting data table header
        /// </summary>
        /// <returns>Task</returns>
        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            // A spreadsheet is created only when there is none, which in single-file mode is only
            // for the first table.
            if (m_spreadsheet == null)
            {
                CreateSpreadsheet();
            }
            // Each table becomes one sheet named after the table.
            m_table = new Table(CurrentTable.Name);
            m_spreadsheet.Tables.Add(m_table);

            // The document header row is added before the column header row so it is the first
            // header row of the sheet.
            if (IncludeDocumentHeader)
            {
                AddDocumentHeader();
            }

            if(m_configuration.IncludeHeader)
            {
                CreateCells(true);
            }
        }

        /// <summary>
        /// Exports one row of current data table in ODS format
        /// </summary>
        /// <returns>Task</returns>
        protected override Task ExportDataRecordAsync()
        {
            CreateCells(false);
            // The row is built synchronously, so a completed task is returned.
            return Task.Delay(0);
        }

        /// <summary>
        /// Finish exporting data table in ODS format
        /// </summary>
        /// <returns>Task</returns>
        protected override Task EndExportTableDataAsync()
        {
            // A per-table file is saved after each table; a single file is saved once, after its
            // last sheet has been added.
            if (!m_configuration.ExportToSingleFile || IsLastTable)
            {
                try
                {
                    m_spreadsheet.Save(ExportFilePath, true);
                }
                catch (Exception exception)
                {
                    // The file name and export directory are put in the message and the original
                    // error is kept as the inner exception.
                    throw new ApplicationException(string.Format(
                        Resources.CreateExportFileError, ExportFileName,
                        Configuration.ExportDirectory), exception);
                }
            }
            // The base ends the table only after the file has been saved.
            return base.EndExportTableDataAsync();
        }

        /// <summary>
        /// Releases resources allocated by 'BeginExportTableDataAsync'
        /// </summary>
        protected override void ReleaseExportTableDataResources()
        {
            base.ReleaseExportTableDataResources();

            // In single-file mode the spreadsheet is kept so the next table is added to it as a
            // new sheet; otherwise the next BeginExportTableDataAsync creates a new one.
            if (!m_configuration.ExportToSingleFile)
            {
                m_spreadsheet = null;
            }
        }

        /// <summary>
        /// Current data exporter configuration
        /// </summary>
        protected override ExportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        /// <summary>
        /// File extension of the current file type
        /// </summary>
        protected override string ExportFileExtension
        {
            get { return "ods"; }
        }

        /// <summary>
        /// Exported file name
        /// </summary>
        protected override string ExportFileName
        {
            get
            {
                if (!m_configuration.ExportToSingleFile)
                {
                    return base.ExportFileName;
                }

                // A single file is named after the database, such as Sales.ods.
                return $"{CurrentDatabase}.{ExportFileExtension}";
            }
        }

        /// <summary>
        /// Row style for the document header
        /// </summary>
        private RowStyle DocumentHeaderRowStyle
        {
            get
            {
                if (m_documentHeaderRowStyle == null)
                {
                    m_documentHeaderRowStyle = CreateDocumentHeaderRowStyle();
                }
                return m_documentHeaderRowStyle;
            }
        }

        /// <summary>
        /// Cell style for the header row
        /// </summary>
        private CellStyle HeaderCellStyle
        {
            get
            {
                if (m_headerCellStyle == null)
                {
                    m_headerCellStyle = CreateHeaderCellStyle();
                }
                return m_headerCellStyle;
            }
        }

        /// <summary>
        /// Style for the cells which contain date values
        /// </summary>
        private DateStyle DateStyle
        {
            get
            {
                if (m_dateStyle == null)
                {
                    m_dateStyle = CreateDateStyle();
                }
                return m_dateStyle;
            }
        }

        /// <summary>
        /// Style for the cells which contain exact numbers (tinyint, smallint...)
        /// </summary>
        private NumberStyle IntegerNumberStyle
        {
            get
            {
                if (m_integerNumberStyle == null)
                {
                    m_integerNumberStyle = CreateIntegerNumberStyle();
                }
                return m_integerNumberStyle;
            }
        }

        /// <summary>
        /// Indicates whether to include document header
        /// </summary>
        private bool IncludeDocumentHeader
        {
            get { return m_configuration.IncludeFileHeader; }
        }

        /// <summary>
        /// Current data table row index
        /// </summary>
        private int DataRowIndex
        {
            get
            {
                // One-based sheet row of the current record after the header rows; record 0 with a
                // document header and a column header is row 3. Convert.ToInt32 throws
                // OverflowException for a value above Int32.MaxValue.
                var currentRowIndex = Convert.ToInt32(ExportRecordIndex + 1);
                if (IncludeDocumentHeader)
                {
                    currentRowIndex++;
                }
                if (m_configuration.IncludeHeader)
                {
                    currentRowIndex++;
                }
                return currentRowIndex;
            }
        }

        /// <summary>
        /// Printout orientation
        /// true - Landscape, false - Portrait
        /// </summary>
        private PrintOrientation PrintOrientation
        {
            get
            {
                return m_configuration.IsLandscapeOrientation
                    ? PrintOrientation.Landscape
                    : PrintOrientation.Portrait;
            }
        }

        /// <summary>
        /// Creates new spreadsheet
        /// </summary>
        private void CreateSpreadsheet()
        {
            m_spreadsheet = new Spreadsheet();
            // Styles are added to the spreadsheet they were made for: a new one makes its own...
            m_headerCellStyle = null;
            // Cached styles and style lists are cleared with the spreadsheet, so the lazy getters
            // create them again for the new one.
            m_dateStyle = null;
            m_integerNumberStyle = null;
            m_oddDataCellStyles.Clear();
            m_evenDataCellStyles.Clear();
            var pageLayout = new PageLayout
            {
                Name = "Layout",
                PageLayoutProperties = { PrintOrientation = PrintOrientation }
            };

            // A page size with no case below keeps the library's default size.
            SetPageSize(pageLayout);
            SetMargins(pageLayout);

            m_spreadsheet.CommonStyles.AutomaticStyles = new AutomaticStyles();
            m_spreadsheet.CommonStyles.AutomaticStyles.PageLayouts.Add(pageLayout);
            // The master page refers to the page layout by name, so this name must match the one
            // given above.
            var masterPage = new MasterPage { Name = "Default", PageLayout = pageLayout.Name };

            m_spreadsheet.CommonStyles.MasterStyles = new MasterStyles();
            m_spreadsheet.CommonStyles.MasterStyles.MasterPages.Add(masterPage);
        }

        /// <summary>
        /// Sets page size
        /// </summary>
        /// <param name="pageLayout">Page layout</param>
        private void SetPageSize(PageLayout pageLayout)
        {
            switch (m_configuration.PageSize)
            {
                case PageSize.A3:
                    // Sizes are given in portrait proportions; the orientation set on the layout
                    // turns the page.
                    pageLayout.PageLayoutProperties.PageHeight = new Size(420, Unit.Millimeter);
                    pageLayout.PageLayoutProperties.PageWidth = new Size(297, Unit.Millimeter);
                    break;
                case PageSize.A4:
                    pageLayout.PageLayoutProperties.PageHeight = new Size(297, Unit.Millimeter);
                    pageLayout.PageLayoutProperties.PageWidth = new Size(210, Unit.Millimeter);
                    break;
                case PageSize.Executive:
                    pageLayout.PageLayoutProperties.PageHeight = new Size(267, Unit.Millimeter);
                    pageLayout.PageLayoutProperties.PageWidth = new Size(184, Unit.Millimeter);
                    break;
                case PageSize.Legal:
                    pageLayout.PageLayoutProperties.PageHeight = new Size(356, Unit.Millimeter);
                    pageLayout.PageLayoutProperties.PageWidth = new Size(216, Unit.Millimeter);
                    break;
                case PageSize.Letter:
                    pageLayout.PageLayoutProperties.PageHeight = new Size(279, Unit.Millimeter);
                    pageLayout.PageLayoutProperties.PageWidth = new Size(216, Unit.Millimeter);
                    break;
            }
        }

        /// <summary>
        /// Sets page margins
        /// </summary>
        /// <param name="pageLayout">Page layout</param>
        private void SetMargins(PageLayout pageLayout)
        {
            if (m_configuration.Margins != null)
            {
                // Margins are in hundredths of an inch, as in System.Drawing.Printing.Margins; a
                // value of 50 gives half an inch.
                pageLayout.PageLayoutProperties.LeftMargin = new Size(m_configuration.Margins.Left / 100.0, Unit.Inch);
                pageLayout.PageLayoutProperties.RightMargin = new Size(m_configuration.Margins.Right / 100.0, Unit.Inch);
                pageLayout.PageLayoutProperties.TopMargin = new Size(m_configuration.Margins.Top / 100.0, Unit.Inch);
                pageLayout.PageLayoutProperties.BottomMargin = new Size(m_configuration.Margins.Bottom / 100.0, Unit.Inch);
            }
        }

        /// <summary>
        /// Adds merged cells in the beginning of the document
        /// which will contain the information of the document
        /// </summary>
        private void AddDocumentHeader()
        {
            // The span counts the parts that are set; author and creation date give 2 columns.
            var author = string.Empty;
            var legalText = string.Empty;
            var creationDate = string.Empty;
            var columnSpanCount = 0;

            if (m_configuration.UseCreationDate)
            {
                creationDate = string.Format(Resources.CreationDateHeader, m_configuration.CreationDate);
                columnSpanCount++;
            }

            if (!string.IsNullOrEmpty(m_configuration.Author))
            {
                author = string.Format(Resources.AuthorHeader, m_configuration.Author);
                columnSpanCount++;
            }

            if (!string.IsNullOrEmpty(m_configuration.LegalText))
            {
                legalText = string.Format(Resources.LegalHeader, m_configuration.LegalText);
                columnSpanCount++;
            }

            // Parts are joined in the order author, creation date, legal text with five spaces
            // between them; unset parts leave their spaces.
            var documentHeaderCell = new Cell(author + "     " + creationDate + "     " + legalText);
            CreateDocumentHeaderCell(documentHeaderCell, columnSpanCount);
        }

        /// <summary>
        /// For each column in a table creates one cell which contains column value
        /// </summary>
        /// <param name="isHeader">Indicates whether the row is the header row of the table</param>
        private void CreateCells(bool isHeader)
        {
            // One row per call; header rows go to HeaderRows and data rows to Rows.
            var row = new Row {IsHeader = isHeader};

            foreach (var column in CurrentTable.Columns)
            {
                var cell = CreateCell(column, isHeader);
                row.Cells.Add(cell);
            }

            if (isHeader)
            {
                m_table.HeaderRows.Add(row);
            }
            else
            {
                m_table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Creates a cell
        /// </summary>
        /// <param name="column">Data table column</param>
        /// <param name="isHeader">Indicates whether the column is the header of the table</param>
        /// <returns>Cell</returns>
        private Cell CreateCell(ExportTableColumn column, bool isHeader)
        {
            if (isHeader)
            {
                // All header cells share one style and hold the column name as text.
                return new Cell(column.Name) { Style = HeaderCellStyle.Name };
            }
            // The raw value is used, not the formatted text, so numbers, dates and booleans keep
            // their cell types.
            var value = GetDataRecordValue(column);
            return CreateDataCell(column, value);
        }

        /// <summary>
        /// Creates data cell
        /// </summary>
        /// <param name="column">Column info</param>
        /// <param name="value">Cell value</param>
        /// <returns>Data cell</returns>
        private Cell CreateDataCell(ExportTableColumn column, object value)
        {
            Cell cell;

            if (value is string)
            {
                cell = new Cell((string)value);
            }
            else if (value is double || value is float || value is int || value is long || value is short || value is byte)
            {
                // Numbers are passed as invariant text with the Float type, so the decimal
                // separator is always a dot, such as 1.5, whatever the current culture.
                cell = new Cell(System.Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture), CellValueType.Float);
            }
            else if (value is decimal)
            {
                // Decimals are formatted directly rather than through double, so all their digits
                // are kept.
                cell = new Cell(((decimal)value).ToString(CultureInfo.InvariantCulture), CellValueType.Float);
            }
            else if (value is DateTime)
            {
                cell = new Cell((DateTime)value);
            }
            else if (value is DateTimeOffset)
            {
                // DateTimeOffset values are written as text in the current culture, not as date
                // cells.
                cell = new Cell(value.ToString());
            }
            else if (value is bool)
            {
                cell = new Cell((bool)value);
            }
            else if (value is TimeSpan)
            {
                // Times are written as ISO 8601 durations; 02:03:04 becomes PT02H03M04S.
                cell = new Cell(GetValue((TimeSpan)value), CellValueType.Time);
            }
            else if (value is byte[])
            {
                cell = new Cell(BinaryDataFormatter.Format((byte[])value, true));
            }
            else if (value is Guid)
            {
                cell = new Cell(value.ToString());
            }
            else if (CheckIsSqlHierarchyId(value) ||
                     CheckIsSqlGeography(value) ||
                     CheckIsSqlGeometry(value))
            {
                cell = new Cell(value.ToString());
            }
            else
            {
                // Any other value, null included, gives an empty cell that still gets the row
                // style.
                cell = new Cell();
            }
            // The style depends on the row parity and the column.
            cell.Style = GetDataCellStyle(column).Name;
            return cell;
        }

        /// <summary>
        /// Only hours, minutes and seconds are written, each as two digits.
        /// </summary>
        private static string GetValue(TimeSpan time)
        {
            return $"PT{time.Hours:00}H{time.Minutes:00}M{time.Seconds:00}S";
        }

        /// <summary>
        /// Creates document header cell with style
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="columnSpan">Column span</param>
        /// <returns>Created cell</returns>
        private Cell CreateDocumentHeaderCell(Cell cell, int columnSpan)
        {
            var style = CreateDocumentHeaderCellStyle();
            cell.SpannedColumnsCount = columnSpan;
            cell.Style = style.Name;

            var documentHeaderRow = new Row { IsHeader = true };
            var documentHeaderCell = cell;
            documentHeaderRow.Cells.Add(documentHeaderCell);

            // The row style sets the 40 point height of the document header row.
            documentHeaderRow.Style = CreateDocumentHeaderRowStyle().Name;
            m_table.HeaderRows.Add(documentHeaderRow);

            return documentHeaderCell;
        }

        /// <summary>
        /// Creates new header cell style
        /// </summary>
        /// <returns>Cell style</returns>
        private CellStyle CreateDocumentHeaderCellStyle()
        {
            var headerStyle = new CellStyle("DocumentHeaderCellStyle");
            headerStyle.CellProperties.VerticalAlignment = CellVerticalAlignment.Center;
            SetBorderStyle(headerStyle);

            m_spreadsheet.AutomaticStyles.Styles.Add(headerStyle);

            return headerStyle;
        }

        /// <summary>
        /// Creates new document header row style
        /// </summary>
        /// <returns>Row style</returns>
        private RowStyle CreateDocumentHeaderRowStyle()
        {
            var style = new RowStyle("DocumentHeaderRowStyle")
            {
                Height = new Size(40, Unit.Point)
            };

            m_spreadsheet.AutomaticStyles.Styles.Add(style);
            return style;
        }

        /// <summary>
        /// Creates new header cell style
        /// </summary>
        /// <returns>Cell style</returns>
        private CellStyle CreateHeaderCellStyle()
        {
            var headerStyle = new CellStyle("HeaderCellStyle");
            if (!m_configuration.HeaderForegroundColor.IsEmpty)
            {
                SetForegroundColor(headerStyle, m_configuration.HeaderForegroundColor);
            }
            if (!m_configuration.HeaderBackgroundColor.IsEmpty)
            {
                SetBackgroundColor(headerStyle, m_configuration.HeaderBackgroundColor);
            }
            if (m_configuration.HeaderFont != null)
            {
                SetFontStyle(headerStyle, m_configuration.HeaderFont);
            }
            SetBorderStyle(headerStyle);

            m_spreadsheet.AutomaticStyles.Styles.Add(headerStyle);

            return headerStyle;
        }

        /// <summary>
        /// Creates new data cell style
        /// </summary>
        /// <param name="isEven">Indicates whether the row is even</param>
        /// <param name="column">Column info</param>
        /// <returns>Cell style</returns>
        private CellStyle CreateDataCellStyle(bool isEven, ExportTableColumn column)
        {
            // The name combines parity and column index, such as EvenDataCellStyle2, so each
            // column keeps its own style.
            var rowStyle = new CellStyle($"{(isEven ? "Even" : "Odd")}DataCellStyle{column.Index}");
            if (isEven)
            {
                if (!m_configuration.EvenDataRowForegroundColor.IsEmpty)
                {
                    SetForegroundColor(rowStyle, m_configuration.EvenDataRowForegroundColor);
                }
                if (!m_configuration.EvenDataRowBackgroundColor.IsEmpty)
                {
                    SetBackgroundColor(rowStyle,  m_configuration.EvenDataRowBackgroundColor);
                }
                if (m_configuration.EvenDataRowFont != null)
                {
                    SetFontStyle(rowStyle, m_configuration.EvenDataRowFont);
                }
            }
            else
            {
                if (!m_configuration.OddDataRowForegroundColor.IsEmpty)
                {
                    SetForegroundColor(rowStyle, m_configuration.OddDataRowForegroundColor);
                }
                if (!m_configuration.OddDataRowBackgroundColor.IsEmpty)
                {
                    SetBackgroundColor(rowStyle, m_configuration.OddDataRowBackgroundColor);
                }
                if (m_configuration.OddDataRowFont != null)
                {
                    SetFontStyle(rowStyle, m_configuration.OddDataRowFont);
                }
            }
            // Data cells are left-aligned whatever their type.
            rowStyle.ParagraphProperties.TextAlignment = TextAlignment.Left;
            SetBorderStyle(rowStyle);
            // Adds the date or integer format that matches the column type.
            SetDataStyle(rowStyle, column);

            m_spreadsheet.AutomaticStyles.Styles.Add(rowStyle);
            return rowStyle;
        }

        /// <summary>
        /// Sets text color to given cell style
        /// </summary>
        /// <param name="style">Style</param>
        /// <param name="color">Color</param>
        private static void SetForegroundColor(CellStyle style, Color color)
        {
            style.TextProperties.Color = GetColorCode(color);
        }

        /// <summary>
        /// Sets background color to given cell style
        /// </summary>
        /// <param name="style">Style</param>
        /// <param name="color">Color</param>
        private static void SetBackgroundColor(CellStyle style, Color color)
        {
            style.CellProperties.BackgroundColor = GetColorCode(color);
        }

        /// <summary>
        /// Sets font styles to given cell style
        /// </summary>
        /// <param name="style">Style</param>
        /// <param name="fontInfo">Font info</param>
        private static void SetFontStyle(CellStyle style, FontInfo fontInfo)
        {
            if (!string.IsNullOrEmpty(fontInfo.Name))
            {
                style.TextProperties.Font = fontInfo.Name;
            }
            // Bold, italic and underline are set only when on; otherwise the library default
            // stays.
            if (fontInfo.IsBold)
            {
                style.TextProperties.FontWeight = FontWeight.Bold;
            }
            if (fontInfo.IsItalic)
            {
                style.TextProperties.FontStyleType = FontStyleType.Italic;
            }
            if (fontInfo.IsUnderlined)
            {
                style.TextProperties.UnderlineType = UnderlineType.Single;
            }

            style.TextProperties.FontSize = new Size(fontInfo.Size, Unit.Point);
        }

        /// <summary>
        /// Sets border style and color to the given cell style
        /// </summary>
        /// <param name="style">Cell style</param>
        private void SetBorderStyle(CellStyle style)
        {
            // The width is in points; 0 or less leaves the cell without a border, and an unset
            // colour defaults to black.
            if (m_configuration.BorderWidth > 0)
            {
                var borderWidth = new Size(m_configuration.BorderWidth, Unit.Point);
                var borderColor = m_configuration.BorderColor.IsEmpty ? Color.Black : m_configuration.BorderColor;
                var borderStyle = new Border(borderWidth, BorderStyle.Solid, GetColorCode(borderColor));
                style.CellProperties.Border = borderStyle;
            }
        }

        /// <summary>
        /// Sets number style to a given cell style if the contition for the number style is met
        /// </summary>
        /// <param name="cellStyle">Cell style</param>
        /// <param name="column">Current table column info</param>
        private void SetDataStyle(CellStyle cellStyle, ExportTableColumn column)
        {
            // Only date and integer columns get a data style; other types keep the library's
            // default format.
            switch (column.DbType)
            {
                case System.Data.SqlDbType.Date:
                case System.Data.SqlDbType.DateTime:
                case System.Data.SqlDbType.DateTime2:
                case System.Data.SqlDbType.SmallDateTime:
                    cellStyle.DataStyle = DateStyle.Name;
                    break;
                case System.Data.SqlDbType.BigInt:
                case System.Data.SqlDbType.Int:
                case System.Data.SqlDbType.SmallInt:
                case System.Data.SqlDbType.TinyInt:
                    cellStyle.DataStyle = IntegerNumberStyle.Name;
                    break;
            }
        }

        /// <summary>
        /// Gets data cell style for even or odd data cell row
        /// </summary>
        /// <param name="column">Column info</param>
        /// <returns>Cell style</returns>
        private CellStyle GetDataCellStyle(ExportTableColumn column)
        {
            // Parity is taken from the sheet row, not from the record index: with a column header
            // and no document header the first record sits on row 2 and gets the even style.
            var isEven = (DataRowIndex % 2) == 0;
            var styles = isEven ? m_evenDataCellStyles : m_oddDataCellStyles;
            // Styles are looked up by column.Index, so the first row of each parity must visit the
            // columns in Index order from 0; Add then puts each new style at the position its
            // Index expects.
            if (styles.Count > column.Index)
            {
                return styles[column.Index];
            }

            var style = CreateDataCellStyle(isEven, column);
            styles.Add(style);
            return style;
        }

        /// <summary>
        /// Creates new DateStyle containing column settings
        /// </summary>
        /// <returns>Date style</returns>
        private DateStyle CreateDateStyle()
        {
            // All date and time parts use their long forms; AutoOrder lets the reader arrange them
            // for its locale.
            var dateStyle = new DateStyle("DateStyle")
            {
                Day = new Day { DisplayFormat = DisplayFormat.Long },
                Month = new Month { DisplayFormat = DisplayFormat.Long },
                Year = new Year { DisplayFormat = DisplayFormat.Long },
                Hours = new Hours { DisplayFormat = DisplayFormat.Long },
                Minutes = new Minutes { DisplayFormat = DisplayFormat.Long },
                Seconds = new Seconds { DisplayFormat = DisplayFormat.Long },
                AutoOrder = true
            };

            m_spreadsheet.AutomaticStyles.Styles.Add(dateStyle);
            return dateStyle;
        }

        /// <summary>
        /// Creates new NumberStyle which contain style for exact numbers (TinyInt, SmallInt, Int...)
        /// </summary>
        /// <returns>Number style</returns>
        private NumberStyle CreateIntegerNumberStyle()
        {
            // Integers are shown without decimal places.
            var integerStyle = new NumberStyle("IntegerNumberStyle")
            {
                Number = new DecimalNumber
                {
                    MinIntegerDigits = 0,
                    DecimalPlaces = 0
                }
            };

            m_spreadsheet.AutomaticStyles.Styles.Add(integerStyle);
            return integerStyle;
        }

        /// <summary>
        /// Gets the color's hex code
        /// </summary>
        /// <param name="color">Color</param>
        /// <returns>Hex color code</returns>
        private static string GetColorCode(Color color)
        {
            // Alpha is ignored here, so Color.Transparent, which has white RGB values, is written
            // as #FFFFFF.
            return $"#{color.R:X2}{color.G:X2}{color.B:X2}";
        }

        /// <summary>
        /// Indicates whether the value is a SQL Server HierarchyId object
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>true - object is SqlHierarchyId type, false - other</returns>
        private static bool CheckIsSqlHierarchyId(object value)
        {
            // Matching by simple type name needs no reference to the assembly of the SQL Server
            // types; any type with this name matches.
            return value != null && value.GetType().Name == "SqlHierarchyId";
        }

        /// <summary>
        /// Indicates whether the value is a SQL Server Geography object
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>true - object is SqlGeography type, false - other</returns>
        private static bool CheckIsSqlGeography(object value)
        {
            return value != null && value.GetType().Name == "SqlGeography";
        }

        /// <summary>
        /// Indicates whether the value is a SQL Server Geometry object
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>true - object is SqlGeometry type, false - other</returns>
        private static bool CheckIsSqlGeometry(object value)
        {
            return value != null && value.GetType().Name == "SqlGeometry";
        }
    }
}
