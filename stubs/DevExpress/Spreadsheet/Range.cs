// A stand-in for DevExpress.Spreadsheet (DevExpress Office File API), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// Rectangular block of cells of a worksheet (zero-based, inclusive bounds), enumerated row by row
    /// </summary>
    public class Range : IEnumerable<Cell>
    {
        private readonly Worksheet m_worksheet;
        private readonly int m_top, m_left, m_bottom, m_right;

        internal Range(Worksheet worksheet, int top, int left, int bottom, int right)
        {
            m_worksheet = worksheet;
            m_top = top;
            m_left = left;
            m_bottom = bottom;
            m_right = right;
        }

        internal Worksheet Worksheet
        {
            get { return m_worksheet; }
        }

        /// <summary>
        /// Index of the first row
        /// </summary>
        public int TopRowIndex
        {
            get { return m_top; }
        }

        /// <summary>
        /// Index of the first column
        /// </summary>
        public int LeftColumnIndex
        {
            get { return m_left; }
        }

        /// <summary>
        /// Index of the last row
        /// </summary>
        public int BottomRowIndex
        {
            get { return m_bottom; }
        }

        /// <summary>
        /// Index of the last column
        /// </summary>
        public int RightColumnIndex
        {
            get { return m_right; }
        }

        /// <summary>
        /// Cell at a row and column counted from the top left corner of the range
        /// </summary>
        public Cell this[int rowOffset, int columnOffset]
        {
            get
            {
                var row = m_top + rowOffset;
                var column = m_left + columnOffset;
                if (row < 0 || column < 0 || row > m_worksheet.MaxRowIndex || column > m_worksheet.MaxColumnIndex)
                {
                    throw new ArgumentOutOfRangeException(nameof(rowOffset), "The cell lies outside the worksheet.");
                }

                return new Cell(m_worksheet, row, column);
            }
        }

        /// <summary>
        /// Non-empty cells of the range, row by row
        /// </summary>
        public IEnumerable<Cell> ExistingCells
        {
            get
            {
                var used = m_worksheet.GetUsedRange();
                if (used == null)
                {
                    yield break;
                }

                for (var row = Math.Max(m_top, used.m_top); row <= Math.Min(m_bottom, used.m_bottom); row++)
                {
                    for (var column = Math.Max(m_left, used.m_left); column <= Math.Min(m_right, used.m_right); column++)
                    {
                        if (!m_worksheet.IsEmpty(row, column))
                        {
                            yield return new Cell(m_worksheet, row, column);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The range grown until it is bordered by empty rows and columns (or the sheet edges), as Ctrl+* selects in Excel
        /// </summary>
        public Range CurrentRegion
        {
            get
            {
                int top = m_top, left = m_left, bottom = m_bottom, right = m_right;
                var grown = true;
                while (grown)
                {
                    grown = false;
                    var outerLeft = Math.Max(left - 1, 0);
                    var outerRight = Math.Min(right + 1, m_worksheet.MaxColumnIndex);
                    if (top > 0 && m_worksheet.HasValues(top - 1, outerLeft, top - 1, outerRight))
                    {
                        top--;
                        grown = true;
                    }
                    if (bottom < m_worksheet.MaxRowIndex && m_worksheet.HasValues(bottom + 1, outerLeft, bottom + 1, outerRight))
                    {
                        bottom++;
                        grown = true;
                    }
                    if (left > 0 && m_worksheet.HasValues(top, left - 1, bottom, left - 1))
                    {
                        left--;
                        grown = true;
                    }
                    if (right < m_worksheet.MaxColumnIndex && m_worksheet.HasValues(top, right + 1, bottom, right + 1))
                    {
                        right++;
                        grown = true;
                    }
                }

                return new Range(m_worksheet, top, left, bottom, right);
            }
        }

        /// <summary>
        /// A1-style reference of the range ("B2" for one cell, "B2:D9" otherwise)
        /// </summary>
        public string GetReferenceA1()
        {
            var first = new CellReference(m_top, m_left).FormatAsString();
            return m_top == m_bottom && m_left == m_right ? first : first + ":" + new CellReference(m_bottom, m_right).FormatAsString();
        }

        /// <inheritdoc />
        public IEnumerator<Cell> GetEnumerator()
        {
            for (var row = m_top; row <= m_bottom; row++)
            {
                for (var column = m_left; column <= m_right; column++)
                {
                    yield return new Cell(m_worksheet, row, column);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// All cells of a worksheet, addressable by A1 reference or by zero-based row and column
    /// </summary>
    public class CellCollection : Range
    {
        private static readonly Regex s_cellReference = new Regex(@"^\$?[A-Za-z]{1,3}\$?[0-9]{1,7}$");

        internal CellCollection(Worksheet worksheet)
            : base(worksheet, 0, 0, worksheet.MaxRowIndex, worksheet.MaxColumnIndex)
        {
        }

        /// <summary>
        /// Cell with the given A1 reference, such as "B7" or "$B$7"
        /// </summary>
        public Cell this[string reference]
        {
            get
            {
                if (reference == null || !s_cellReference.IsMatch(reference.Trim()))
                {
                    throw new ArgumentException("Invalid cell reference: " + reference, nameof(reference));
                }

                var cellReference = new CellReference(reference.Trim().ToUpperInvariant());
                return this[cellReference.Row, cellReference.Col];
            }
        }
    }

    /// <summary>
    /// One cell of a worksheet
    /// </summary>
    public class Cell : Range
    {
        internal Cell(Worksheet worksheet, int rowIndex, int columnIndex)
            : base(worksheet, rowIndex, columnIndex, rowIndex, columnIndex)
        {
        }

        /// <summary>
        /// Zero-based row index
        /// </summary>
        public int RowIndex
        {
            get { return TopRowIndex; }
        }

        /// <summary>
        /// Zero-based column index
        /// </summary>
        public int ColumnIndex
        {
            get { return LeftColumnIndex; }
        }

        /// <summary>
        /// Value of the cell (the calculated result for formulas)
        /// </summary>
        public CellValue Value
        {
            get { return CellValue.FromCell(Worksheet.GetSourceCell(RowIndex, ColumnIndex)); }
        }

        /// <summary>
        /// Formatting of the cell
        /// </summary>
        public Style Style
        {
            get
            {
                var cell = Worksheet.GetSourceCell(RowIndex, ColumnIndex);
                return new Style(cell == null ? "General" : cell.CellStyle.GetDataFormatString());
            }
        }
    }

    /// <summary>
    /// Cell formatting; only the number format is read
    /// </summary>
    public class Style
    {
        private readonly string m_numberFormat;

        internal Style(string numberFormat)
        {
            m_numberFormat = numberFormat;
        }

        /// <summary>
        /// Excel number format string of the cell, such as "General", "0.00" or "dd/mm/yyyy"
        /// </summary>
        public string NumberFormat
        {
            get { return m_numberFormat; }
        }
    }
}
