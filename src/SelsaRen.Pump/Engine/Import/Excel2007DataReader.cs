/*
 * Streams a rectangular area of one worksheet from a DevExpress workbook as records. Each call to
 * ReadValues returns one record, with one value per cell across the area. The area is the
 * configured range, with its end clamped to the current region, or the worksheet's used range when
 * no range is set. The start and end cells and both counts are computed on first use and cached.
 * When ImportByRows is false the area is read transposed, so each sheet column becomes a record,
 * and numeric cells with a date or time format are turned into DateTime or TimeSpan values.
 */
using System;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using DevExpress.Spreadsheet;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class Excel2007DataReader : ImportDataReader
    {
        private readonly ExcelImportConfiguration m_configuration;
        /// <summary>
        /// Zero-based offset of the next record from the start cell, counted in rows when importing
        /// by rows and in columns otherwise; both header skipping and reading advance it.
        /// </summary>
        private int m_rowIndex;
        private readonly Workbook m_workbook = new Workbook();
        private readonly Worksheet m_worksheet;
        private Cell m_startCell;
        private Cell m_endCell;

        /// <summary>
        /// -1 marks a count that has not been computed yet; computed counts are clamped to zero or
        /// more, so the marker cannot collide with a real value.
        /// </summary>
        private int m_outputRowCount = -1;
        private int m_outputColumnCount = -1;

        /// <summary>
        /// The file is loaded and the sheet selected here, so an unreadable file fails at
        /// construction rather than on the first read.
        /// </summary>
        public Excel2007DataReader(DatabaseConnector databaseConnector, ExcelImportConfiguration configuration) : base(databaseConnector, configuration)
        {
            m_configuration = configuration;
            m_workbook.LoadDocument(configuration.ImportFile);
            m_worksheet = m_workbook.Worksheets[configuration.Sheet];
        }

        public override void Dispose()
        {
            m_workbook?.Dispose();
        }

        protected override Task<bool> ReadValuesAsync()
        {
            return Task.FromResult(ReadValues());
        }

        protected override bool ReadValues()
        {
            // A missing sheet or cell collection yields no records instead of an exception.
            if (m_worksheet == null || m_worksheet.Cells == null)
            {
                return false;
            }

            if (OutputColumnCount == 0)
            {
                return false;
            }

            // At most one record is skipped per call, and the header check runs before the end
            // check, so a header at the last offset still ends the data.
            if (IsHeaderRow)
            {
                m_rowIndex++;
            }

            // OutputRowCount is end minus start without +1, so offsets 0 through OutputRowCount
            // are valid; start row 2 and end row 5 give OutputRowCount 3 and four records at
            // offsets 0 to 3.
            if (m_rowIndex >= OutputRowCount + 1)
            {
                return false;
            }

            for (var index = 0; index < OutputColumnCount; index++)
            {
                AddValue(GetCellValue(index));
            }

            m_rowIndex++;

            return true;
        }

        protected override DataConverter CreateDataConverter()
        {
            return new Excel2007DataConverter();
        }

        private object GetCellValue(int columnIndex)
        {
            var cellAddress = GetCellAddress(columnIndex);
            var cell = m_worksheet.Cells[cellAddress.RowIndex, cellAddress.ColumnIndex];

            // Matching is against the cell's exact format string: the current culture's short date
            // pattern plus " HH:mm:ss" gives a DateTime, and "HH:mm:ss" gives the time of day, so
            // 0.25 becomes a TimeSpan of six hours; any other cell returns its CellValue
            // unchanged.
            if (cell.Value.IsNumeric)
            {
                if (cell.Style.NumberFormat == DateTimeFormat)
                {
                    return DateTime.FromOADate((double)cell.Value.ToObject());
                }

                if (cell.Style.NumberFormat == TimeFormat)
                {
                    return DateTime.FromOADate((double)cell.Value.ToObject()).TimeOfDay;
                }
            }

            return cell.Value;
        }

        /// <summary>
        /// When importing by rows, the record offset moves down and columnIndex moves right;
        /// otherwise the two axes swap. With the start at row 2, column 1, offset 4 and columnIndex
        /// 2 give row 6, column 3 by rows, or row 4, column 5 transposed.
        /// </summary>
        private Cell GetCellAddress(int columnIndex)
        {
            if (m_configuration.ImportByRows)
            {
                return m_worksheet.Cells[StartCellAddress.RowIndex + m_rowIndex, StartCellAddress.ColumnIndex + columnIndex];
            }

            return m_worksheet.Cells[StartCellAddress.RowIndex + columnIndex, StartCellAddress.ColumnIndex + m_rowIndex];
        }

        #region Cell addresses

        private Cell GetStartCellAddress()
        {
            // With no configured range, the top-left corner of the used range is the start.
            if (m_configuration.Range == null)
            {
                return m_worksheet.Cells[m_worksheet.GetUsedRange().TopRowIndex, m_worksheet.GetUsedRange().LeftColumnIndex];
            }

            // Any failure resolving the configured reference, including a null result, surfaces as
            // an ApplicationException naming the configured start cell.
            try
            {
                Cell cell = m_worksheet.Cells[m_configuration.Range.StartCell];
                if (cell == null)
                {
                    throw new ApplicationException(string.Format(Resources.InvalidStartCellValue, m_configuration.Range.StartCell));
                }

                return cell;
            }
            catch
            {
                throw new ApplicationException(string.Format(Resources.InvalidStartCellValue, m_configuration.Range.StartCell));
            }
        }

        private Cell GetEndCellAddress()
        {
            if (m_configuration.Range == null)
            {
                return m_worksheet.Cells[m_worksheet.GetUsedRange().BottomRowIndex, m_worksheet.GetUsedRange().RightColumnIndex];
            }

            try
            {
                Cell cell = m_worksheet.Cells[m_configuration.Range.EndCell];
                if (cell == null)
                {
                    throw new ApplicationException(string.Format(Resources.InvalidEndCellValue, m_configuration.Range.EndCell));
                }

                // The configured end is clamped to the bottom-right of the current region of the
                // sheet's cells. For example, an end at row 999 with the region ending at row 40
                // reads only to row 40.
                return m_worksheet.Cells[Math.Min(cell.RowIndex, m_worksheet.Cells.CurrentRegion.BottomRowIndex), Math.Min(cell.ColumnIndex, m_worksheet.Cells.CurrentRegion.RightColumnIndex)];
            }
            catch
            {
                throw new ApplicationException(string.Format(Resources.InvalidEndCellValue, m_configuration.Range.EndCell));
            }
        }

        /// <summary>
        /// Cached after the first lookup, so the range is resolved once per reader and later
        /// configuration changes are not seen.
        /// </summary>
        private Cell StartCellAddress
        {
            get
            {
                if (m_startCell == null)
                {
                    m_startCell = GetStartCellAddress();
                }

                return m_startCell;
            }
        }

        private Cell EndCellAddress
        {
            get
            {
                if (m_endCell == null)
                {
                    m_endCell = GetEndCellAddress();
                }

                return m_endCell;
            }
        }

        #endregion

        #region Row Area calculations

        private int OutputRowCount
        {
            get
            {
                if (m_outputRowCount == -1)
                {
                    // Records run along rows when importing by rows and along columns otherwise; a
                    // reversed range gives 0 rather than a negative count.
                    m_outputRowCount = m_configuration.ImportByRows ? EndCellAddress.RowIndex - StartCellAddress.RowIndex : EndCellAddress.ColumnIndex - StartCellAddress.ColumnIndex;
                    if (m_outputRowCount < 0)
                    {
                        m_outputRowCount = 0;
                    }
                }
                return m_outputRowCount;
            }
        }

        #endregion

        #region Column count calculations

        private int OutputColumnCount
        {
            get
            {
                if (m_outputColumnCount == -1)
                {
                    // Inclusive width of the other axis: start column 1 and end column 4 give four
                    // values per record, and a count of 0 makes ReadValues return nothing.
                    m_outputColumnCount = m_configuration.ImportByRows ? EndCellAddress.ColumnIndex - StartCellAddress.ColumnIndex + 1 : EndCellAddress.RowIndex - StartCellAddress.RowIndex + 1;
                    if (m_outputColumnCount < 0)
                    {
                        m_outputColumnCount = 0;
                    }
                }
                return m_outputColumnCount;
            }
        }

        #endregion

        #region Header calculation

        private bool IsHeaderRow
        {
            get
            {
                // FirstRowInRange treats offset 0 as the header. RowInDocument compares
                // HeaderPosition with the absolute zero-based sheet row, or the column when
                // transposed, so a position before the start cell never matches. Any other header
                // type skips nothing.
                switch (m_configuration.HeaderType)
                {
                    case ExcelHeaderType.FirstRowInRange:
                        return m_rowIndex == 0;

                    case ExcelHeaderType.RowInDocument:
                        int headerPosition = m_configuration.ImportByRows ? StartCellAddress.RowIndex + m_rowIndex : StartCellAddress.ColumnIndex + m_rowIndex;
                        return m_configuration.HeaderPosition == headerPosition;

                    default:
                        return false;
                }
            }
        }

        #endregion

        #region Import formats

        private static string DateTimeFormat
        {
            get
            {
                // Built from the current culture on each access, so the same workbook can yield
                // DateTime values under one culture and raw numbers under another.
                return $"{System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern} {"HH:mm:ss"}";
            }
        }

        private static string TimeFormat
        {
            get
            {
                return "HH:mm:ss";
            }
        }

        #endregion
    }
}
