/*
 * Exports dbo.Customer from the shop database to docx, RTF and PDF with one styled configuration,
 * and checks each file with a reader for its format. Other tests import exported or hand-built
 * docx files into dbo.Person. Styled sets colours, a border, Letter portrait, margins, and header
 * and footer text, so each format's checks look for the same settings in that format's own units.
 * Each test owns a fresh TestDatabase whose folder holds the files. PdfText rebuilds the page's
 * strings from its fonts' ToUnicode maps, because the PDF content holds glyph codes rather than
 * characters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NPOI.XWPF.UserModel;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Export;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Office
{
    /// <summary>Word (.docx), RTF and PDF export, and Word import, through the factories.</summary>
    public class WordTests
    {
        /// <summary>
        /// Margins takes left, right, top and bottom in hundredths of an inch. Word and RTF measure
        /// in twips, so 50 becomes 720 (50 × 1440 / 100). PDF measures in points, so the Letter
        /// page is 612 by 792.
        /// </summary>
        private static WordExportConfiguration Styled(WordVersion version) => new WordExportConfiguration
        {
            Version = version, HeaderBackgroundColor = Color.Orange, OddDataRowBackgroundColor = Color.LightYellow,
            BorderColor = Color.Red, BorderWidth = 2, PageSize = PageSize.Letter, IsLandscapeOrientation = false,
            Margins = new Margins(50, 60, 70, 80), Header = "Customers", Footer = "The end"
        };

        [Theory]
        [InlineData(WordVersion.Word2007, "docx")]
        [InlineData(WordVersion.Word2003, "doc")] // Word 97-2003 has no writer here: the .doc file holds the .docx content
        public async Task ExportsATableToAWordDocumentWithColoursBordersPageSetupHeaderAndFooter(WordVersion version, string extension)
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                await OfficeData.ExportAsync(db, Styled(version), "dbo.Customer");

                using (var stream = File.OpenRead(db.File("dbo.Customer." + extension)))
                {
                    var docx = new XWPFDocument(stream);
                    var table = docx.Tables.Single();
                    Assert.Equal(OfficeData.Columns, table.Rows[0].GetTableCells().Select(cell => cell.GetText()));
                    Assert.Equal(new[] { "1", "Ann" }, table.Rows[1].GetTableCells().Take(2).Select(cell => cell.GetText()));
                    // The header row plus Ann and Bob make three rows.
                    Assert.Equal(3, table.Rows.Count);
                    // This checks the first cell's fill in each row: the header is orange, the
                    // first (odd) data row light yellow, and the second data row white.
                    Assert.Equal(new[] { "FFA500", "FFFFE0", "FFFFFF" }, table.Rows.Select(row => row.GetCell(0).GetColor()));
                    // Word border sizes are in eighths of a point, so a width of 2 gives 16.
                    Assert.Equal(("FF0000", 16), (table.InsideHBorderColor, table.InsideHBorderSize));

                    var section = docx.Document.body.sectPr;
                    // Letter is 8.5 by 11 inches, which in twips is 8.5 × 1440 = 12240 by 11 ×
                    // 1440 = 15840.
                    Assert.Equal((12240ul, 15840ul), (section.pgSz.w, section.pgSz.h));
                    // At 14.4 twips per hundredth of an inch, left 50 gives 720, right 60 gives
                    // 864, top 70 gives 1008 and bottom 80 gives 1152.
                    Assert.Equal((720ul, 864ul, 1008ul, 1152ul), (section.pgMar.left, section.pgMar.right, section.pgMar.top, section.pgMar.bottom));
                    var policy = docx.GetHeaderFooterPolicy();
                    // Only the text is compared, with surrounding whitespace trimmed off.
                    Assert.Equal(("Customers", "The end"), (policy.GetDefaultHeader().Text.Trim(), policy.GetDefaultFooter().Text.Trim()));
                }
            }
        }

        [Fact]
        public async Task ExportsATableToRtf()
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                await OfficeData.ExportAsync(db, Styled(WordVersion.Rtf), "dbo.Customer");

                var rtf = File.ReadAllText(db.File("dbo.Customer.rtf"));
                Assert.StartsWith("{\\rtf1", rtf);
                // These are the same page size and margins as in the docx test, written as RTF
                // twip control words.
                Assert.Contains("\\paperw12240\\paperh15840\\margl720\\margr864\\margt1008\\margb1152", rtf);
                // The pattern lets further formatting words follow \intbl before the space that
                // comes ahead of the cell text.
                Assert.Matches(@"\\intbl[^ ]* Name\\cell", rtf);
                Assert.Matches(@"\\intbl[^ ]* Ann\\cell", rtf);
                // There is one \row per table row: the header, Ann and Bob.
                Assert.Equal(3, Regex.Matches(rtf, @"\\row").Count);
                // Orange appears in the colour table as red 255, green 165, blue 0.
                Assert.Contains("\\red255\\green165\\blue0;", rtf);
                Assert.Matches(@"\{\\header \\pard\\plain\\qc[^ ]* Customers\\par\}", rtf);
            }
        }

        [Fact]
        public async Task ExportsATableToPdf()
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                await OfficeData.ExportAsync(db, Styled(WordVersion.Pdf), "dbo.Customer");

                // Single requires the whole table, with header and footer, to fit on one page.
                var page = PdfReader.Open(db.File("dbo.Customer.pdf"), PdfDocumentOpenMode.Import).Pages.Cast<PdfPage>().Single();
                Assert.Equal((612, 792), ((int)page.Width.Point, (int)page.Height.Point));
                // The header and footer strings come first in the content stream, then the six
                // column names, then Ann's first two cells: ten strings in all.
                Assert.Equal(new[] { "Customers", "The end" }.Concat(OfficeData.Columns).Concat(new[] { "1", "Ann" }), PdfText(page).Take(10));
                // Bob's row is only checked to appear somewhere on the page.
                Assert.Contains("Bob", PdfText(page));
            }
        }

        [Fact]
        public async Task ReportsATableWithMoreColumnsThanRtfHolds()
        {
            // This builds "[C1] int NULL, [C2] int NULL, …" up to C64, so Wide is the only table
            // in the database.
            var columns = string.Join(", ", Enumerable.Range(1, 64).Select(i => "[C" + i + "] int NULL"));
            using (var db = new TestDatabase("CREATE TABLE [dbo].[Wide] (" + columns + ");"))
            using (var connector = db.Connect())
            {
                var configuration = new WordExportConfiguration { Version = WordVersion.Rtf, ExportDirectory = db.Folder };
                configuration.AddExportTable(connector.Tables.Single());
                var errors = new TestErrorHandler();

                await DataExporterFactory.Create(connector, configuration).ExportAsync(new Progress<int>(), errors);

                // The default handler stops at the first error, and the test expects exactly one
                // message, containing the resource text.
                Assert.Contains(SelsaRen.Pump.Engine.Properties.Resources.TooManyExportColumns, errors.Errors.Single());
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task ImportsAnExportedDocxWithOrWithoutItsBookmarkedHeaderRow(bool includeHeader)
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                // The default configuration writes a .docx file. The import must give the same two
                // rows whether or not the export wrote a header row.
                await OfficeData.ExportAsync(db, new WordExportConfiguration { IncludeHeader = includeHeader }, "dbo.Customer");
                var configuration = new WordImportConfiguration { ImportFile = db.File("dbo.Customer.docx") };

                Assert.Equal(OfficeData.Customers, await OfficeData.ImportAsync(db, configuration, OfficeData.Columns));
            }
        }

        [Fact]
        public async Task ImportsEveryRowOfTheFirstTableOfADocumentTrimmedWhenTrimming()
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                var docx = new XWPFDocument();
                // There are two tables: the first is 2×2, holding (7, " Dee\t Jr ") and (8,
                // "Eve"); the second is 1×2, holding (9, "Zed"), which must not be imported.
                foreach (var rows in new[] { new[] { "7", " Dee\t Jr ", "8", "Eve" }, new[] { "9", "Zed" } })
                {
                    var table = docx.CreateTable(rows.Length / 2, 2);
                    for (var i = 0; i < rows.Length; i++)
                    {
                        // Cell i goes to row i / 2, column i % 2; for example, i = 3 puts "Eve" in
                        // row 1, column 1.
                        table.GetRow(i / 2).GetCell(i % 2).SetText(rows[i]);
                    }
                }
                using (var stream = File.Create(db.File("people.docx")))
                {
                    docx.Write(stream);
                }
                var configuration = new WordImportConfiguration { ImportFile = db.File("people.docx"), AutoTrimValues = true };

                var imported = await OfficeData.ImportAsync(db, configuration, "Id", "Name");

                // Trimming removes only the outer spaces and keeps the inner tab and space. Id
                // comes back as an int from Person's int column.
                Assert.Equal(new[] { new object[] { 7, "Dee\t Jr" }, new object[] { 8, "Eve" } }, imported);
            }
        }

        /// <summary>The strings a PDF page shows, decoded with the ToUnicode maps of its fonts.</summary>
        private static List<string> PdfText(PdfPage page)
        {
            // One dictionary serves all fonts on the page, so a code found in more than one map
            // keeps the last font's character.
            var characters = new Dictionary<int, char>();
            var fonts = page.Resources.Elements.GetDictionary("/Font");
            foreach (var name in fonts.Elements.Keys)
            {
                // ASCII decoding is enough because CMap syntax is plain ASCII text.
                var map = Encoding.ASCII.GetString(fonts.Elements.GetDictionary(name).Elements.GetDictionary("/ToUnicode").Stream.UnfilteredValue);
                // Each match is a bfrange entry <first><last><start>, mapping codes first to last
                // onto consecutive characters from start. For example, <0003><0005><0041> maps 3,
                // 4 and 5 to A, B and C.
                foreach (Match range in Regex.Matches(map, "<([0-9A-F]{4})><([0-9A-F]{4})><([0-9A-F]{4})>"))
                {
                    var codes = range.Groups.Cast<Group>().Skip(1).Select(group => Convert.ToInt32(group.Value, 16)).ToArray();
                    for (var code = codes[0]; code <= codes[1]; code++)
                    {
                        characters[code] = (char)(codes[2] + code - codes[0]);
                    }
                }
            }
            // Only Tj operators are read. Each string operand holds two bytes per glyph, high byte
            // first, and every code must be in the maps or the dictionary lookup throws.
            return ContentReader.ReadContent(page).OfType<COperator>().Where(op => op.OpCode.Name == "Tj")
                .Select(op => ((CString)op.Operands[0]).Value)
                .Select(glyphs => string.Concat(Enumerable.Range(0, glyphs.Length / 2).Select(i => characters[glyphs[2 * i] << 8 | glyphs[2 * i + 1]])))
                .ToList();
        }
    }
}
