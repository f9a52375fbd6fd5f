/*
 * Reads a preview of one worksheet through the DevExpress Spreadsheet API into ImportData, filling
 * headers first and then at most ReadDataLimit data rows. The cell block is either the sheet's
 * used range, or the configured start cell to an end cell clamped to that used range.
 * GetOutputRows and GetOutputColumns give zero-based offsets from the start cell. When importing
 * by columns the offsets swap, so each sheet column becomes one output row. ReadHeaders and
 * CheckIsHeaderRow must agree on where the headers are, so that the header line is read once and
 * kept out of the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Core.FormData;
using SelsaRen.Pump.Engine.Configuration;
using DevExpress.Spreadsheet;

namespace SelsaRen.Pump.Core.DataReader
{
	internal sealed class Excel2007DataReader : ImportDataReader
	{
		private readonly string m_sheet;
		private readonly ExcelCellRange m_range;
		private readonly bool m_importByRows;
		private readonly ExcelHeaderType m_headerType;
		/// <summary>
		/// Zero-based sheet row index of the header line, or its column index when importing by
		/// columns.
		/// </summary>
		private readonly uint m_headerPosition;

		public Excel2007DataReader(string importFile, string sheet, ExcelCellRange range, bool importByRows, ExcelHeaderType headerType, uint headerPosition) : base(importFile)
		{
			m_sheet = sheet;
			m_range = range;
			m_importByRows = importByRows;
			m_headerType = headerType;
			m_headerPosition = headerPosition;
		}

		/// <summary>
		/// Load the excel and parse the worksheets
		/// </summary>
		/// <param name="importFile">Excel file to be imported</param>
		/// <returns>List of worksheets with range used</returns>
		public static IEnumerable<ExcelSheet> GetSheets(string importFile)
		{
			// This is an iterator, so the workbook is loaded only when enumeration starts. Sheets
			// without a used range are skipped.
			Workbook workbook = new Workbook();
			workbook.LoadDocument(importFile);
			foreach (Worksheet worksheet in workbook.Worksheets)
			{
				if (null != worksheet.GetUsedRange())
				{
					yield return new ExcelSheet(worksheet.Name,
						worksheet.GetUsedRange().ExistingCells.First().GetReferenceA1().ToString(),
						worksheet.GetUsedRange().ExistingCells.Last().GetReferenceA1().ToString());
				}
			}
		}

		public override Task<ImportData> ReadAsync()
		{
			ImportData importData = new ImportData();
			Workbook workbook = new Workbook();
			workbook.LoadDocument(ImportFilePath);
			Worksheet worksheet = workbook.Worksheets[m_sheet];
			if (worksheet != null && worksheet.GetUsedRange() != null)
			{
				// Without a configured range, the whole used range is read.
				Cell startCellAddress = m_range == null ? worksheet.GetUsedRange().First() : worksheet.Cells[m_range.StartCell];
				Cell endCellAddress = null;
				if (m_range == null)
				{
					endCellAddress = worksheet.GetUsedRange().Last();
				}
				else
				{
					Cell range = worksheet.Cells[m_range.EndCell];
					// The end cell is clamped to the used range on each axis separately. For
					// example, a range ending at J100 on a sheet used up to F20 ends at F20 (row
					// index 19, column index 5).
					endCellAddress = worksheet[Math.Min(range.RowIndex, worksheet.GetUsedRange().Last().RowIndex), Math.Min(range.ColumnIndex, worksheet.GetUsedRange().Last().ColumnIndex)];
				}

				// read headers
				ReadHeaders(worksheet, startCellAddress, endCellAddress, importData);

				foreach (int outputRow in GetOutputRows(startCellAddress, endCellAddress))
				{
					// The header line is skipped before the count check, so it does not use up one
					// of the ReadDataLimit rows.
					if (CheckIsHeaderRow(startCellAddress, outputRow))
						continue; // skip row with headers - already read it

					List<string> rowValues = new List<string>();

					foreach (int outputColumn in GetOutputColumns(startCellAddress, endCellAddress))
					{
						Cell readCellAddress = null;
						// By rows, offsets r and c map to sheet cell (start row + r, start column
						// + c); by columns they swap to (start row + c, start column + r).
						if (m_importByRows)
							readCellAddress = worksheet.Cells[startCellAddress.RowIndex + outputRow, startCellAddress.ColumnIndex + outputColumn];
						else
							readCellAddress = worksheet.Cells[startCellAddress.RowIndex + outputColumn, startCellAddress.ColumnIndex + outputRow];

						// Both branches convert values the same way, with numbers and dates
						// formatted in the current culture. Empty and error cells add an empty
						// string so that a blank does not shift the later columns.
						if (m_importByRows)
						{
							Cell cell = worksheet.Cells[readCellAddress.RowIndex, readCellAddress.ColumnIndex];
							if (cell.Value.IsText)
							{
								rowValues.Add(cell.Value.TextValue);
							}
							if (cell.Value.IsNumeric)
							{
								rowValues.Add(cell.Value.NumericValue.ToString());
							}
							if (cell.Value.IsDateTime)
							{
								rowValues.Add(cell.Value.DateTimeValue.ToString());
							}
							if (cell.Value.IsBoolean)
							{
								rowValues.Add(cell.Value.BooleanValue.ToString());
							}
							if (cell.Value.IsEmpty || cell.Value.IsError)
							{
								rowValues.Add(string.Empty);
							}
						}
						else
						{
							Cell cell = worksheet.Cells[readCellAddress.RowIndex, readCellAddress.ColumnIndex];
							if (cell.Value.IsText)
							{
								rowValues.Add(cell.Value.TextValue);
							}
							if (cell.Value.IsNumeric)
							{
								rowValues.Add(cell.Value.NumericValue.ToString());
							}
							if (cell.Value.IsDateTime)
							{
								rowValues.Add(cell.Value.DateTimeValue.ToString());
							}
							if (cell.Value.IsBoolean)
							{
								rowValues.Add(cell.Value.BooleanValue.ToString());
							}
							if (cell.Value.IsEmpty || cell.Value.IsError)
							{
								rowValues.Add(string.Empty);
							}
						}
					}

					importData.AddDataRow(rowValues);

					// read only 10 first rows
					if (importData.DataRows.Count == ReadDataLimit) break;
				}
			}

			return Task.FromResult(importData);
		}

		private IEnumerable<int> GetOutputRows(Cell startCellAddress, Cell endCellAddress)
		{
			// The count along the read direction is end minus start plus one, so start row 4 and
			// end row 9 give offsets 0 to 5. A negative count, from an end before the start,
			// becomes an empty sequence.
			var outputRowsCount = (m_importByRows ? endCellAddress.RowIndex - startCellAddress.RowIndex : endCellAddress.ColumnIndex - startCellAddress.ColumnIndex) + 1;
			if(outputRowsCount < 0) outputRowsCount = 0;
			return Enumerable.Range(0, outputRowsCount);
		}

		private IEnumerable<int> GetOutputColumns(Cell startCellAddress, Cell endCellAddress)
		{
			var outputColumnsCount = (m_importByRows ? endCellAddress.ColumnIndex - startCellAddress.ColumnIndex : endCellAddress.RowIndex - startCellAddress.RowIndex) + 1;
			if(outputColumnsCount < 0) outputColumnsCount = 0;
			return Enumerable.Range(0, outputColumnsCount);
		}

		private void ReadHeaders(Worksheet worksheet, Cell startCellAddress, Cell endCellAddress, ImportData importData)
		{
			// A value of -1 means there is no header line, and generated names are used instead.
			var headersOutputRow = -1;
			var headersOutputColumn = -1;

			switch (m_headerType)
			{
				case ExcelHeaderType.FirstRowInRange:
					// The start cell's own row (or column) is used here as an absolute sheet
					// index.
					if(m_importByRows)
						headersOutputRow = Convert.ToInt32(startCellAddress.RowIndex);
					else
						headersOutputColumn = Convert.ToInt32(startCellAddress.ColumnIndex);
					break;
				case ExcelHeaderType.RowInDocument:
					if(m_importByRows)
						headersOutputRow = Convert.ToInt32(m_headerPosition);
					else
						headersOutputColumn = Convert.ToInt32(m_headerPosition);
					break;
			}

			if (m_importByRows)
			{
				for (var col = startCellAddress.ColumnIndex; col <= endCellAddress.ColumnIndex; col++)
				{
					// Without a header line, names come from the absolute index, so a block
					// starting in column C gives Column 2, Column 3 and so on.
					if (headersOutputRow < 0)
						importData.AddHeader($"Column {col}");
					else
					{
						Cell readCellAddress = worksheet.Cells[headersOutputRow, col];
						importData.AddHeader(readCellAddress.Value.TextValue);
					}
				}
			}
			else
			{
				for (var row = startCellAddress.RowIndex; row <= endCellAddress.RowIndex; row++)
				{
					if (headersOutputColumn < 0)
						importData.AddHeader($"Column {row}");
					else
					{
						Cell readCellAddress = worksheet.Cells[row, headersOutputColumn];
						importData.AddHeader(readCellAddress.Value.TextValue);
					}
				}
			}
		}

		/// <summary>
		/// For a header type other than None and FirstRowInRange, the absolute index is compared
		/// with m_headerPosition. With the block starting at row index 2 and a header position of
		/// 3, output row 1 is skipped.
		/// </summary>
		private bool CheckIsHeaderRow(Cell startCellAddress, int outputRow)
		{
			if (m_headerType == ExcelHeaderType.None)
				return false;

			if (m_headerType == ExcelHeaderType.FirstRowInRange)
				return outputRow == 0;

			// specific row was selected
			if(m_importByRows)
				return m_headerPosition == (uint)startCellAddress.RowIndex + outputRow;
			else
				return m_headerPosition == (uint)startCellAddress.ColumnIndex + outputRow;
		}
	}
}
