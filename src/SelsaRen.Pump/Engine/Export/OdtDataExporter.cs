using System;
using System.Threading.Tasks;
using System.Drawing.Printing;
using SelsaRen.Pump.Engine.Database;
using Independentsoft.Office.Odf;
using SelsaRen.Pump.Engine.Configuration;
using Independentsoft.Office.Odf.Styles;

namespace SelsaRen.Pump.Engine.Export
{
	/// <summary>
	/// Exports database table data to an OpenDocument Text
	/// </summary>
	internal sealed class OdtDataExporter : DataExporter
	{
		private readonly OdtExportConfiguration m_configuration;
		private TextDocument m_document;
		private Table m_table;
		private CellStyle m_headerCellStyle;
		private CellStyle m_oddDataCellStyle;
		private CellStyle m_evenDataCellStyle;

		/// <summary>
		/// Creates a new instance of the ODT data exporter
		/// </summary>
		public OdtDataExporter(DatabaseConnector databaseConnector, OdtExportConfiguration configuration)
			: base(databaseConnector)
		{
			// Stored as given; it is read throughout the export and is also exposed through
			// Configuration.
			m_configuration = configuration;
		}

		#region Overrides

		protected override async Task BeginExportTableDataAsync()
		{
			await base.BeginExportTableDataAsync().ConfigureAwait(false);

			// CreateTable adds its table style to m_document, so the document must exist first.
			// The header row needs the table's columns, so it comes last.
			CreateDocument();
			CreateTable();

			if (m_configuration.IncludeHeader)
			{
				//Create a header row for table
				CreateRow(true);
			}
		}

		protected override Task ExportDataRecordAsync()
		{
			//Create and add a data row with all the data from current data reader record
			CreateRow(false);
			// All work here is synchronous, so an already finished task is returned.
			return Task.Delay(0);
		}

		protected override async Task EndExportTableDataAsync()
		{
			await base.EndExportTableDataAsync().ConfigureAwait(false);

			//Only export the data if there is any
			if (m_table.HeaderRows.Count > 0 || m_table.Rows.Count > 0)
			{
				//Add the table to the document
				m_document.Body.Add(m_table);
			}

			//Try to export the document
			try
			{
				m_document.Save(ExportFilePath, true);
			}
			catch (Exception exception)
			{
				// Any save failure is rethrown with the file name and target directory so the
				// caller can report where writing failed.
				throw new ApplicationException(string.Format(Resources.CreateExportFileError, ExportFileName, Configuration.ExportDirectory), exception);
			}
		}

		protected override ExportConfiguration Configuration => m_configuration;

		protected override string ExportFileExtension => "odt";

		/// <summary>
		/// These formats come from the ODT configuration and are used unless something else
		/// overrides them.
		/// </summary>
		protected override ExportDataFormats DefaultDataFormats => CreateDataFormats(m_configuration.Integer, m_configuration.Float,
			m_configuration.Currency, m_configuration.Date, m_configuration.DateTime, m_configuration.Time, m_configuration.Boolean, m_configuration.Null);

		#endregion

		/// <summary>
		/// Creates a new document with the specified page properties
		/// </summary>
		private void CreateDocument()
		{
			m_document = new TextDocument();
			//Styles are added to the document they were made for: a new one makes its own
			m_headerCellStyle = null;
			m_oddDataCellStyle = null;
			m_evenDataCellStyle = null;

			//Create a page layout with defined orientation, size, and margins
			PageLayout pageLayout = new PageLayout();
			pageLayout.Name = "Layout";
			// Orientation is set separately from the page size. SetPageSize always writes the
			// portrait dimensions, with height greater than width.
			pageLayout.PageLayoutProperties.PrintOrientation = PrintOrientation;
			SetPageSize(pageLayout);
			SetMargins(pageLayout);

			//Add the layout to the styles
			m_document.CommonStyles.AutomaticStyles = new AutomaticStyles();
			m_document.CommonStyles.AutomaticStyles.PageLayouts.Add(pageLayout);

			//Create master page with header and footer
			MasterPage masterPage = new MasterPage();
			masterPage.Name = "Standard";
			// The master page refers to the layout by name, so this must match the name given to
			// the page layout above.
			masterPage.PageLayout = pageLayout.Name;
			SetHeader(masterPage);
			SetFooter(masterPage);
			m_document.CommonStyles.MasterStyles = new MasterStyles();
			m_document.CommonStyles.MasterStyles.MasterPages.Add(masterPage);
		}

		/// <summary>
		/// Sets the size of the page layout
		/// </summary>
		/// <param name="pageLayout">The page layout</param>
		private void SetPageSize(PageLayout pageLayout)
		{
			//Set the size
			switch (m_configuration.PageSize)
			{
				case PageSize.A3:
					pageLayout.PageLayoutProperties.PageHeight = new Size(420, Unit.Millimeters);
					pageLayout.PageLayoutProperties.PageWidth = new Size(297, Unit.Millimeters);
					break;
				case PageSize.A4:
					pageLayout.PageLayoutProperties.PageHeight = new Size(297, Unit.Millimeters);
					pageLayout.PageLayoutProperties.PageWidth = new Size(210, Unit.Millimeters);
					break;
				case PageSize.Executive:
					pageLayout.PageLayoutProperties.PageHeight = new Size(267, Unit.Millimeters);
					pageLayout.PageLayoutProperties.PageWidth = new Size(184, Unit.Millimeters);
					break;
				case PageSize.Legal:
					pageLayout.PageLayoutProperties.PageHeight = new Size(356, Unit.Millimeters);
					pageLayout.PageLayoutProperties.PageWidth = new Size(216, Unit.Millimeters);
					break;
				case PageSize.Letter:
					pageLayout.PageLayoutProperties.PageHeight = new Size(279, Unit.Millimeters);
					pageLayout.PageLayoutProperties.PageWidth = new Size(216, Unit.Millimeters);
					break;
			}
		}

		/// <summary>
		/// Sets the margin of the page layout
		/// </summary>
		/// <param name="pageLayout">The page layout</param>
		private void SetMargins(PageLayout pageLayout)
		{
			//Only if there is a set margin
			if (m_configuration.Margins != null)
			{
				// Margins are read as hundredths of an inch; a value of 50 becomes 0.5 in.
				pageLayout.PageLayoutProperties.LeftMargin = new Size(m_configuration.Margins.Left / 100D, Unit.Inches);
				pageLayout.PageLayoutProperties.RightMargin = new Size(m_configuration.Margins.Right / 100D, Unit.Inches);
				pageLayout.PageLayoutProperties.TopMargin = new Size(m_configuration.Margins.Top / 100D, Unit.Inches);
				pageLayout.PageLayoutProperties.BottomMargin = new Size(m_configuration.Margins.Bottom / 100D, Unit.Inches);
			}
		}

		/// <summary>
		/// Sets the header of the master page
		/// </summary>
		/// <param name="masterPage">The master page</param>
		private void SetHeader(MasterPage masterPage)
		{
			//Only if there is any header
			if (!string.IsNullOrEmpty(m_configuration.Header))
			{
				//Add the header text
				Paragraph paragraph = new Paragraph();
				paragraph.Add(m_configuration.Header);
				Header header = new Header();
				header.Content.Add(paragraph);
				masterPage.Header = header;
			}
		}

		/// <summary>
		/// Sets the footer of the master page
		/// </summary>
		/// <param name="masterPage">The master page</param>
		private void SetFooter(MasterPage masterPage)
		{
			//Only if there is any footer
			if (!string.IsNullOrEmpty(m_configuration.Footer))
			{
				//Add the footer text
				Paragraph paragraph = new Paragraph();
				paragraph.Add(m_configuration.Footer);
				Footer footer = new Footer();
				footer.Content.Add(paragraph);
				masterPage.Footer = footer;
			}
		}

		/// <summary>
		/// Creates the table
		/// </summary>
		private void CreateTable()
		{
			//Create the default table
			m_table = new Table();
			// The collapsing model merges the borders of adjacent cells instead of drawing them
			// side by side.
			var tableBorder = new TableStyle("TableStyle") { BorderModel = BorderModel.Collapsing };
			m_document.AutomaticStyles.Styles.Add(tableBorder);
			m_table.Style = tableBorder.Name;

			//And all the columns
			foreach (var _ in CurrentTable.Columns)
			{
				// One column per source column, with no width set, so the cell count of each row
				// matches the column count.
				m_table.Columns.Add(new Column());
			}
		}

		/// <summary>
		/// Creates a new row of cells with either header or data values for all the columns
		/// </summary>
		/// <param name="isHeader">
		/// <see langword="true"/> if the row is for the columns header, or
		/// <see langword="false"/> if for the data records
		/// </param>
		private void CreateRow(bool isHeader)
		{
			//Create a new row
			Row row = new Row();
			row.IsHeader = isHeader;

			//For each column
			foreach (var column in CurrentTable.Columns)
			{
				//Create a cell with the column name or data value
				var cell = CreateCell(column, isHeader);
				//Add the cell style
				var style = isHeader ? HeaderCellStyle : DataCellStyle;
				cell.Style = style.Name;

				//Add the cell to the current row
				row.Cells.Add(cell);
			}

			// The row is added only after all its cells are styled. Adding it earlier would raise
			// Rows.Count while DataCellStyle is still being read and swap the odd and even styles.
			if (isHeader)
			{
				//Add the row to the table header
				m_table.HeaderRows.Add(row);
			}
			else
			{
				//Add the row to the table
				m_table.Rows.Add(row);
			}
		}

		/// <summary>
		/// Creates a cell for the specified column
		/// </summary>
		/// <param name="column">The column</param>
		/// <param name="isHeader">
		/// <see langword="true"/> if the cell is for column header, or
		/// <see langword="false"/> if for a data record
		/// </param>
		/// <returns>The cell with the column name or the formatted data value</returns>
		private Cell CreateCell(ExportTableColumn column, bool isHeader)
		{
			// Header cells show the column name; data cells take the formatted value of the
			// current record.
			return new Cell(isHeader ? column.Name : GetFormattedDataRecordValue(column));
		}

		/// <summary>
		/// Creates a cell style for the columns header
		/// </summary>
		private CellStyle CreateHeaderCellStyle()
		{
			//Create a cell style
			CellStyle cellStyle = new CellStyle("HeaderCellStyle");
			//Set the foreground color
			if (!m_configuration.HeaderForegroundColor.IsEmpty)
			{
				SetForegroundColor(cellStyle, m_configuration.HeaderForegroundColor);
			}

			//Set the background color
			if (!m_configuration.HeaderBackgroundColor.IsEmpty)
			{
				SetBackgroundColor(cellStyle, m_configuration.HeaderBackgroundColor);
			}

			//Set the font style
			if (m_configuration.HeaderFont != null)
			{
				SetFontStyle(cellStyle, m_configuration.HeaderFont);
			}

			//Set the border style
			SetBorderStyle(cellStyle);

			m_document.AutomaticStyles.Styles.Add(cellStyle);

			return cellStyle;
		}

		/// <summary>
		/// Creates a cell style for the data records
		/// </summary>
		/// <param name="isEven">
		/// <see langword="true"/> if the cell style is for the data records in the even
		/// row number, or <see langword="false"/> for the ones in the odd number rows
		/// </param>
		private CellStyle CreateDataCellStyle(bool isEven)
		{
			//Create a cell style
			CellStyle cellStyle = new CellStyle((isEven ? "Even" : "Odd") + "DataCellStyle");

			//Set colors and font
			if (isEven)
			{
				if (!m_configuration.EvenDataRowForegroundColor.IsEmpty)
				{
					SetForegroundColor(cellStyle, m_configuration.EvenDataRowForegroundColor);
				}

				//Set the background color
				if (!m_configuration.EvenDataRowBackgroundColor.IsEmpty)
				{
					SetBackgroundColor(cellStyle, m_configuration.EvenDataRowBackgroundColor);
				}

				//Set the font style
				if (m_configuration.EvenDataRowFont != null)
				{
					SetFontStyle(cellStyle, m_configuration.EvenDataRowFont);
				}
			}
			else
			{
				//Set the foreground color
				if (!m_configuration.OddDataRowForegroundColor.IsEmpty)
				{
					SetForegroundColor(cellStyle, m_configuration.OddDataRowForegroundColor);
				}

				//Set the background color
				if (!m_configuration.OddDataRowBackgroundColor.IsEmpty)
				{
					SetBackgroundColor(cellStyle, m_configuration.OddDataRowBackgroundColor);
				}

				//Set the font style
				if (m_configuration.OddDataRowFont != null)
				{
					SetFontStyle(cellStyle, m_configuration.OddDataRowFont);
				}
			}

			//Set the border style
			SetBorderStyle(cellStyle);

			m_document.AutomaticStyles.Styles.Add(cellStyle);

			return cellStyle;
		}

		/// <summary>
		/// Sets the foreground color of the cell style
		/// </summary>
		/// <param name="style">The cell style</param>
		/// <param name="color">The foreground color</param>
		private static void SetForegroundColor(CellStyle style, System.Drawing.Color color)
		{
			style.TextProperties.Color = GetColorCode(color);
		}

		/// <summary>
		/// Sets the background color of the cell style
		/// </summary>
		/// <param name="style">The cell style</param>
		/// <param name="color">The background color</param>
		private static void SetBackgroundColor(CellStyle style, System.Drawing.Color color)
		{
			style.CellProperties.BackgroundColor = GetColorCode(color);
		}

		/// <summary>
		/// Sets the font style of the cell style
		/// </summary>
		/// <param name="style">The cell style</param>
		/// <param name="fontInfo">The font style</param>
		private static void SetFontStyle(CellStyle style, FontInfo fontInfo)
		{
			//Set the font name
			if (!string.IsNullOrEmpty(fontInfo.Name))
			{
				// An empty or null name keeps the library's default font.
				style.TextProperties.Font = fontInfo.Name;
			}

			//Set the font weight
			if (fontInfo.IsBold)
			{
				style.TextProperties.FontWeight = FontWeight.Bold;
			}

			//Set the font style
			if (fontInfo.IsItalic)
			{
				style.TextProperties.FontStyleType = FontStyleType.Italic;
			}

			//Set the text underline type
			if (fontInfo.IsUnderlined)
			{
				style.TextProperties.UnderlineType = UnderlineType.Single;
			}

			//Set the size
			style.TextProperties.FontSize = new Size(fontInfo.Size, Unit.Points);
		}

		/// <summary>
		/// Sets the border style of the cell style
		/// </summary>
		/// <param name="style">The cell style</param>
		private void SetBorderStyle(CellStyle style)
		{
			//Only if the border width is set
			if (m_configuration.BorderWidth > 0)
			{
				//Get the border width
				Size size = new Size(m_configuration.BorderWidth, Unit.Points);
				//Get the border color
				var color = m_configuration.BorderColor.IsEmpty ? System.Drawing.Color.Black : m_configuration.BorderColor;

				//Create a border
				Border border = new Border(size, BorderStyle.Solid, GetColorCode(color));

				//And set it in the cell style
				style.CellProperties.Border = border;
			}
		}

		/// <summary>
		/// Gets a string with the color hexadecimal code
		/// </summary>
		/// <param name="color">The color</param>
		/// <returns>The hexadecimal code of the color</returns>
		private static string GetColorCode(System.Drawing.Color color)
		{
			// Alpha is dropped and each channel is written as two uppercase hex digits. For
			// example, R=255, G=0, B=128 gives "#FF0080".
			return $"#{color.R:X2}{color.G:X2}{color.B:X2}";
		}

		/// <summary>
		/// Gets a cell style used for the table header cells
		/// </summary>
		private CellStyle HeaderCellStyle => m_headerCellStyle ?? (m_headerCellStyle = CreateHeaderCellStyle());

		/// <summary>
		/// Gets a cell style used for the table data cells
		/// </summary>
		private CellStyle DataCellStyle => (m_table.Rows.Count + 1) % 2 != 0 ? OddDataCellStyle : EvenDataCellStyle;

		/// <summary>
		/// Gets a cell style used for the table data cells in odd lines
		/// </summary>
		private CellStyle OddDataCellStyle => m_oddDataCellStyle ?? (m_oddDataCellStyle = CreateDataCellStyle(false));

		/// <summary>
		/// Gets a cell style used for the table data cells in even lines
		/// </summary>
		private CellStyle EvenDataCellStyle => m_evenDataCellStyle ?? (m_evenDataCellStyle = CreateDataCellStyle(true));

		/// <summary>
		/// Gets the print orientation of the document page
		/// </summary>
		private PrintOrientation PrintOrientation => m_configuration.IsLandscapeOrientation ? PrintOrientation.Landscape : PrintOrientation.Portrait;
	}
}
