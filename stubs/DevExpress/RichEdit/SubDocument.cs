// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
// The model is small: a document body is a list of paragraphs and tables, every table cell holds one paragraph,
// character formatting belongs to a whole paragraph, and a line break inside a paragraph is kept as '\n'.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// Text container: the main document, a header or a footer
    /// </summary>
    public class SubDocument
    {
        private readonly List<object> m_blocks = new List<object>();

        internal SubDocument()
        {
            m_blocks.Add(new Paragraph(this, null));
        }

        /// <summary>
        /// Paragraphs (<see cref="Paragraph"/>) and tables (<see cref="Table"/>) in document order
        /// </summary>
        internal List<object> Blocks
        {
            get { return m_blocks; }
        }

        /// <summary>
        /// Range spanning the whole content
        /// </summary>
        public DocumentRange Range
        {
            get
            {
                var last = AllParagraphs().Last();
                return new DocumentRange(AllParagraphs().First(), 0, last, last.Text.Length);
            }
        }

        /// <summary>
        /// Inserts text at a position; line breaks stay inside the paragraph
        /// </summary>
        /// <returns>Range of the inserted text</returns>
        public DocumentRange InsertText(DocumentPosition position, string text)
        {
            CheckOwner(position.Paragraph);
            var value = (text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');
            position.Paragraph.Text.Insert(position.Offset, value);
            return new DocumentRange(position.Paragraph, position.Offset, position.Paragraph, position.Offset + value.Length);
        }

        /// <summary>
        /// Inserts text at a position as one line: line breaks become spaces
        /// </summary>
        /// <returns>Range of the inserted text</returns>
        public DocumentRange InsertSingleLineText(DocumentPosition position, string text)
        {
            return InsertText(position, (text ?? string.Empty).Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' '));
        }

        /// <summary>
        /// Deletes the text of a range; paragraphs and tables lying wholly inside it are removed
        /// </summary>
        public void Delete(DocumentRange range)
        {
            CheckOwner(range.First);
            if (range.First == range.Last)
            {
                range.First.Text.Remove(range.StartOffset, range.EndOffset - range.StartOffset);
                return;
            }

            foreach (var paragraph in GetParagraphs(range))
            {
                var start = paragraph == range.First ? range.StartOffset : 0;
                var end = paragraph == range.Last ? range.EndOffset : paragraph.Text.Length;
                paragraph.Text.Remove(start, end - start);
            }

            var firstBlock = m_blocks.IndexOf(BlockOf(range.First));
            var lastBlock = m_blocks.IndexOf(BlockOf(range.Last));
            m_blocks.RemoveRange(firstBlock + 1, Math.Max(lastBlock - firstBlock - 1, 0));
            if (range.First.Cell == null && range.Last.Cell == null)
            {
                range.First.Text.Append(range.Last.Text);
                m_blocks.Remove(range.Last);
            }
        }

        /// <summary>
        /// Text of a range; paragraphs and line breaks are separated by "\r\n"
        /// </summary>
        public string GetText(DocumentRange range)
        {
            CheckOwner(range.First);
            var parts = new List<string>();
            foreach (var paragraph in GetParagraphs(range))
            {
                var start = paragraph == range.First ? range.StartOffset : 0;
                var end = paragraph == range.Last ? range.EndOffset : paragraph.Text.Length;
                parts.Add(paragraph.Text.ToString(start, end - start).Replace("\n", "\r\n"));
            }

            return string.Join("\r\n", parts);
        }

        /// <summary>
        /// Starts changing the character formatting of the paragraphs touched by a range
        /// </summary>
        public CharacterProperties BeginUpdateCharacters(DocumentRange range)
        {
            CheckOwner(range.First);
            return new CharacterProperties(range);
        }

        /// <summary>
        /// Applies the character formatting set since <see cref="BeginUpdateCharacters"/>
        /// </summary>
        public void EndUpdateCharacters(CharacterProperties properties)
        {
            foreach (var paragraph in GetParagraphs(properties.Range))
            {
                properties.ApplyTo(paragraph.Format);
            }
        }

        /// <summary>
        /// Starts changing the paragraph formatting of the paragraphs touched by a range
        /// </summary>
        public ParagraphProperties BeginUpdateParagraphs(DocumentRange range)
        {
            CheckOwner(range.First);
            return new ParagraphProperties(range);
        }

        /// <summary>
        /// Applies the paragraph formatting set since <see cref="BeginUpdateParagraphs"/>
        /// </summary>
        public void EndUpdateParagraphs(ParagraphProperties properties)
        {
            if (properties.Alignment.HasValue)
            {
                foreach (var paragraph in GetParagraphs(properties.Range))
                {
                    paragraph.Alignment = properties.Alignment.Value;
                }
            }
        }

        /// <summary>
        /// All paragraphs, table cells included, in document order
        /// </summary>
        internal IEnumerable<Paragraph> AllParagraphs()
        {
            foreach (var block in m_blocks)
            {
                var table = block as Table;
                if (table == null)
                {
                    yield return (Paragraph)block;
                    continue;
                }

                foreach (var row in table.Rows)
                {
                    foreach (var cell in row.Cells)
                    {
                        yield return cell.Paragraph;
                    }
                }
            }
        }

        /// <summary>
        /// Paragraphs from the first to the last one of a range
        /// </summary>
        internal IEnumerable<Paragraph> GetParagraphs(DocumentRange range)
        {
            if (range.First == range.Last)
            {
                return new[] { range.First };
            }

            if (range.First.Cell != null && range.Last.Cell != null && range.First.Cell.Row == range.Last.Cell.Row)
            {
                return range.First.Cell.Row.Cells.Skip(range.First.Cell.Index).Take(range.Last.Cell.Index - range.First.Cell.Index + 1).Select(cell => cell.Paragraph);
            }

            return AllParagraphs().SkipWhile(paragraph => paragraph != range.First).TakeWhile(paragraph => paragraph != range.Last).Concat(new[] { range.Last });
        }

        internal static object BlockOf(Paragraph paragraph)
        {
            return paragraph.Cell != null ? (object)paragraph.Cell.Row.Table : paragraph;
        }

        private void CheckOwner(Paragraph paragraph)
        {
            if (paragraph.Owner != this)
            {
                throw new ArgumentException("The position or range belongs to another document.");
            }
        }
    }

    /// <summary>
    /// The main document of a <see cref="RichEditDocumentServer"/>
    /// </summary>
    public class Document : SubDocument
    {
        private readonly SectionCollection m_sections = new SectionCollection();
        private readonly TableCollection m_tables;
        private readonly BookmarkCollection m_bookmarks = new BookmarkCollection();

        internal Document()
        {
            m_tables = new TableCollection(this);
        }

        /// <summary>
        /// Sections of the document (there is always exactly one)
        /// </summary>
        public SectionCollection Sections
        {
            get { return m_sections; }
        }

        /// <summary>
        /// Top-level tables in document order
        /// </summary>
        public TableCollection Tables
        {
            get { return m_tables; }
        }

        /// <summary>
        /// Bookmarks of the document
        /// </summary>
        public BookmarkCollection Bookmarks
        {
            get { return m_bookmarks; }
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
        /// Saves the document: OpenXml writes .docx, Rtf writes RTF; Doc writes .docx content too,
        /// as no Word 97-2003 writer is at hand (Word opens it all the same)
        /// </summary>
        /// <param name="fileName">Path of the file to write</param>
        /// <param name="format">File format</param>
        public void SaveDocument(string fileName, DocumentFormat format)
        {
            switch (format)
            {
                case DocumentFormat.OpenXml:
                    DocxFormat.Save(this, fileName);
                    break;

                case DocumentFormat.Doc:
                    CheckColumnLimit();
                    DocxFormat.Save(this, fileName);
                    break;

                case DocumentFormat.Rtf:
                    CheckColumnLimit();
                    RtfWriter.Save(this, fileName);
                    break;

                default:
                    throw new ArgumentException("Unknown document format: " + format, nameof(format));
            }
        }

        /// <summary>
        /// Word 97-2003 and RTF tables hold at most 63 columns
        /// </summary>
        private void CheckColumnLimit()
        {
            if (Blocks.OfType<Table>().Any(table => table.Rows.Any(row => row.Cells.Count > 63)))
            {
                throw new InvalidOperationException("Not supported more than 63 cells.");
            }
        }
    }

    /// <summary>
    /// A paragraph: its text, its character formatting and its alignment
    /// </summary>
    internal sealed class Paragraph
    {
        private readonly StringBuilder m_text = new StringBuilder();
        private readonly CharacterFormat m_format = new CharacterFormat();

        internal Paragraph(SubDocument owner, TableCell cell)
        {
            Owner = owner;
            Cell = cell;
        }

        internal SubDocument Owner { get; }

        internal TableCell Cell { get; }

        internal StringBuilder Text
        {
            get { return m_text; }
        }

        internal CharacterFormat Format
        {
            get { return m_format; }
        }

        internal ParagraphAlignment Alignment { get; set; }
    }

    /// <summary>
    /// Character formatting of a paragraph
    /// </summary>
    internal sealed class CharacterFormat
    {
        internal string FontName = "Calibri";
        internal float FontSize = 11f;
        internal bool Bold;
        internal bool Italic;
        internal UnderlineType Underline;
        internal Color ForeColor = Color.Empty;
    }
}
