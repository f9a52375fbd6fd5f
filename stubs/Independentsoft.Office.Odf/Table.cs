// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Independentsoft.Office.Odf
{
    /// <summary>A table (table:table): a sheet of a spreadsheet or a table of a text document</summary>
    public class Table
    {
        // repeated rows and cells are expanded up to the size of a LibreOffice sheet
        private const int MaxRows = 1048576;
        private const int MaxColumns = 16384;

        /// <summary>Creates an unnamed table</summary>
        public Table()
        {
            Rows = new List<Row>();
            HeaderRows = new List<Row>();
            Columns = new List<Column>();
        }

        /// <summary>Creates a table</summary>
        /// <param name="name">Table (sheet) name</param>
        public Table(string name) : this()
        {
            Name = name;
        }

        /// <summary>Table (sheet) name</summary>
        public string Name { get; set; }

        /// <summary>Rows after the header rows</summary>
        public IList<Row> Rows { get; }

        /// <summary>Header rows (table:table-header-rows)</summary>
        public IList<Row> HeaderRows { get; }

        /// <summary>Column definitions</summary>
        public IList<Column> Columns { get; }

        /// <summary>Name of the table style</summary>
        public string Style { get; set; }

        internal void Write(XmlWriter writer, int index, bool textDocument)
        {
            writer.Start("table:table");
            writer.Attr("table:name", Name ?? (textDocument ? "Table" : "Sheet") + index);
            writer.Attr("table:style-name", Style);
            foreach (var column in Columns)
            {
                writer.Start("table:table-column");
                writer.WriteEndElement();
            }
            // ODF wants a column definition for every column in use
            var missingColumns = HeaderRows.Concat(Rows).Select(row => row.Cells.Sum(cell => cell.Width)).DefaultIfEmpty(1).Max() - Columns.Count;
            if (missingColumns > 0 || Columns.Count == 0)
            {
                writer.Start("table:table-column");
                writer.Attr("table:number-columns-repeated", missingColumns > 1 ? (object)missingColumns : null);
                writer.WriteEndElement();
            }
            if (HeaderRows.Count > 0)
            {
                writer.Start("table:table-header-rows");
                foreach (var row in HeaderRows)
                {
                    row.Write(writer, textDocument);
                }
                writer.WriteEndElement();
            }
            foreach (var row in HeaderRows.Count + Rows.Count > 0 ? Rows : new[] { new Row() })
            {
                row.Write(writer, textDocument);
            }
            writer.WriteEndElement();
        }

        internal static Table Read(XElement element, string emptyValue)
        {
            var table = new Table(element.Attr("table:name")) { Style = element.Attr("table:style-name") };
            var pendingRows = 0;
            table.ReadRows(element, false, emptyValue, ref pendingRows);

            // data rows get the full width, so that trailing empty cells read as empty values
            var width = table.HeaderRows.Concat(table.Rows).Select(row => row.Cells.Count).DefaultIfEmpty(0).Max();
            foreach (var row in table.Rows)
            {
                while (row.Cells.Count < width)
                {
                    row.Cells.Add(new Cell { Value = emptyValue });
                }
            }
            return table;
        }

        private void ReadRows(XElement parent, bool header, string emptyValue, ref int pendingRows)
        {
            foreach (var child in parent.Elements())
            {
                if (child.Name == OdfPackage.Name("table:table-header-rows"))
                {
                    var pendingHeaderRows = 0;
                    ReadRows(child, true, emptyValue, ref pendingHeaderRows);
                }
                else if (child.Name == OdfPackage.Name("table:table-rows") || child.Name == OdfPackage.Name("table:table-row-group"))
                {
                    ReadRows(child, header, emptyValue, ref pendingRows);
                }
                else if (child.Name == OdfPackage.Name("table:table-row"))
                {
                    var row = Row.Read(child, emptyValue, MaxColumns);
                    var repeat = int.TryParse(child.Attr("table:number-rows-repeated"), out var count) ? count : 1;
                    if (row.Cells.Count == 0)
                    {
                        // empty rows count only when something follows them
                        pendingRows = (int)Math.Min(MaxRows, (long)pendingRows + repeat);
                        continue;
                    }

                    var rows = header ? HeaderRows : Rows;
                    for (var i = 0; i < pendingRows + repeat && rows.Count < MaxRows; i++)
                    {
                        var copy = new Row { Style = row.Style, IsHeader = header };
                        foreach (var cell in i < pendingRows ? new Cell[0] : row.Cells)
                        {
                            copy.Cells.Add(cell);
                        }
                        rows.Add(copy);
                    }
                    pendingRows = 0;
                }
            }
        }
    }

    /// <summary>A table column definition (table:table-column)</summary>
    public class Column
    {
    }

    /// <summary>A table row (table:table-row)</summary>
    public class Row
    {
        /// <summary>Creates an empty row</summary>
        public Row()
        {
            Cells = new List<Cell>();
        }

        /// <summary>Whether the row belongs to the header rows (informational; the table list the row is added to decides)</summary>
        public bool IsHeader { get; set; }

        /// <summary>Cells of the row</summary>
        public IList<Cell> Cells { get; }

        /// <summary>Name of the row style</summary>
        public string Style { get; set; }

        internal void Write(XmlWriter writer, bool textDocument)
        {
            writer.Start("table:table-row");
            writer.Attr("table:style-name", Style);
            foreach (var cell in Cells.Count > 0 ? Cells : new[] { new Cell() })
            {
                cell.Write(writer, textDocument);
            }
            writer.WriteEndElement();
        }

        internal static Row Read(XElement element, string emptyValue, int maxColumns)
        {
            var row = new Row { Style = element.Attr("table:style-name") };
            var pendingCells = 0;
            foreach (var child in element.Elements())
            {
                if (child.Name != OdfPackage.Name("table:table-cell") && child.Name != OdfPackage.Name("table:covered-table-cell"))
                {
                    continue;
                }

                var cell = Cell.Read(child, emptyValue, out var isEmpty);
                var repeat = int.TryParse(child.Attr("table:number-columns-repeated"), out var count) ? count : 1;
                if (isEmpty)
                {
                    // empty cells count only when something follows them
                    pendingCells = (int)Math.Min(maxColumns, (long)pendingCells + repeat);
                    continue;
                }

                for (var i = 0; i < pendingCells + repeat && row.Cells.Count < maxColumns; i++)
                {
                    row.Cells.Add(i < pendingCells ? new Cell { Value = emptyValue } : cell);
                }
                pendingCells = 0;
            }
            return row;
        }
    }
}
