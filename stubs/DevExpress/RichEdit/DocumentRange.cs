// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
using System.Drawing;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// A place in a document: a paragraph and a character offset in it
    /// </summary>
    public class DocumentPosition
    {
        internal DocumentPosition(Paragraph paragraph, int offset)
        {
            Paragraph = paragraph;
            Offset = offset;
        }

        internal Paragraph Paragraph { get; }

        internal int Offset { get; }
    }

    /// <summary>
    /// A stretch of a document from one position to another
    /// </summary>
    public class DocumentRange
    {
        internal DocumentRange(Paragraph first, int startOffset, Paragraph last, int endOffset)
        {
            First = first;
            StartOffset = startOffset;
            Last = last;
            EndOffset = endOffset;
        }

        internal Paragraph First { get; }

        internal int StartOffset { get; }

        internal Paragraph Last { get; }

        internal int EndOffset { get; }

        /// <summary>
        /// Where the range starts
        /// </summary>
        public DocumentPosition Start
        {
            get { return new DocumentPosition(First, StartOffset); }
        }
    }

    /// <summary>
    /// Character formatting being changed for a range; null values are left as they are
    /// </summary>
    public class CharacterProperties
    {
        internal CharacterProperties(DocumentRange range)
        {
            Range = range;
            if (range.First == range.Last)
            {
                var format = range.First.Format;
                FontName = format.FontName;
                FontSize = format.FontSize;
                Bold = format.Bold;
                Italic = format.Italic;
                Underline = format.Underline;
                ForeColor = format.ForeColor;
            }
        }

        internal DocumentRange Range { get; }

        /// <summary>
        /// Font family name
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// Font size in points
        /// </summary>
        public float? FontSize { get; set; }

        /// <summary>
        /// Bold text
        /// </summary>
        public bool? Bold { get; set; }

        /// <summary>
        /// Italic text
        /// </summary>
        public bool? Italic { get; set; }

        /// <summary>
        /// Underline kind
        /// </summary>
        public UnderlineType? Underline { get; set; }

        /// <summary>
        /// Text colour (Color.Empty = automatic)
        /// </summary>
        public Color? ForeColor { get; set; }

        internal void ApplyTo(CharacterFormat format)
        {
            format.FontName = FontName ?? format.FontName;
            format.FontSize = FontSize ?? format.FontSize;
            format.Bold = Bold ?? format.Bold;
            format.Italic = Italic ?? format.Italic;
            format.Underline = Underline ?? format.Underline;
            format.ForeColor = ForeColor ?? format.ForeColor;
        }
    }

    /// <summary>
    /// Paragraph formatting being changed for a range; null values are left as they are
    /// </summary>
    public class ParagraphProperties
    {
        internal ParagraphProperties(DocumentRange range)
        {
            Range = range;
            if (range.First == range.Last)
            {
                Alignment = range.First.Alignment;
            }
        }

        internal DocumentRange Range { get; }

        /// <summary>
        /// Horizontal alignment
        /// </summary>
        public ParagraphAlignment? Alignment { get; set; }
    }
}
