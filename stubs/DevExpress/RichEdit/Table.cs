// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// Top-level tables of a document in document order
    /// </summary>
    public class TableCollection
    {
        private readonly Document m_document;

        internal TableCollection(Document document)
        {
            m_document = document;
        }

        /// <summary>
        /// Number of tables
        /// </summary>
        public int Count
        {
            get { return m_document.Blocks.OfType<Table>().Count(); }
        }

        /// <summary>
        /// Table at an index
        /// </summary>
        public Table this[int index]
        {
            get { return m_document.Blocks.OfType<Table>().ElementAt(index); }
        }

        /// <summary>
        /// Inserts a table at a position of the document body, splitting the paragraph there when needed
        /// </summary>
        /// <param name="position">Where the table goes; at a paragraph start the table goes before the paragraph</param>
        /// <param name="rowCount">Number of rows</param>
        /// <param name="columnCount">Number of columns</param>
        public Table Create(DocumentPosition position, int rowCount, int columnCount)
        {
            var paragraph = position.Paragraph;
            if (paragraph.Owner != m_document)
            {
                throw new ArgumentException("The position belongs to another document.", nameof(position));
            }
            if (paragraph.Cell != null)
            {
                throw new NotImplementedException("Tables inside table cells are not supported by this stand-in.");
            }
            if (rowCount < 1 || columnCount < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(rowCount), "A table needs at least one row and one column.");
            }

            var index = m_document.Blocks.IndexOf(paragraph);
            if (position.Offset > 0)
            {
                // The tail of the paragraph moves to a new paragraph after the table
                var tail = new Paragraph(m_document, null) { Alignment = paragraph.Alignment };
                tail.Text.Append(paragraph.Text.ToString(position.Offset, paragraph.Text.Length - position.Offset));
                paragraph.Text.Length = position.Offset;
                m_document.Blocks.Insert(index + 1, tail);
                index++;
            }

            var table = new Table(m_document, rowCount, columnCount);
            m_document.Blocks.Insert(index, table);
            return table;
        }
    }

    /// <summary>
    /// Table of a document; every cell holds one paragraph
    /// </summary>
    public class Table
    {
        private readonly Document m_document;
        private readonly TableRowCollection m_rows;
        private readonly TableStyle m_style = new TableStyle();

        internal Table(Document document, int rowCount, int columnCount)
        {
            m_document = document;
            m_rows = new TableRowCollection(this);
            for (var index = 0; index < rowCount; index++)
            {
                m_rows.Add(columnCount);
            }
        }

        internal Document Document
        {
            get { return m_document; }
        }

        /// <summary>
        /// Rows of the table
        /// </summary>
        public TableRowCollection Rows
        {
            get { return m_rows; }
        }

        /// <summary>
        /// First row
        /// </summary>
        public TableRow FirstRow
        {
            get { return m_rows[0]; }
        }

        /// <summary>
        /// Cell at a row and column index
        /// </summary>
        public TableCell this[int rowIndex, int columnIndex]
        {
            get { return m_rows[rowIndex][columnIndex]; }
        }

        /// <summary>
        /// Whether column widths are fixed or fitted to the content
        /// </summary>
        public TableLayoutType TableLayout { get; set; }

        /// <summary>
        /// Preferred table width in the unit of <see cref="PreferredWidthType"/> (points for Fixed)
        /// </summary>
        public float PreferredWidth { get; set; }

        /// <summary>
        /// Unit of <see cref="PreferredWidth"/>; Auto and None take the full text width
        /// </summary>
        public WidthType PreferredWidthType { get; set; } = WidthType.Auto;

        /// <summary>
        /// Table formatting (borders)
        /// </summary>
        public TableStyle Style
        {
            get { return m_style; }
        }

        /// <summary>
        /// Starts a batch of changes (changes apply at once, so nothing is deferred)
        /// </summary>
        public void BeginUpdate()
        {
        }

        /// <summary>
        /// Ends a batch of changes
        /// </summary>
        public void EndUpdate()
        {
        }

        /// <summary>
        /// Width of the table in points for a text width in points
        /// </summary>
        internal float GetWidth(float textWidth)
        {
            switch (PreferredWidthType)
            {
                case WidthType.FiftiethsOfPercent:
                    return PreferredWidth > 0 ? textWidth * PreferredWidth / 5000f : textWidth;
                case WidthType.Fixed:
                    return PreferredWidth > 0 ? PreferredWidth : textWidth;
                default:
                    return textWidth;
            }
        }

        /// <summary>
        /// Border drawn on one side of a cell: outer borders at the table edges, inside borders between cells
        /// </summary>
        internal TableBorder GetCellBorder(TableCell cell, char side)
        {
            var borders = m_style.TableBorders;
            switch (side)
            {
                case 't':
                    return cell.Row.IsFirst ? borders.Top : borders.InsideHorizontalBorder;
                case 'b':
                    return cell.Row.IsLast ? borders.Bottom : borders.InsideHorizontalBorder;
                case 'l':
                    return cell.Index == 0 ? borders.Left : borders.InsideVerticalBorder;
                default:
                    return cell.Index == cell.Row.Cells.Count - 1 ? borders.Right : borders.InsideVerticalBorder;
            }
        }
    }

    /// <summary>
    /// Rows of a table
    /// </summary>
    public class TableRowCollection : IEnumerable<TableRow>
    {
        private readonly Table m_table;
        private readonly List<TableRow> m_rows = new List<TableRow>();

        internal TableRowCollection(Table table)
        {
            m_table = table;
        }

        /// <summary>
        /// Number of rows
        /// </summary>
        public int Count
        {
            get { return m_rows.Count; }
        }

        /// <summary>
        /// Row at an index
        /// </summary>
        public TableRow this[int index]
        {
            get { return m_rows[index]; }
        }

        /// <summary>
        /// Appends an empty row with as many cells as the last row
        /// </summary>
        public TableRow Append()
        {
            return Add(m_rows[m_rows.Count - 1].Cells.Count);
        }

        internal TableRow Add(int cellCount)
        {
            var row = new TableRow(m_table, m_rows.Count, cellCount);
            m_rows.Add(row);
            return row;
        }

        /// <inheritdoc />
        public IEnumerator<TableRow> GetEnumerator()
        {
            return m_rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Row of a table
    /// </summary>
    public class TableRow
    {
        private readonly Table m_table;
        private readonly int m_index;
        private readonly TableCellCollection m_cells = new TableCellCollection();

        internal TableRow(Table table, int index, int cellCount)
        {
            m_table = table;
            m_index = index;
            for (var cellIndex = 0; cellIndex < cellCount; cellIndex++)
            {
                m_cells.Add(new TableCell(this, cellIndex));
            }
        }

        internal Table Table
        {
            get { return m_table; }
        }

        internal int Index
        {
            get { return m_index; }
        }

        /// <summary>
        /// True for the first row of the table
        /// </summary>
        public bool IsFirst
        {
            get { return m_index == 0; }
        }

        internal bool IsLast
        {
            get { return m_index == m_table.Rows.Count - 1; }
        }

        /// <summary>
        /// Cells of the row
        /// </summary>
        public TableCellCollection Cells
        {
            get { return m_cells; }
        }

        /// <summary>
        /// Cell at an index
        /// </summary>
        public TableCell this[int index]
        {
            get { return m_cells[index]; }
        }

        /// <summary>
        /// Range from the first to the last cell of the row
        /// </summary>
        public DocumentRange Range
        {
            get
            {
                var last = m_cells[m_cells.Count - 1].Paragraph;
                return new DocumentRange(m_cells[0].Paragraph, 0, last, last.Text.Length);
            }
        }
    }

    /// <summary>
    /// Cells of a table row
    /// </summary>
    public class TableCellCollection : IEnumerable<TableCell>
    {
        private readonly List<TableCell> m_cells = new List<TableCell>();

        /// <summary>
        /// Number of cells
        /// </summary>
        public int Count
        {
            get { return m_cells.Count; }
        }

        /// <summary>
        /// Cell at an index
        /// </summary>
        public TableCell this[int index]
        {
            get { return m_cells[index]; }
        }

        internal void Add(TableCell cell)
        {
            m_cells.Add(cell);
        }

        /// <inheritdoc />
        public IEnumerator<TableCell> GetEnumerator()
        {
            return m_cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Cell of a table row
    /// </summary>
    public class TableCell
    {
        private readonly TableRow m_row;
        private readonly int m_index;
        private readonly Paragraph m_paragraph;

        internal TableCell(TableRow row, int index)
        {
            m_row = row;
            m_index = index;
            m_paragraph = new Paragraph(row.Table.Document, this);
        }

        internal TableRow Row
        {
            get { return m_row; }
        }

        internal int Index
        {
            get { return m_index; }
        }

        /// <summary>
        /// Range of the cell text
        /// </summary>
        public DocumentRange Range
        {
            get { return new DocumentRange(m_paragraph, 0, m_paragraph, m_paragraph.Text.Length); }
        }

        /// <summary>
        /// Shading colour (Color.Empty = none)
        /// </summary>
        public Color BackgroundColor { get; set; } = Color.Empty;

        internal Paragraph Paragraph
        {
            get { return m_paragraph; }
        }
    }

    /// <summary>
    /// Formatting of a table
    /// </summary>
    public class TableStyle
    {
        private readonly TableBorders m_tableBorders = new TableBorders();

        /// <summary>
        /// Outer and inside borders
        /// </summary>
        public TableBorders TableBorders
        {
            get { return m_tableBorders; }
        }
    }

    /// <summary>
    /// Borders of a table
    /// </summary>
    public class TableBorders
    {
        /// <summary>
        /// Top edge
        /// </summary>
        public TableBorder Top { get; } = new TableBorder();

        /// <summary>
        /// Bottom edge
        /// </summary>
        public TableBorder Bottom { get; } = new TableBorder();

        /// <summary>
        /// Left edge
        /// </summary>
        public TableBorder Left { get; } = new TableBorder();

        /// <summary>
        /// Right edge
        /// </summary>
        public TableBorder Right { get; } = new TableBorder();

        /// <summary>
        /// Lines between rows
        /// </summary>
        public TableBorder InsideHorizontalBorder { get; } = new TableBorder();

        /// <summary>
        /// Lines between columns
        /// </summary>
        public TableBorder InsideVerticalBorder { get; } = new TableBorder();
    }

    /// <summary>
    /// One table border line (single, half a point, black by default)
    /// </summary>
    public class TableBorder
    {
        /// <summary>
        /// Line style
        /// </summary>
        public TableBorderLineStyle LineStyle { get; set; } = TableBorderLineStyle.Single;

        /// <summary>
        /// Line width in points
        /// </summary>
        public float LineThickness { get; set; } = 0.5f;

        /// <summary>
        /// Line colour
        /// </summary>
        public Color LineColor { get; set; } = Color.Black;

        internal bool IsVisible
        {
            get { return LineStyle != TableBorderLineStyle.None && LineThickness > 0; }
        }
    }
}
