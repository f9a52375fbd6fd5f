// A stand-in for DevExpress.Spreadsheet (DevExpress Office File API), written for this project.
using System;
using NPOI.SS.UserModel;

namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// One sheet of a <see cref="Workbook"/>, answering from the NPOI sheet it wraps
    /// </summary>
    public class Worksheet
    {
        private readonly ISheet m_sheet;
        private readonly CellCollection m_cells;
        private bool m_usedRangeKnown;
        private int m_usedTop, m_usedLeft, m_usedBottom, m_usedRight;

        internal Worksheet(ISheet sheet)
        {
            m_sheet = sheet;
            m_cells = new CellCollection(this);
        }

        /// <summary>
        /// Name shown on the sheet tab
        /// </summary>
        public string Name
        {
            get { return m_sheet.SheetName; }
        }

        /// <summary>
        /// All cells of the sheet
        /// </summary>
        public CellCollection Cells
        {
            get { return m_cells; }
        }

        /// <summary>
        /// Cell at the zero-based row and column
        /// </summary>
        public Cell this[int rowIndex, int columnIndex]
        {
            get { return m_cells[rowIndex, columnIndex]; }
        }

        /// <summary>
        /// Smallest range holding every non-empty cell, or null when the sheet has none
        /// </summary>
        public Range GetUsedRange()
        {
            return HasUsedRange ? new Range(this, m_usedTop, m_usedLeft, m_usedBottom, m_usedRight) : null;
        }

        internal int MaxRowIndex
        {
            get { return m_sheet.Workbook.SpreadsheetVersion.LastRowIndex; }
        }

        internal int MaxColumnIndex
        {
            get { return m_sheet.Workbook.SpreadsheetVersion.LastColumnIndex; }
        }

        internal ICell GetSourceCell(int rowIndex, int columnIndex)
        {
            return m_sheet.GetRow(rowIndex)?.GetCell(columnIndex);
        }

        internal bool IsEmpty(int rowIndex, int columnIndex)
        {
            return IsEmpty(GetSourceCell(rowIndex, columnIndex));
        }

        /// <summary>
        /// Tells whether any cell of the block is non-empty, looking only inside the used range
        /// </summary>
        internal bool HasValues(int top, int left, int bottom, int right)
        {
            if (!HasUsedRange)
            {
                return false;
            }

            for (var row = Math.Max(top, m_usedTop); row <= Math.Min(bottom, m_usedBottom); row++)
            {
                for (var column = Math.Max(left, m_usedLeft); column <= Math.Min(right, m_usedRight); column++)
                {
                    if (!IsEmpty(row, column))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool HasUsedRange
        {
            get
            {
                if (!m_usedRangeKnown)
                {
                    FindUsedRange();
                }

                return m_usedBottom >= 0;
            }
        }

        private void FindUsedRange()
        {
            m_usedTop = m_usedLeft = int.MaxValue;
            m_usedBottom = m_usedRight = -1;
            var rows = m_sheet.GetRowEnumerator();
            while (rows.MoveNext())
            {
                foreach (var cell in ((IRow)rows.Current).Cells)
                {
                    if (!IsEmpty(cell))
                    {
                        m_usedTop = Math.Min(m_usedTop, cell.RowIndex);
                        m_usedBottom = Math.Max(m_usedBottom, cell.RowIndex);
                        m_usedLeft = Math.Min(m_usedLeft, cell.ColumnIndex);
                        m_usedRight = Math.Max(m_usedRight, cell.ColumnIndex);
                    }
                }
            }

            m_usedRangeKnown = true;
        }

        private static bool IsEmpty(ICell cell)
        {
            return cell == null || cell.CellType == CellType.Blank || (cell.CellType == CellType.String && string.IsNullOrEmpty(cell.StringCellValue));
        }
    }
}
