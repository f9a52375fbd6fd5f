/*
 * Writes the rows of the current export source into one table inside a DevExpress rich-edit
 * document and saves it as a doc, docx, rtf or pdf file chosen by the configured version.
 * BeginExportTableDataAsync creates the server, the document and a one-row table, and writes the
 * column names into that row when a header is wanted. ExportDataRecordAsync adds one row per
 * record through CreateRow. EndExportTableDataAsync applies page size, orientation, margins,
 * header and footer to each section and then saves. The server, document, table and firstRowFilled
 * fields are shared by these steps, so the begin step must run before any record or the end step.
 */
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace SelsaRen.Pump.Engine.Export
{
	/// <summary>
	/// Table data exporter allowing to export table data into Word format.
	/// </summary>
	internal sealed class WordDataExporter : DataExporter
	{
		/// <summary>
		/// Created in BeginExportTableDataAsync and disposed in ReleaseExportTableDataResources; it
		/// owns the document being filled.
		/// </summary>
		private RichEditDocumentServer server;
		private Document document;

		private readonly WordExportConfiguration m_configuration;
		private Table table;
		/// <summary>
		/// True once the table's existing first row is occupied, either by the header or by the
		/// first record, so that later records append new rows.
		/// </summary>
		private bool firstRowFilled;

		/// <summary>
		/// Table data exporter allowing to export table data into Word format.
		/// </summary>
		/// <param name="databaseConnector">Database connector instance used to access database.</param>
		/// <param name="configuration">Word export configuration containing export details.</param>
		public WordDataExporter(
			SelsaRen.Pump.Engine.Database.DatabaseConnector databaseConnector,
			WordExportConfiguration configuration)
			: base(databaseConnector)
		{
			this.m_configuration = configuration;
		}

		protected override async Task BeginExportTableDataAsync()
		{
			// The base step runs first; the table below is sized from CurrentTable.Columns.Count,
			// so the current table's columns must already be known here.
			await base.BeginExportTableDataAsync().ConfigureAwait(false);

			server = new RichEditDocumentServer();
			document = server.Document;

			//Creating the table in document
			table = document.Tables.Create(document.Range.Start, 1, CurrentTable.Columns.Count);
			// A fixed layout with a preferred width of 5000 fiftieths of a percent makes the table
			// span 100% of the text width.
			table.TableLayout = TableLayoutType.Fixed;
			table.PreferredWidth = 5000f;
			table.PreferredWidthType = WidthType.FiftiethsOfPercent;
			// The table starts with one row. With a header, that row is taken by column names and
			// the first record must append; without one, the first record fills it.
			firstRowFilled = m_configuration.IncludeHeader;

			SetBorderStyle();

			if (m_configuration.IncludeHeader)
			{
				var tableHeader = table.FirstRow;
				int indx = 0;
				foreach (var column in CurrentTable.Columns)
				{
					// Header cells follow the order of CurrentTable.Columns, so cell index matches
					// each column's Index in the data rows.
					document.InsertText(table[0, indx].Range.Start, column.Name);
					var cell = table[0, indx];
					SetHeaderCellStyle(cell);
					indx++;
				}
				// The header row range gets a bookmark so that it can be located in the saved
				// document by name.
				document.Bookmarks.Create(tableHeader.Range, "tableHeader");
			}
		}

		protected override Task ExportDataRecordAsync()
		{
			CreateRow();
			// Row creation runs synchronously, so an already completed task is returned.
			return Task.Delay(0);
		}

		protected override async Task EndExportTableDataAsync()
		{
			await base.EndExportTableDataAsync().ConfigureAwait(false);

			try
			{
				// Page settings are applied to every section just before saving, after all rows
				// have been added.
				for (int i = 0; i < document.Sections.Count; i++)
				{
					SetPageSettings(document.Sections[i]);
				}

				if (m_configuration.Version == WordVersion.Word2003)
				{
					// Each Word version selects one save format; PDF goes through the server's own
					// export instead of SaveDocument.
					document.SaveDocument(this.ExportFilePath, DocumentFormat.Doc);
				}

				if (m_configuration.Version == WordVersion.Word2007)
				{
					document.SaveDocument(this.ExportFilePath, DocumentFormat.OpenXml);
				}

				if (m_configuration.Version == WordVersion.Rtf)
				{
					document.SaveDocument(this.ExportFilePath, DocumentFormat.Rtf);
				}

                if (m_configuration.Version == WordVersion.Pdf)
                {
                    server.ExportToPdf(this.ExportFilePath);
                }
			}
			catch (System.Exception e)
			{
				// A failure whose message is exactly this text is reported as too many export
				// columns; any other failure becomes a general file-creation error naming the file
				// and directory, with the original exception kept as the inner one.
				if (e.Message == "Not supported more than 63 cells.")
				{
					throw new System.ApplicationException(Resources.TooManyExportColumns, e);
				}
				else
				{
					throw new System.ApplicationException(
						string.Format(Resources.CreateExportFileError, ExportFileName, Configuration.ExportDirectory), e);
				}
			}
		}

		protected override void ReleaseExportTableDataResources()
		{
			base.ReleaseExportTableDataResources();
			// Disposing the server releases the document and table built in
			// BeginExportTableDataAsync.
			server.Dispose();
		}

		protected override ExportConfiguration Configuration
		{
			get
			{
				return m_configuration;
			}
		}

		/// <summary>
		/// The default formats for integer, float, currency, date, date-time, time, boolean and
		/// null values come straight from the Word configuration.
		/// </summary>
		protected override ExportDataFormats DefaultDataFormats => CreateDataFormats(m_configuration.Integer, m_configuration.Float,
			m_configuration.Currency, m_configuration.Date, m_configuration.DateTime, m_configuration.Time, m_configuration.Boolean, m_configuration.Null);

		protected override string ExportFileExtension
		{
			get
			{
				var extension = string.Empty;
				// The extension follows the same version checks as the save step, so docx pairs
				// with OpenXml and pdf with the PDF export.
				if (m_configuration.Version == WordVersion.Word2003)
				{
					extension = "doc";
				}

				if (m_configuration.Version == WordVersion.Word2007)
				{
					extension = "docx";
				}

				if (m_configuration.Version == WordVersion.Rtf)
				{
					extension = "rtf";
				}

                if (m_configuration.Version == WordVersion.Pdf)
                {
                    extension = "pdf";
                }

                return extension;
			}
		}

		private void SetBorderStyle()
		{
			// All four outer borders and both inside borders get the same single line style and
			// the configured width.
			table.Style.TableBorders.Bottom.LineStyle = TableBorderLineStyle.Single;
			table.Style.TableBorders.Top.LineStyle = TableBorderLineStyle.Single;
			table.Style.TableBorders.Left.LineStyle = TableBorderLineStyle.Single;
			table.Style.TableBorders.Right.LineStyle = TableBorderLineStyle.Single;
			table.Style.TableBorders.InsideHorizontalBorder.LineStyle = TableBorderLineStyle.Single;
			table.Style.TableBorders.InsideVerticalBorder.LineStyle = TableBorderLineStyle.Single;

			table.Style.TableBorders.Bottom.LineThickness = m_configuration.BorderWidth;
			table.Style.TableBorders.Top.LineThickness = m_configuration.BorderWidth;
			table.Style.TableBorders.Left.LineThickness = m_configuration.BorderWidth;
			table.Style.TableBorders.Right.LineThickness = m_configuration.BorderWidth;
			table.Style.TableBorders.InsideHorizontalBorder.LineThickness = m_configuration.BorderWidth;
			table.Style.TableBorders.InsideVerticalBorder.LineThickness = m_configuration.BorderWidth;

			// An empty border color leaves the library's default line color in place.
			if (!m_configuration.BorderColor.IsEmpty)
			{
				table.Style.TableBorders.Bottom.LineColor = m_configuration.BorderColor;
				table.Style.TableBorders.Top.LineColor = m_configuration.BorderColor;
				table.Style.TableBorders.Left.LineColor = m_configuration.BorderColor;
				table.Style.TableBorders.Right.LineColor = m_configuration.BorderColor;
				table.Style.TableBorders.InsideHorizontalBorder.LineColor = m_configuration.BorderColor;
				table.Style.TableBorders.InsideVerticalBorder.LineColor = m_configuration.BorderColor;
			}
		}

		private void CreateRow()
		{
			try
			{
				// Updates are batched while a row is built; the finally block ends the batch even
				// when inserting a value throws.
				table.BeginUpdate();

				// Either reuses the table's initial row or appends a new one, depending on
				// firstRowFilled; it is then set so every later record appends.
				TableRow lastRow = firstRowFilled ? table.Rows.Append() : table.FirstRow;
				firstRowFilled = true;

				foreach (var column in CurrentTable.Columns)
				{
					// Column.Index is the column's position among the non-hidden columns, so it
					// addresses the matching cell in the row.
					var cell = lastRow[column.Index];

					//Set font and back color for column
					SetDataRowCellStyle(cell);

					//Insert the column value in 1 line, to prevent inserting the same value
					//more than 4 times, because the Word inserts empty values in the fields
					document.InsertSingleLineText(cell.Range.Start, GetFormattedDataRecordValue(column));
				}
			}
			finally
			{
				table.EndUpdate();
			}
		}

		private void SetHeaderCellStyle(TableCell cell)
		{
			//Set column's header style
			CharacterProperties cp = document.BeginUpdateCharacters(cell.Range);

			// Each header setting is applied only when configured: an empty color or a null font
			// keeps the document default.
			if (!m_configuration.HeaderForegroundColor.IsEmpty)
			{
				cp.ForeColor = m_configuration.HeaderForegroundColor;
			}

			if (!m_configuration.HeaderBackgroundColor.IsEmpty)
			{
				cell.BackgroundColor = m_configuration.HeaderBackgroundColor;
			}

			if (m_configuration.HeaderFont != null)
			{
				if (!string.IsNullOrEmpty(m_configuration.HeaderFont.Name))
				{
					cp.FontName = m_configuration.HeaderFont.Name;
				}

				// Bold and italic are always overwritten from the font, while underline is only
				// switched on, never cleared.
				cp.Bold = m_configuration.HeaderFont.IsBold;
				cp.Italic = m_configuration.HeaderFont.IsItalic;

				if (m_configuration.HeaderFont.IsUnderlined)
				{
					cp.Underline = UnderlineType.Single;
				}

				cp.FontSize = (float)m_configuration.HeaderFont.Size;
			}

			document.EndUpdateCharacters(cp);
		}

		private void SetDataRowCellStyle(TableCell cell)
		{
			// Parity counts data rows only, so the header row is subtracted when present. For
			// example, with a header, the first record makes 2 rows, giving 1 (odd style), and the
			// second makes 3, giving 2 (even style); without a header the first record leaves 1
			// row, also odd.
			CharacterProperties cp = document.BeginUpdateCharacters(cell.Range);

			//Even row or odd row ?
			if (((true == m_configuration.IncludeHeader) ? table.Rows.Count - 1 : table.Rows.Count) % 2 == 0)
			{
				//Set even row cell style
				if (!m_configuration.EvenDataRowForegroundColor.IsEmpty)
				{
					cp.ForeColor = m_configuration.EvenDataRowForegroundColor;
				}

				if (!m_configuration.EvenDataRowBackgroundColor.IsEmpty)
				{
					cell.BackgroundColor = m_configuration.EvenDataRowBackgroundColor;
				}

				if (m_configuration.EvenDataRowFont != null)
				{
					if (!string.IsNullOrEmpty(m_configuration.EvenDataRowFont.Name))
					{
						cp.FontName = m_configuration.EvenDataRowFont.Name;
					}

					cp.Bold = m_configuration.EvenDataRowFont.IsBold;
					cp.Italic = m_configuration.EvenDataRowFont.IsItalic;

					if (m_configuration.EvenDataRowFont.IsUnderlined)
					{
						cp.Underline = UnderlineType.Single;
					}

					cp.FontSize = (float)m_configuration.EvenDataRowFont.Size;
				}
			}
			else
			{
				//Set odd row cell style
				if (!m_configuration.OddDataRowForegroundColor.IsEmpty)
				{
					cp.ForeColor = m_configuration.OddDataRowForegroundColor;
				}

				if (!m_configuration.OddDataRowBackgroundColor.IsEmpty)
				{
					cell.BackgroundColor = m_configuration.OddDataRowBackgroundColor;
				}

				if (m_configuration.OddDataRowFont != null)
				{
					if (!string.IsNullOrEmpty(m_configuration.OddDataRowFont.Name))
					{
						cp.FontName = m_configuration.OddDataRowFont.Name;
					}

					cp.Bold = m_configuration.OddDataRowFont.IsBold;
					cp.Italic = m_configuration.OddDataRowFont.IsItalic;

					if (m_configuration.OddDataRowFont.IsUnderlined)
					{
						cp.Underline = UnderlineType.Single;
					}

					cp.FontSize = (float)m_configuration.OddDataRowFont.Size;
				}
			}

			document.EndUpdateCharacters(cp);
		}

		/// <summary>
		/// Set page orientation, size and margins.
		/// </summary>
		/// <param name="section">Section where the page is located.</param>
		private void SetPageSettings(Section section)
		{
			// Page size is set before orientation, so the landscape flag is applied to the chosen
			// paper kind.
			SetPageSize(section);
			SetOrientation(section);
			SetMargins(section);
			SetHeader(section);
			SetFooter(section);
		}

		/// <summary>
		/// Sets page size.
		/// </summary>
		/// <param name="section">Section where the page is located.</param>
		private void SetPageSize(Section section)
		{
			// A page size outside these five cases leaves the section's paper kind unchanged.
			switch (m_configuration.PageSize)
			{
				case PageSize.A3:
					section.Page.PaperKind = PaperKind.A3;
					break;

				case PageSize.A4:
					section.Page.PaperKind = PaperKind.A4;
					break;

				case PageSize.Executive:
					section.Page.PaperKind = PaperKind.Executive;
					break;

				case PageSize.Legal:
					section.Page.PaperKind = PaperKind.Legal;
					break;

				case PageSize.Letter:
					section.Page.PaperKind = PaperKind.Letter;
					break;
			}
		}

		/// <summary>
		/// Sets page orientation.
		/// </summary>
		/// <param name="section">Section where the page is located.</param>
		private void SetOrientation(Section section)
		{
			// The section is always set explicitly, so portrait is forced whenever landscape is
			// not configured.
			if (m_configuration.IsLandscapeOrientation)
			{
				section.Page.Landscape = true;
			}
			else
			{
				section.Page.Landscape = false ;
			}
		}

		/// <summary>
		///  Sets page margins.
		/// </summary>
		/// <param name="section">Section where the page is located.</param>
		private void SetMargins(Section section)
		{
			// Each configured margin is multiplied by 0.72 before it is assigned; for example, a
			// left margin of 100 becomes 72. With no margins configured, the section keeps its
			// defaults.
			if (m_configuration.Margins != null)
			{
				document.BeginUpdate();
				section.Margins.Left = m_configuration.Margins.Left * 0.72f;
				section.Margins.Right = m_configuration.Margins.Right * 0.72f;
				section.Margins.Top = m_configuration.Margins.Top * 0.72f;
				section.Margins.Bottom = m_configuration.Margins.Bottom * 0.72f;
				document.EndUpdate();
			}
		}

		/// <summary>
		/// Change page header format.
		/// </summary>
		/// <param name="section">Section where the page is located.</param>
		private void SetHeader(Section section)
		{
			if (!string.IsNullOrEmpty(m_configuration.Header))
			{
				for (int i = 0; i < document.Sections.Count; i++)
				{
					ChangeSectionHeader(section);
				}
			}
		}

		/// <summary>
		/// Replaces the text in the section header.
		/// </summary>
		/// <param name="section">Section where the header is inserted.</param>
		private void ChangeSectionHeader(Section section)
		{
			// The header edit is bracketed by BeginUpdateHeader and EndUpdateHeader; clearing its
			// range first leaves only the configured text, which is then centered.
			SubDocument headerDoc = section.BeginUpdateHeader();

			//Delete existing header before inserting.
			headerDoc.Delete(headerDoc.Range);
			headerDoc.InsertText(headerDoc.Range.Start, m_configuration.Header);
			ParagraphProperties pp = headerDoc.BeginUpdateParagraphs(headerDoc.Range);
			pp.Alignment = ParagraphAlignment.Center;
			headerDoc.EndUpdateParagraphs(pp);
			section.EndUpdateHeader(headerDoc);
		}

		/// <summary>
		/// Change page footer format.
		/// </summary>
		/// <param name="section">Section where the page is located.</param>
		private void SetFooter(Section section)
		{
			// A null or empty footer leaves the section footer untouched.
			if (!string.IsNullOrEmpty(m_configuration.Footer))
			{
				ChangeSectionFooter(section);
			}
		}

		/// <summary>
		/// Replaces the text in the section footer.
		/// </summary>
		/// <param name="section">Section where the footer is inserted.</param>
		private void ChangeSectionFooter(Section section)
		{
			// Like the header, the footer is cleared, filled with the configured text and centered
			// inside one BeginUpdateFooter and EndUpdateFooter pair.
			SubDocument footerDoc = section.BeginUpdateFooter();

			//Delete existing footer before inserting.
			footerDoc.Delete(footerDoc.Range);
			footerDoc.InsertText(footerDoc.Range.Start, m_configuration.Footer);
			ParagraphProperties pp = footerDoc.BeginUpdateParagraphs(footerDoc.Range);
			pp.Alignment = ParagraphAlignment.Center;
			footerDoc.EndUpdateParagraphs(pp);
			section.EndUpdateFooter(footerDoc);
		}
	}
}
