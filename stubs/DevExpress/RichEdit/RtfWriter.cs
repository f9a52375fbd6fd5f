// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
// Writes Rich Text Format by hand: nothing at hand writes RTF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// RTF writer of the document model
    /// </summary>
    internal sealed class RtfWriter
    {
        private readonly List<string> m_fonts = new List<string>();
        private readonly List<Color> m_colors = new List<Color>();
        private readonly StringBuilder m_body = new StringBuilder();

        internal static void Save(Document document, string fileName)
        {
            var writer = new RtfWriter();
            var section = document.Sections[0];
            writer.WriteSection(section);
            if (section.Header != null)
            {
                writer.WriteHeaderFooter("header", section.Header);
            }
            if (section.Footer != null)
            {
                writer.WriteHeaderFooter("footer", section.Footer);
            }

            var textWidth = section.Page.Width - section.Margins.Left - section.Margins.Right;
            foreach (var block in document.Blocks)
            {
                var table = block as Table;
                if (table == null)
                {
                    writer.WriteParagraph((Paragraph)block, false);
                    writer.m_body.Append("\\par\r\n");
                }
                else
                {
                    writer.WriteTable(table, textWidth);
                }
            }

            // RTF is 7-bit text: every other character was written as \u
            File.WriteAllText(fileName, writer.Assemble(), Encoding.ASCII);
        }

        private string Assemble()
        {
            var rtf = new StringBuilder("{\\rtf1\\ansi\\ansicpg1252\\deff0\\uc1\r\n{\\fonttbl");
            for (var index = 0; index < m_fonts.Count; index++)
            {
                rtf.Append("{\\f").Append(index).Append("\\fnil ").Append(Escape(m_fonts[index])).Append(";}");
            }
            rtf.Append("}\r\n{\\colortbl;");
            foreach (var color in m_colors)
            {
                rtf.AppendFormat(CultureInfo.InvariantCulture, "\\red{0}\\green{1}\\blue{2};", color.R, color.G, color.B);
            }
            rtf.Append("}\r\n").Append(m_body).Append("}\r\n");
            return rtf.ToString();
        }

        private void WriteSection(Section section)
        {
            int width = Twips(section.Page.Width), height = Twips(section.Page.Height);
            int left = Twips(section.Margins.Left), right = Twips(section.Margins.Right), top = Twips(section.Margins.Top), bottom = Twips(section.Margins.Bottom);
            var landscape = section.Page.Landscape ? "\\landscape" : string.Empty;
            m_body.AppendFormat(CultureInfo.InvariantCulture, "\\paperw{0}\\paperh{1}\\margl{2}\\margr{3}\\margt{4}\\margb{5}{6}\r\n", width, height, left, right, top, bottom, landscape);
            // The header and footer distances are always 720 twips (half an inch) in this stub,
            // whereas DevExpress writes each section's own header and footer offsets.
            m_body.AppendFormat(CultureInfo.InvariantCulture, "\\sectd{6}\\pgwsxn{0}\\pghsxn{1}\\marglsxn{2}\\margrsxn{3}\\margtsxn{4}\\margbsxn{5}\\headery720\\footery720\r\n",
                width, height, left, right, top, bottom, section.Page.Landscape ? "\\lndscpsxn" : string.Empty);
        }

        private void WriteHeaderFooter(string kind, SubDocument content)
        {
            m_body.Append('{').Append('\\').Append(kind).Append(' ');
            foreach (var paragraph in content.AllParagraphs())
            {
                WriteParagraph(paragraph, false);
                m_body.Append("\\par");
            }
            m_body.Append("}\r\n");
        }

        private void WriteTable(Table table, float textWidth)
        {
            var tableWidth = table.GetWidth(textWidth);
            foreach (var row in table.Rows)
            {
                m_body.Append("\\trowd\\trgaph108\\trleft0").Append(table.TableLayout == TableLayoutType.Autofit ? "\\trautofit1" : string.Empty).Append("\r\n");
                foreach (var cell in row.Cells)
                {
                    WriteBorder("clbrdrt", table.GetCellBorder(cell, 't'));
                    WriteBorder("clbrdrl", table.GetCellBorder(cell, 'l'));
                    WriteBorder("clbrdrb", table.GetCellBorder(cell, 'b'));
                    WriteBorder("clbrdrr", table.GetCellBorder(cell, 'r'));
                    if (!cell.BackgroundColor.IsEmpty)
                    {
                        m_body.Append("\\clcbpat").Append(ColorIndex(cell.BackgroundColor));
                    }
                    // Every cell in a row gets an equal share of the table width, whatever its own
                    // width. For example, a table 468 points wide with 3 cells puts the right cell
                    // edges at 3120, 6240 and 9360 twips. DevExpress instead exports each cell's
                    // own width.
                    m_body.Append("\\cellx").Append(Twips(tableWidth * (cell.Index + 1) / row.Cells.Count)).Append("\r\n");
                }
                foreach (var cell in row.Cells)
                {
                    WriteParagraph(cell.Paragraph, true);
                    m_body.Append("\\cell\r\n");
                }
                m_body.Append("\\row\r\n");
            }
        }

        private void WriteBorder(string keyword, TableBorder border)
        {
            m_body.Append('\\').Append(keyword);
            if (!border.IsVisible)
            {
                m_body.Append("\\brdrnone");
                return;
            }

            m_body.Append("\\brdrs\\brdrw").Append(Math.Min(75, Math.Max(1, Twips(border.LineThickness))));
            m_body.Append("\\brdrcf").Append(ColorIndex(border.LineColor.IsEmpty ? Color.Black : border.LineColor));
        }

        private void WriteParagraph(Paragraph paragraph, bool inTable)
        {
            var format = paragraph.Format;
            m_body.Append("\\pard\\plain").Append(inTable ? "\\intbl" : string.Empty);
            switch (paragraph.Alignment)
            {
                case ParagraphAlignment.Center:
                    m_body.Append("\\qc");
                    break;
                case ParagraphAlignment.Right:
                    m_body.Append("\\qr");
                    break;
                case ParagraphAlignment.Justify:
                    m_body.Append("\\qj");
                    break;
            }

            var font = m_fonts.IndexOf(format.FontName);
            if (font < 0)
            {
                font = m_fonts.Count;
                m_fonts.Add(format.FontName);
            }
            m_body.Append("\\f").Append(font).Append("\\fs").Append((int)Math.Round(format.FontSize * 2));
            m_body.Append(format.Bold ? "\\b" : string.Empty).Append(format.Italic ? "\\i" : string.Empty);
            m_body.Append(format.Underline != UnderlineType.None ? "\\ul" : string.Empty);
            if (!format.ForeColor.IsEmpty)
            {
                m_body.Append("\\cf").Append(ColorIndex(format.ForeColor));
            }
            m_body.Append(' ').Append(Escape(paragraph.Text.ToString()));
        }

        /// <summary>
        /// Index of a colour in the colour table (0 is the automatic colour)
        /// </summary>
        private int ColorIndex(Color color)
        {
            var argb = color.ToArgb();
            var index = m_colors.FindIndex(known => known.ToArgb() == argb);
            if (index < 0)
            {
                index = m_colors.Count;
                m_colors.Add(color);
            }

            return index + 1;
        }

        private static string Escape(string text)
        {
            var escaped = new StringBuilder(text.Length);
            foreach (var character in text)
            {
                switch (character)
                {
                    case '\\':
                    case '{':
                    case '}':
                        escaped.Append('\\').Append(character);
                        break;
                    case '\n':
                        escaped.Append("\\line ");
                        break;
                    case '\t':
                        escaped.Append("\\tab ");
                        break;
                    default:
                        if (character >= 32 && character < 128)
                        {
                            escaped.Append(character);
                        }
                        else if (character > 127)
                        {
                            escaped.Append("\\u").Append((short)character).Append('?');
                        }
                        break;
                }
            }

            return escaped.ToString();
        }

        private static int Twips(float points)
        {
            return (int)Math.Round(points * 20);
        }
    }
}
