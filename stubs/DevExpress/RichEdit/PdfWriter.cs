// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
// Lays the document out on PDF pages with PDFsharp: paragraphs and table rows flow down the pages,
// the header and footer are repeated on each page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// PDF writer of the document model
    /// </summary>
    internal sealed class PdfWriter
    {
        /// <summary>
        /// Header and footer are drawn at this fixed distance from the page edges, where DevExpress
        /// uses the section's header and footer offsets.
        /// </summary>
        private const double HeaderDistance = 36;
        private const double CellPadding = 3;

        private readonly Section m_section;
        private readonly PdfDocument m_pdf = new PdfDocument();
        private XGraphics m_graphics;
        private double m_top;
        private double m_bottom;
        private double m_y;

        private PdfWriter(Section section)
        {
            m_section = section;
        }

        internal static void Save(Document document, string fileName)
        {
            SystemFontResolver.Register();
            // The first section's page size, margins, header and footer are used for every page;
            // DevExpress lays out each section with its own settings.
            var writer = new PdfWriter(document.Sections[0]);
            writer.NewPage();
            var textWidth = writer.m_section.Page.Width - writer.m_section.Margins.Left - writer.m_section.Margins.Right;
            foreach (var block in document.Blocks)
            {
                var table = block as Table;
                if (table == null)
                {
                    writer.WriteParagraph((Paragraph)block, textWidth);
                }
                else
                {
                    writer.WriteTable(table, table.GetWidth(textWidth));
                }
            }

            writer.m_graphics.Dispose();
            writer.m_pdf.Save(fileName);
        }

        private void NewPage()
        {
            m_graphics?.Dispose();
            var page = m_pdf.AddPage();
            page.Width = XUnit.FromPoint(m_section.Page.Width);
            page.Height = XUnit.FromPoint(m_section.Page.Height);
            m_graphics = XGraphics.FromPdfPage(page);

            var width = m_section.Page.Width - m_section.Margins.Left - m_section.Margins.Right;
            var headerHeight = m_section.Header == null ? 0 : DrawParagraphs(m_section.Header, width, HeaderDistance);
            var footerHeight = m_section.Footer == null ? 0 : MeasureParagraphs(m_section.Footer, width);
            if (m_section.Footer != null)
            {
                DrawParagraphs(m_section.Footer, width, m_section.Page.Height - HeaderDistance - footerHeight);
            }

            m_top = Math.Max(m_section.Margins.Top, headerHeight > 0 ? HeaderDistance + headerHeight + 6 : 0);
            m_bottom = m_section.Page.Height - Math.Max(m_section.Margins.Bottom, footerHeight > 0 ? HeaderDistance + footerHeight + 6 : 0);
            m_y = m_top;
        }

        private double DrawParagraphs(SubDocument content, double width, double y)
        {
            var start = y;
            foreach (var paragraph in content.AllParagraphs())
            {
                var font = CreateFont(paragraph.Format);
                foreach (var line in Wrap(paragraph.Text.ToString(), font, width))
                {
                    DrawLine(line, font, paragraph, m_section.Margins.Left, width, y);
                    y += font.GetHeight();
                }
            }

            return y - start;
        }

        private double MeasureParagraphs(SubDocument content, double width)
        {
            return content.AllParagraphs().Sum(paragraph =>
            {
                var font = CreateFont(paragraph.Format);
                return Wrap(paragraph.Text.ToString(), font, width).Count * font.GetHeight();
            });
        }

        private void WriteParagraph(Paragraph paragraph, double width)
        {
            var font = CreateFont(paragraph.Format);
            foreach (var line in Wrap(paragraph.Text.ToString(), font, width))
            {
                if (m_y + font.GetHeight() > m_bottom && m_y > m_top)
                {
                    NewPage();
                }
                DrawLine(line, font, paragraph, m_section.Margins.Left, width, m_y);
                m_y += font.GetHeight();
            }
        }

        private void WriteTable(Table table, double tableWidth)
        {
            foreach (var row in table.Rows)
            {
                // The cells of a row share the table width equally; DevExpress uses each cell's
                // own width.
                var cellWidth = tableWidth / row.Cells.Count;
                var layouts = row.Cells.Select(cell =>
                {
                    var font = CreateFont(cell.Paragraph.Format);
                    return new { Cell = cell, Font = font, Lines = Wrap(cell.Paragraph.Text.ToString(), font, cellWidth - 2 * CellPadding) };
                }).ToList();
                var rowHeight = layouts.Max(layout => layout.Lines.Count * layout.Font.GetHeight()) + 2 * CellPadding;
                // A row that does not fit moves whole to a new page and is never split, so a row
                // taller than the body area runs past the bottom; DevExpress can break a row
                // across pages.
                if (m_y + rowHeight > m_bottom && m_y > m_top)
                {
                    NewPage();
                }

                foreach (var layout in layouts)
                {
                    var left = m_section.Margins.Left + layout.Cell.Index * cellWidth;
                    if (!layout.Cell.BackgroundColor.IsEmpty)
                    {
                        m_graphics.DrawRectangle(new XSolidBrush(ToXColor(layout.Cell.BackgroundColor)), left, m_y, cellWidth, rowHeight);
                    }

                    var y = m_y + CellPadding;
                    foreach (var line in layout.Lines)
                    {
                        DrawLine(line, layout.Font, layout.Cell.Paragraph, left + CellPadding, cellWidth - 2 * CellPadding, y);
                        y += layout.Font.GetHeight();
                    }
                }

                foreach (var cell in row.Cells)
                {
                    var left = m_section.Margins.Left + cell.Index * cellWidth;
                    DrawBorder(table.GetCellBorder(cell, 't'), left, m_y, left + cellWidth, m_y);
                    DrawBorder(table.GetCellBorder(cell, 'b'), left, m_y + rowHeight, left + cellWidth, m_y + rowHeight);
                    DrawBorder(table.GetCellBorder(cell, 'l'), left, m_y, left, m_y + rowHeight);
                    DrawBorder(table.GetCellBorder(cell, 'r'), left + cellWidth, m_y, left + cellWidth, m_y + rowHeight);
                }

                m_y += rowHeight;
            }
        }

        private void DrawBorder(TableBorder border, double x1, double y1, double x2, double y2)
        {
            if (!border.IsVisible)
            {
                return;
            }

            var pen = new XPen(ToXColor(border.LineColor.IsEmpty ? Color.Black : border.LineColor), border.LineThickness);
            m_graphics.DrawLine(pen, x1, y1, x2, y2);
        }

        private void DrawLine(string line, XFont font, Paragraph paragraph, double left, double width, double y)
        {
            var textWidth = m_graphics.MeasureString(line, font).Width;
            // Justified paragraphs are drawn left-aligned here; DevExpress stretches their lines
            // to both edges.
            var x = paragraph.Alignment == ParagraphAlignment.Center ? left + (width - textWidth) / 2
                : paragraph.Alignment == ParagraphAlignment.Right ? left + width - textWidth
                : left;
            var color = paragraph.Format.ForeColor.IsEmpty ? Color.Black : paragraph.Format.ForeColor;
            m_graphics.DrawString(line, font, new XSolidBrush(ToXColor(color)), x, y, XStringFormats.TopLeft);
        }

        /// <summary>
        /// Splits text into lines that fit a width, at line breaks and spaces (long words are cut)
        /// </summary>
        private List<string> Wrap(string text, XFont font, double width)
        {
            var lines = new List<string>();
            foreach (var paragraphLine in text.Split('\n'))
            {
                var line = string.Empty;
                foreach (var word in paragraphLine.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (m_graphics.MeasureString(candidate, font).Width <= width || candidate.Length == 0)
                    {
                        line = candidate;
                        continue;
                    }

                    if (line.Length > 0)
                    {
                        lines.Add(line);
                    }
                    line = word;
                    while (line.Length > 1 && m_graphics.MeasureString(line, font).Width > width)
                    {
                        var fit = line.Length - 1;
                        while (fit > 1 && m_graphics.MeasureString(line.Substring(0, fit), font).Width > width)
                        {
                            fit--;
                        }
                        lines.Add(line.Substring(0, fit));
                        line = line.Substring(fit);
                    }
                }
                lines.Add(line);
            }

            return lines;
        }

        private static XFont CreateFont(CharacterFormat format)
        {
            var style = (format.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (format.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular)
                | (format.Underline != UnderlineType.None ? XFontStyleEx.Underline : XFontStyleEx.Regular);
            return new XFont(format.FontName, format.FontSize > 0 ? format.FontSize : 11, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
        }

        private static XColor ToXColor(Color color)
        {
            return XColor.FromArgb(color.A, color.R, color.G, color.B);
        }
    }

    /// <summary>
    /// Finds TrueType files for PDFsharp in the usual font folders (Windows, Linux, user folders);
    /// a missing family falls back to a metric-compatible one, then to DejaVu Sans / Liberation Sans / Arial, then to any font
    /// </summary>
    internal sealed class SystemFontResolver : IFontResolver
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, string> s_substitutes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Calibri", "Carlito" },
            { "Cambria", "Caladea" },
            { "Arial", "Liberation Sans" },
            { "Times New Roman", "Liberation Serif" },
            { "Courier New", "Liberation Mono" }
        };

        private readonly Dictionary<string, string> m_files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private SystemFontResolver()
        {
            var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            var folders = new[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
                Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts")
            };
            foreach (var folder in folders.Where(folder => !string.IsNullOrEmpty(folder) && Directory.Exists(folder)))
            {
                try
                {
                    foreach (var file in Directory.EnumerateFiles(folder, "*.ttf", SearchOption.AllDirectories).OrderBy(file => file, StringComparer.Ordinal))
                    {
                        var name = Path.GetFileNameWithoutExtension(file);
                        if (!m_files.ContainsKey(name))
                        {
                            m_files.Add(name, file);
                        }
                    }
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    // An unreadable folder just gives no fonts
                }
            }
        }

        /// <summary>
        /// Installs the resolver unless the application has installed one
        /// </summary>
        internal static void Register()
        {
            lock (s_lock)
            {
                if (GlobalFontSettings.FontResolver != null)
                {
                    return;
                }

                var resolver = new SystemFontResolver();
                if (resolver.m_files.Count == 0)
                {
                    throw new InvalidOperationException("No TrueType font was found for the PDF export; install one (for example the fonts-dejavu-core package).");
                }
                GlobalFontSettings.FontResolver = resolver;
            }
        }

        /// <inheritdoc />
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string substitute;
            var families = new List<string> { familyName };
            if (s_substitutes.TryGetValue(familyName, out substitute))
            {
                families.Add(substitute);
            }
            families.AddRange(new[] { "DejaVu Sans", "Liberation Sans", "Arial" });

            foreach (var family in families)
            {
                var file = Find(family, isBold, isItalic);
                if (file != null)
                {
                    return new FontResolverInfo(file);
                }

                file = Find(family, false, false);
                if (file != null)
                {
                    return new FontResolverInfo(file, isBold, isItalic);
                }
            }

            return new FontResolverInfo(m_files.Values.First(), isBold, isItalic);
        }

        /// <inheritdoc />
        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }

        private string Find(string family, bool bold, bool italic)
        {
            var stem = family.Replace(" ", string.Empty);
            var suffixes = bold && italic ? new[] { "-BoldItalic", "-BoldOblique", "bi", "z" }
                : bold ? new[] { "-Bold", "bd", "b" }
                : italic ? new[] { "-Italic", "-Oblique", "i" }
                : new[] { string.Empty, "-Regular", "-Book" };
            string file = null;
            suffixes.FirstOrDefault(suffix => m_files.TryGetValue(stem + suffix, out file));
            return file;
        }
    }
}
