// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System.Xml;

namespace Independentsoft.Office.Odf.Styles
{
    /// <summary>Vertical alignment of cell content</summary>
    public enum CellVerticalAlignment { Top, Center, Bottom }

    /// <summary>Horizontal alignment of text</summary>
    public enum TextAlignment { Left, Center, Right, Justify }

    /// <summary>Font weight</summary>
    public enum FontWeight { Normal, Bold }

    /// <summary>Font style</summary>
    public enum FontStyleType { Normal, Italic }

    /// <summary>Underline kind</summary>
    public enum UnderlineType { None, Single, Double }

    /// <summary>Border line style</summary>
    public enum BorderStyle { None, Solid }

    /// <summary>Whether adjoining cell borders are merged (collapsing) or kept apart</summary>
    public enum BorderModel { Collapsing, Separating }

    /// <summary>A named style of an automatic styles list</summary>
    public abstract class Style
    {
        /// <summary>Creates a style</summary>
        /// <param name="name">Style name, unique per style kind</param>
        protected Style(string name)
        {
            Name = name;
        }

        /// <summary>Style name</summary>
        public string Name { get; set; }

        internal abstract void Write(XmlWriter writer, bool textDocument);

        internal void StartStyle(XmlWriter writer, string name, string family)
        {
            writer.Start("style:style");
            writer.Attr("style:name", name);
            writer.Attr("style:family", family);
        }
    }

    /// <summary>A table cell style with cell, paragraph and text properties</summary>
    public class CellStyle : Style
    {
        /// <summary>Creates a cell style</summary>
        /// <param name="name">Style name</param>
        public CellStyle(string name) : base(name)
        {
        }

        /// <summary>Name of the date or number style that formats the value</summary>
        public string DataStyle { get; set; }

        /// <summary>Cell properties</summary>
        public CellProperties CellProperties { get; } = new CellProperties();

        /// <summary>Text properties</summary>
        public TextProperties TextProperties { get; } = new TextProperties();

        /// <summary>Paragraph properties</summary>
        public ParagraphProperties ParagraphProperties { get; } = new ParagraphProperties();

        internal override void Write(XmlWriter writer, bool textDocument)
        {
            StartStyle(writer, Name, "table-cell");
            writer.Attr("style:data-style-name", DataStyle);
            writer.Start("style:table-cell-properties");
            writer.Attr("style:vertical-align", CellProperties.VerticalAlignment == CellVerticalAlignment.Center
                ? "middle" : CellProperties.VerticalAlignment?.ToString().ToLowerInvariant());
            writer.Attr("fo:background-color", CellProperties.BackgroundColor);
            writer.Attr("fo:border", CellProperties.Border);
            writer.Attr("style:text-align-source", ParagraphProperties.TextAlignment != null ? "fix" : null);
            writer.WriteEndElement();
            WriteTextFormat(writer);
            writer.WriteEndElement();

            if (textDocument)
            {
                // text documents take text formatting from paragraph styles, written to the cell paragraphs (see Cell)
                StartStyle(writer, Name + "P", "paragraph");
                WriteTextFormat(writer);
                writer.WriteEndElement();
            }
        }

        private void WriteTextFormat(XmlWriter writer)
        {
            writer.Start("style:paragraph-properties");
            writer.Attr("fo:text-align", ParagraphProperties.TextAlignment?.ToString().ToLowerInvariant());
            writer.WriteEndElement();

            var text = TextProperties;
            writer.Start("style:text-properties");
            writer.Attr("fo:color", text.Color);
            writer.Attr("fo:font-family", text.Font != null && text.Font.Contains(" ") ? $"'{text.Font}'" : text.Font);
            writer.Attr("fo:font-size", text.FontSize);
            writer.Attr("fo:font-weight", text.FontWeight?.ToString().ToLowerInvariant());
            writer.Attr("fo:font-style", text.FontStyleType?.ToString().ToLowerInvariant());
            if (text.UnderlineType != null)
            {
                var underline = text.UnderlineType != UnderlineType.None;
                writer.Attr("style:text-underline-style", underline ? "solid" : "none");
                writer.Attr("style:text-underline-type", underline ? text.UnderlineType.ToString().ToLowerInvariant() : null);
                writer.Attr("style:text-underline-width", underline ? "auto" : null);
                writer.Attr("style:text-underline-color", underline ? "font-color" : null);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>Cell properties of a <see cref="CellStyle"/></summary>
    public class CellProperties
    {
        /// <summary>Vertical alignment</summary>
        public CellVerticalAlignment? VerticalAlignment { get; set; }

        /// <summary>Background colour, "#RRGGBB"</summary>
        public string BackgroundColor { get; set; }

        /// <summary>Border on all four sides</summary>
        public Border Border { get; set; }
    }

    /// <summary>Text properties of a <see cref="CellStyle"/></summary>
    public class TextProperties
    {
        /// <summary>Text colour, "#RRGGBB"</summary>
        public string Color { get; set; }

        /// <summary>Font family name</summary>
        public string Font { get; set; }

        /// <summary>Font weight</summary>
        public FontWeight? FontWeight { get; set; }

        /// <summary>Font style</summary>
        public FontStyleType? FontStyleType { get; set; }

        /// <summary>Underline</summary>
        public UnderlineType? UnderlineType { get; set; }

        /// <summary>Font size</summary>
        public Size FontSize { get; set; }
    }

    /// <summary>Paragraph properties of a <see cref="CellStyle"/></summary>
    public class ParagraphProperties
    {
        /// <summary>Horizontal text alignment</summary>
        public TextAlignment? TextAlignment { get; set; }
    }

    /// <summary>A border line (fo:border)</summary>
    public class Border
    {
        /// <summary>Creates a border line</summary>
        /// <param name="width">Line width</param>
        /// <param name="style">Line style</param>
        /// <param name="color">Line colour, "#RRGGBB"</param>
        public Border(Size width, BorderStyle style, string color)
        {
            Width = width;
            Style = style;
            Color = color;
        }

        /// <summary>Line width</summary>
        public Size Width { get; set; }

        /// <summary>Line style</summary>
        public BorderStyle Style { get; set; }

        /// <summary>Line colour, "#RRGGBB"</summary>
        public string Color { get; set; }

        /// <summary>The border in ODF notation, e.g. "0.5pt solid #000000"</summary>
        public override string ToString()
        {
            return $"{Width} {Style.ToString().ToLowerInvariant()} {Color}";
        }
    }

    /// <summary>A table row style</summary>
    public class RowStyle : Style
    {
        /// <summary>Creates a row style</summary>
        /// <param name="name">Style name</param>
        public RowStyle(string name) : base(name)
        {
        }

        /// <summary>Row height</summary>
        public Size Height { get; set; }

        internal override void Write(XmlWriter writer, bool textDocument)
        {
            StartStyle(writer, Name, "table-row");
            writer.Start("style:table-row-properties");
            writer.Attr(textDocument ? "style:min-row-height" : "style:row-height", Height);
            writer.Attr("style:use-optimal-row-height", Height != null && !textDocument ? "false" : null);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }

    /// <summary>A table style</summary>
    public class TableStyle : Style
    {
        /// <summary>Creates a table style</summary>
        /// <param name="name">Style name</param>
        public TableStyle(string name) : base(name)
        {
        }

        /// <summary>Whether adjoining cell borders are merged</summary>
        public BorderModel? BorderModel { get; set; }

        internal override void Write(XmlWriter writer, bool textDocument)
        {
            StartStyle(writer, Name, "table");
            writer.Start("style:table-properties");
            writer.Attr("table:border-model", BorderModel?.ToString().ToLowerInvariant());
            writer.Attr("table:align", textDocument ? "margins" : null);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
