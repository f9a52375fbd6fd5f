// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
// Writes and reads Word 2007+ (.docx) files with NPOI's XWPF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.XWPF.UserModel;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// .docx writer and reader of the document model
    /// </summary>
    internal static class DocxFormat
    {
        private const string HiddenBookmark = "_GoBack";

        internal static void Save(Document document, string fileName)
        {
            var docx = new XWPFDocument();
            // Only the first section is saved here, and its page setup and header and footer apply
            // to the whole .docx; DevExpress saves every section of the document.
            var section = document.Sections[0];
            var textWidth = section.Page.Width - section.Margins.Left - section.Margins.Right;
            var written = new List<KeyValuePair<Paragraph, XWPFParagraph>>();
            foreach (var block in document.Blocks)
            {
                var table = block as Table;
                if (table == null)
                {
                    written.Add(new KeyValuePair<Paragraph, XWPFParagraph>((Paragraph)block, docx.CreateParagraph()));
                }
                else
                {
                    WriteTable(docx, table, textWidth, written);
                }
            }

            var targets = written.ToDictionary(pair => pair.Key, pair => pair.Value);
            // Bookmark offsets are ignored here. Each bookmark starts before the first run of its
            // first paragraph and ends after the last run of its last paragraph, whereas
            // DevExpress keeps the exact character positions. A bookmark in a paragraph that is
            // not written to the body, such as one in a header or footer, is dropped.
            var bookmarks = document.Bookmarks.Where(bookmark => targets.ContainsKey(bookmark.Range.First) && targets.ContainsKey(bookmark.Range.Last)).ToList();
            for (var id = 0; id < bookmarks.Count; id++)
            {
                var start = targets[bookmarks[id].Range.First].GetCTP().AddNewBookmarkStart();
                start.id = id.ToString(CultureInfo.InvariantCulture);
                start.name = bookmarks[id].Name;
            }
            foreach (var pair in written)
            {
                WriteParagraph(pair.Value, pair.Key);
            }
            for (var id = 0; id < bookmarks.Count; id++)
            {
                targets[bookmarks[id].Range.Last].GetCTP().AddNewBookmarkEnd().id = id.ToString(CultureInfo.InvariantCulture);
            }

            WriteSection(docx, section);
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                docx.Write(stream);
            }
        }

        internal static Document Load(string fileName)
        {
            XWPFDocument docx;
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                docx = new XWPFDocument(stream);
            }

            var document = new Document();
            document.Blocks.Clear();
            var read = new List<KeyValuePair<XWPFParagraph, Paragraph>>();
            foreach (var element in docx.BodyElements)
            {
                var xparagraph = element as XWPFParagraph;
                var xtable = element as XWPFTable;
                if (xparagraph != null)
                {
                    var paragraph = new Paragraph(document, null);
                    ReadParagraphs(new[] { xparagraph }, paragraph, read);
                    document.Blocks.Add(paragraph);
                }
                else if (xtable != null && xtable.Rows.Count > 0)
                {
                    var table = new Table(document, 0, 0);
                    foreach (var xrow in xtable.Rows)
                    {
                        var xcells = xrow.GetTableCells();
                        var row = table.Rows.Add(xcells.Count);
                        for (var index = 0; index < xcells.Count; index++)
                        {
                            // All Word paragraphs of a cell are merged into the cell's single
                            // model paragraph, joined by line breaks; DevExpress keeps each
                            // paragraph as its own.
                            ReadParagraphs(xcells[index].Paragraphs, row[index].Paragraph, read);
                            row[index].BackgroundColor = ParseColor(xcells[index].GetColor());
                        }
                    }
                    document.Blocks.Add(table);
                }
            }
            if (document.Blocks.Count == 0 || document.Blocks[document.Blocks.Count - 1] is Table)
            {
                document.Blocks.Add(new Paragraph(document, null));
            }

            ReadBookmarks(document, read);
            ReadSection(docx, document.Sections[0]);
            return document;
        }

        private static void WriteTable(XWPFDocument docx, Table table, float textWidth, List<KeyValuePair<Paragraph, XWPFParagraph>> written)
        {
            var columnCount = table.Rows.Max(row => row.Cells.Count);
            var xtable = docx.CreateTable(table.Rows.Count, columnCount);
            var properties = xtable.GetCTTbl().tblPr;
            var width = properties.tblW ?? properties.AddNewTblW();
            switch (table.PreferredWidthType)
            {
                case WidthType.FiftiethsOfPercent:
                    width.type = ST_TblWidth.pct;
                    width.w = ((int)table.PreferredWidth).ToString(CultureInfo.InvariantCulture);
                    break;
                case WidthType.Fixed:
                    width.type = ST_TblWidth.dxa;
                    width.w = ToTwips(table.PreferredWidth).ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    width.type = ST_TblWidth.auto;
                    width.w = "0";
                    break;
            }
            if (table.TableLayout == TableLayoutType.Fixed)
            {
                (properties.tblLayout ?? properties.AddNewTblLayout()).type = ST_TblLayoutType.@fixed;
            }
            for (var column = 0; column < columnCount; column++)
            {
                // Every column gets an equal share of the table width here; DevExpress writes each
                // cell's own width.
                xtable.SetColumnWidth(column, (ulong)ToTwips(table.GetWidth(textWidth) / columnCount));
            }

            var borders = table.Style.TableBorders;
            xtable.SetTopBorder(ToBorderType(borders.Top), ToEighths(borders.Top), 0, ToHex(borders.Top.LineColor));
            xtable.SetBottomBorder(ToBorderType(borders.Bottom), ToEighths(borders.Bottom), 0, ToHex(borders.Bottom.LineColor));
            xtable.SetLeftBorder(ToBorderType(borders.Left), ToEighths(borders.Left), 0, ToHex(borders.Left.LineColor));
            xtable.SetRightBorder(ToBorderType(borders.Right), ToEighths(borders.Right), 0, ToHex(borders.Right.LineColor));
            xtable.SetInsideHBorder(ToBorderType(borders.InsideHorizontalBorder), ToEighths(borders.InsideHorizontalBorder), 0, ToHex(borders.InsideHorizontalBorder.LineColor));
            xtable.SetInsideVBorder(ToBorderType(borders.InsideVerticalBorder), ToEighths(borders.InsideVerticalBorder), 0, ToHex(borders.InsideVerticalBorder.LineColor));

            foreach (var row in table.Rows)
            {
                var xrow = xtable.GetRow(row.Index);
                foreach (var cell in row.Cells)
                {
                    var xcell = xrow.GetCell(cell.Index);
                    if (!cell.BackgroundColor.IsEmpty)
                    {
                        xcell.SetColor(ToHex(cell.BackgroundColor));
                    }
                    written.Add(new KeyValuePair<Paragraph, XWPFParagraph>(cell.Paragraph, xcell.Paragraphs[0]));
                }
            }
        }

        private static void WriteParagraph(XWPFParagraph xparagraph, Paragraph paragraph)
        {
            switch (paragraph.Alignment)
            {
                case ParagraphAlignment.Center:
                    xparagraph.Alignment = NPOI.XWPF.UserModel.ParagraphAlignment.CENTER;
                    break;
                case ParagraphAlignment.Right:
                    xparagraph.Alignment = NPOI.XWPF.UserModel.ParagraphAlignment.RIGHT;
                    break;
                case ParagraphAlignment.Justify:
                    xparagraph.Alignment = NPOI.XWPF.UserModel.ParagraphAlignment.BOTH;
                    break;
            }
            if (paragraph.Text.Length == 0)
            {
                return;
            }

            var format = paragraph.Format;
            var lines = paragraph.Text.ToString().Split('\n');
            for (var index = 0; index < lines.Length; index++)
            {
                var run = xparagraph.CreateRun();
                run.FontFamily = format.FontName;
                run.FontSize = format.FontSize;
                run.IsBold = format.Bold;
                run.IsItalic = format.Italic;
                if (format.Underline != UnderlineType.None)
                {
                    run.Underline = UnderlinePatterns.Single;
                }
                if (!format.ForeColor.IsEmpty)
                {
                    run.SetColor(ToHex(format.ForeColor));
                }
                run.SetText(lines[index]);
                if (index < lines.Length - 1)
                {
                    run.AddBreak();
                }
            }
        }

        private static void WriteSection(XWPFDocument docx, Section section)
        {
            var body = docx.Document.body;
            var properties = body.sectPr ?? body.AddNewSectPr();
            var size = properties.pgSz ?? (properties.pgSz = new CT_PageSz());
            size.w = (ulong)ToTwips(section.Page.Width);
            size.h = (ulong)ToTwips(section.Page.Height);
            size.orient = section.Page.Landscape ? ST_PageOrientation.landscape : ST_PageOrientation.portrait;
            var margins = properties.pgMar ?? (properties.pgMar = new CT_PageMar());
            margins.left = (ulong)ToTwips(section.Margins.Left);
            margins.right = (ulong)ToTwips(section.Margins.Right);
            margins.top = (ulong)ToTwips(section.Margins.Top);
            margins.bottom = (ulong)ToTwips(section.Margins.Bottom);
            // Header and footer distances are always written as 720 twips, half an inch, whatever
            // the section holds; DevExpress writes the section's HeaderOffset and FooterOffset.
            margins.header = 720;
            margins.footer = 720;

            var policy = docx.GetHeaderFooterPolicy() ?? docx.CreateHeaderFooterPolicy();
            if (section.Header != null)
            {
                // Only the default header and footer are written and read back; DevExpress also
                // keeps first-page and odd/even headers and footers.
                WriteHeaderFooter(policy.CreateHeader(ST_HdrFtr.@default), section.Header);
            }
            if (section.Footer != null)
            {
                WriteHeaderFooter(policy.CreateFooter(ST_HdrFtr.@default), section.Footer);
            }
        }

        private static void WriteHeaderFooter(XWPFHeaderFooter target, SubDocument source)
        {
            var index = 0;
            foreach (var paragraph in source.AllParagraphs())
            {
                WriteParagraph(index < target.Paragraphs.Count ? target.Paragraphs[index] : target.CreateParagraph(), paragraph);
                index++;
            }
        }

        private static void ReadParagraphs(IList<XWPFParagraph> xparagraphs, Paragraph paragraph, List<KeyValuePair<XWPFParagraph, Paragraph>> read)
        {
            paragraph.Text.Append(string.Join("\n", xparagraphs.Select(xparagraph => xparagraph.Text)).Replace("\r\n", "\n"));
            foreach (var xparagraph in xparagraphs)
            {
                read.Add(new KeyValuePair<XWPFParagraph, Paragraph>(xparagraph, paragraph));
            }

            var first = xparagraphs.FirstOrDefault();
            if (first == null)
            {
                return;
            }
            paragraph.Alignment = first.Alignment == NPOI.XWPF.UserModel.ParagraphAlignment.CENTER ? ParagraphAlignment.Center
                : first.Alignment == NPOI.XWPF.UserModel.ParagraphAlignment.RIGHT ? ParagraphAlignment.Right
                : first.Alignment == NPOI.XWPF.UserModel.ParagraphAlignment.BOTH ? ParagraphAlignment.Justify
                : ParagraphAlignment.Left;

            // The formatting of the first run is applied to the whole paragraph; DevExpress keeps
            // the formatting of every run.
            var run = xparagraphs.SelectMany(xparagraph => xparagraph.Runs).FirstOrDefault();
            if (run != null)
            {
                var format = paragraph.Format;
                format.FontName = run.FontFamily ?? format.FontName;
                format.FontSize = run.FontSize > 0 ? (float)run.FontSize : format.FontSize;
                format.Bold = run.IsBold;
                format.Italic = run.IsItalic;
                // Every underline pattern other than none is read as a single underline;
                // DevExpress keeps the underline style.
                format.Underline = run.Underline == UnderlinePatterns.None ? UnderlineType.None : UnderlineType.Single;
                format.ForeColor = ParseColor(run.GetColor());
            }
        }

        private static void ReadBookmarks(Document document, List<KeyValuePair<XWPFParagraph, Paragraph>> read)
        {
            var starts = new Dictionary<string, KeyValuePair<string, Paragraph>>();
            foreach (var pair in read)
            {
                var paragraph = pair.Key.GetCTP();
                foreach (var start in paragraph.GetBookmarkStartList().Where(start => start.name != HiddenBookmark))
                {
                    starts[start.id] = new KeyValuePair<string, Paragraph>(start.name, pair.Value);
                }
                foreach (var end in paragraph.GetBookmarkEndList().Where(end => starts.ContainsKey(end.id)))
                {
                    var first = starts[end.id].Value;
                    document.Bookmarks.Create(new DocumentRange(first, 0, pair.Value, pair.Value.Text.Length), starts[end.id].Key);
                    starts.Remove(end.id);
                }
            }
        }

        private static void ReadSection(XWPFDocument docx, Section section)
        {
            var properties = docx.Document.body.sectPr;
            if (properties?.pgSz != null && properties.pgSz.w > 0 && properties.pgSz.h > 0)
            {
                float width = properties.pgSz.w / 20f, height = properties.pgSz.h / 20f;
                section.Page.Landscape = width > height;
                section.Page.PaperKind = SectionPage.FindPaperKind(Math.Min(width, height), Math.Max(width, height));
            }
            if (properties?.pgMar != null)
            {
                section.Margins.Left = properties.pgMar.left / 20f;
                section.Margins.Right = properties.pgMar.right / 20f;
                section.Margins.Top = properties.pgMar.top / 20f;
                section.Margins.Bottom = properties.pgMar.bottom / 20f;
            }

            var policy = docx.GetHeaderFooterPolicy();
            var header = policy?.GetDefaultHeader();
            if (header != null)
            {
                ReadParagraphs(header.Paragraphs, section.BeginUpdateHeader().AllParagraphs().First(), new List<KeyValuePair<XWPFParagraph, Paragraph>>());
            }
            var footer = policy?.GetDefaultFooter();
            if (footer != null)
            {
                ReadParagraphs(footer.Paragraphs, section.BeginUpdateFooter().AllParagraphs().First(), new List<KeyValuePair<XWPFParagraph, Paragraph>>());
            }
        }

        private static XWPFTable.XWPFBorderType ToBorderType(TableBorder border)
        {
            return border.IsVisible ? XWPFTable.XWPFBorderType.SINGLE : XWPFTable.XWPFBorderType.NONE;
        }

        /// <summary>
        /// Border width in eighths of a point, as Word keeps it (2..96)
        /// </summary>
        private static int ToEighths(TableBorder border)
        {
            return Math.Max(2, Math.Min(96, (int)Math.Round(border.LineThickness * 8)));
        }

        private static int ToTwips(float points)
        {
            return (int)Math.Round(points * 20);
        }

        internal static string ToHex(Color color)
        {
            return color.IsEmpty ? "auto" : string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        private static Color ParseColor(string hex)
        {
            int value;
            if (hex == null || hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return Color.Empty;
            }

            return Color.FromArgb(255, Color.FromArgb(value));
        }
    }
}
