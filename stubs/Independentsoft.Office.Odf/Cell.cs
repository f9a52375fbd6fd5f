// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Independentsoft.Office.Odf
{
    /// <summary>Type of a cell value (office:value-type)</summary>
    public enum CellValueType
    {
        String,
        Float,
        Percentage,
        Currency,
        Date,
        Time,
        Boolean
    }

    /// <summary>A table cell (table:table-cell)</summary>
    public class Cell
    {
        /// <summary>Creates an empty cell</summary>
        public Cell()
        {
            Content = new List<object>();
        }

        /// <summary>Creates a text cell</summary>
        /// <param name="text">Text</param>
        public Cell(string text) : this(text, CellValueType.String)
        {
        }

        /// <summary>Creates a typed cell</summary>
        /// <param name="value">Value in ODF notation (invariant number, ISO date, "PT..H..M..S" duration, "true"/"false")</param>
        /// <param name="type">Value type</param>
        public Cell(string value, CellValueType type) : this()
        {
            Value = value;
            Type = type;
            var paragraph = new Paragraph();
            paragraph.Add(value);
            Content.Add(paragraph);
        }

        /// <summary>Creates a date cell</summary>
        /// <param name="value">Date and time</param>
        public Cell(DateTime value)
            : this(value.ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture), CellValueType.Date)
        {
        }

        /// <summary>Creates a boolean cell</summary>
        /// <param name="value">Value</param>
        public Cell(bool value) : this(value ? "true" : "false", CellValueType.Boolean)
        {
        }

        /// <summary>
        /// The value: office:value, office:date-value, office:time-value or office:boolean-value of typed cells,
        /// the text of string cells; null for an empty spreadsheet cell
        /// </summary>
        public string Value { get; set; }

        /// <summary>Value type</summary>
        public CellValueType Type { get; set; }

        /// <summary>Cell content (<see cref="Paragraph"/> items)</summary>
        public IList<object> Content { get; }

        /// <summary>Number of columns the cell spans (table:number-columns-spanned), 0 when not set</summary>
        public int SpannedColumnsCount { get; set; }

        /// <summary>Name of the cell style</summary>
        public string Style { get; set; }

        /// <summary>Number of table columns the cell occupies</summary>
        internal int Width => Math.Max(1, SpannedColumnsCount);

        internal bool IsEmpty => Value == null && !Content.OfType<Paragraph>().Any();

        internal void Write(XmlWriter writer, bool textDocument)
        {
            writer.Start("table:table-cell");
            writer.Attr("table:style-name", Style);
            writer.Attr("table:number-columns-spanned", SpannedColumnsCount > 0 ? (object)SpannedColumnsCount : null);
            var paragraphs = Content.OfType<Paragraph>().ToList();
            if (!IsEmpty)
            {
                writer.Attr("office:value-type", Type.ToString().ToLowerInvariant());
                var valueAttribute = Type == CellValueType.Date ? "office:date-value"
                    : Type == CellValueType.Time ? "office:time-value"
                    : Type == CellValueType.Boolean ? "office:boolean-value"
                    : Type == CellValueType.String ? null : "office:value";
                if (valueAttribute != null)
                {
                    writer.Attr(valueAttribute, Value);
                }
                else if (paragraphs.Count == 0)
                {
                    var paragraph = new Paragraph();
                    paragraph.Add(Value);
                    paragraphs.Add(paragraph);
                }
            }
            foreach (var paragraph in paragraphs)
            {
                // text documents carry the cell's text formatting in a paragraph style (see CellStyle)
                paragraph.Write(writer, textDocument && Style != null ? Style + "P" : null);
            }
            writer.WriteEndElement();
            for (var i = 1; i < SpannedColumnsCount; i++)
            {
                writer.Start("table:covered-table-cell");
                writer.WriteEndElement();
            }
        }

        internal static Cell Read(XElement element, string emptyValue, out bool isEmpty)
        {
            isEmpty = false;
            var cell = new Cell { Style = element.Attr("table:style-name") };
            cell.SpannedColumnsCount = int.TryParse(element.Attr("table:number-columns-spanned"), out var span) ? span : 0;
            foreach (var child in element.Elements())
            {
                var paragraphs = child.Name == OdfPackage.Name("text:list")
                    ? child.Descendants().Where(e => e.Name == OdfPackage.Name("text:p") || e.Name == OdfPackage.Name("text:h"))
                    : child.Name == OdfPackage.Name("text:p") || child.Name == OdfPackage.Name("text:h") ? new[] { child } : new XElement[0];
                foreach (var paragraph in paragraphs)
                {
                    cell.Content.Add(Paragraph.Read(paragraph));
                }
            }

            var type = element.Attr("office:value-type");
            switch (type)
            {
                case "date":
                    cell.Type = CellValueType.Date;
                    cell.Value = element.Attr("office:date-value");
                    break;
                case "time":
                    cell.Type = CellValueType.Time;
                    cell.Value = element.Attr("office:time-value");
                    break;
                case "boolean":
                    cell.Type = CellValueType.Boolean;
                    cell.Value = element.Attr("office:boolean-value");
                    break;
                case "float":
                case "percentage":
                case "currency":
                    cell.Type = (CellValueType)Enum.Parse(typeof(CellValueType), type, true);
                    cell.Value = element.Attr("office:value");
                    break;
                default:
                    var text = cell.Content.Count > 0 || type != null
                        ? string.Join("\n", cell.Content.OfType<Paragraph>().Select(p => p.GetText()))
                        : null;
                    cell.Value = element.Attr("office:string-value") ?? text;
                    if (type == null && string.IsNullOrEmpty(text))
                    {
                        cell.Content.Clear();
                        cell.Value = emptyValue;
                        isEmpty = true;
                    }
                    break;
            }
            return cell;
        }
    }
}
