/*
 * Exports sales.Item to CSV and fixed-width text and reads the files back as lines. The tests
 * check the header, quoting, separators, encoding and value formats, the grid and alignment, and
 * how a value wider than its column is truncated, wrapped or refused.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Export
{
    /// <summary>CSV and text (grid-delimited or fixed width) files, one per table, with the format's options.</summary>
    public class TextExportTests
    {
        [Fact]
        public async Task ExportsTheCheckedColumnsToCsvWithItsQuotingEncodingAndValueFormats()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                // The defaults (UTF-16, ';', every value quoted) and the value options of the CSV format...
                var configuration = new CsvExportConfiguration { ExportDirectory = db.Folder, Date = "yyyy-MM-dd", Boolean = 1, Null = 1 };
                Shop.AddTable(configuration, connector, "sales.Item", "Name", "Note", "Sold", "Price", "Paid");

                var errors = await Shop.ExportAsync(connector, configuration);

                Assert.Empty(errors.Errors);
                // FF FE is the UTF-16 little-endian byte order mark, so the default encoding is
                // UTF-16.
                Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(db.File("sales.Item.csv")).Take(2));
                // The header is left unquoted; the quotes inside Ann's note are doubled; NULL and
                // TRUE/FALSE come from the Null and Boolean options, and 12.5 is written as 12.50.
                Assert.Equal(new[]
                {
                    "Name;Note;Sold;Price;Paid",
                    "\"Ann\";\"says \"\"hi\"\", twice\";\"1990-05-17\";\"150.25\";\"TRUE\"",
                    "\"Zoë 中文\";\"NULL\";\"NULL\";\"12.50\";\"FALSE\"",
                    "\"Cid\";\"it's <b>\";\"2021-12-31\";\"0.50\";\"TRUE\""
                }, File.ReadAllLines(db.File("sales.Item.csv"), Encoding.Unicode));
            }
        }

        [Fact]
        public async Task WithoutHeaderOrForcedQuotesQuotesOnlyValuesHoldingTheSeparatorOrTheQuote()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                var configuration = new CsvExportConfiguration
                {
                    ExportDirectory = db.Folder, ExportHeader = false, ForceQuote = false, SeparatorChar = ' ', QuoteChar = '\'', Encoding = TextEncoding.Utf8
                };
                Shop.AddTable(configuration, connector, "sales.Item", "Id", "Note");
                // Puts a line break into the second row's note.
                db.Execute("UPDATE [sales].[Item] SET [Note] = N'two' + CHAR(10) + N'lines' WHERE [Id] = 2");

                await Shop.ExportAsync(connector, configuration);

                // Ids are never quoted; each note is quoted, and the line break splits row 2
                // across two read-back lines; Cid's apostrophe, which is the quote character here,
                // is doubled, while the double quotes in Ann's note stay as they are.
                Assert.Equal(new[] { "1 'says \"hi\", twice'", "2 'two", "lines'", "3 'it''s <b>'" }, File.ReadAllLines(db.File("sales.Item.csv")));
            }
        }

        /// <summary>
        /// Each column is 10 characters wide, and with the grid a line is 34 characters: three
        /// columns and four bars. Note is cut to "says \"hi\",", NULL shows as "null", and without
        /// the grid right alignment pads on the left.
        /// </summary>
        [Theory]
        [InlineData(true, HorizontalTextAlignment.Left,
            "==================================|Name      |Note      |Price     |==================================" +
            "|Ann       |says \"hi\",|150.25    |----------------------------------|Zoë 中文    |null      |12.50     |----------------------------------")]
        [InlineData(false, HorizontalTextAlignment.Right, "      Name      Note     Price       Annsays \"hi\",    150.25    Zoë 中文      null     12.50")]
        public async Task ExportsTextInColumnsOfTheSetLengthWithOrWithoutGrid(bool grid, HorizontalTextAlignment alignment, string lines)
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                var configuration = new TextExportConfiguration
                {
                    ExportDirectory = db.Folder, ShowGrid = grid, Alignment = alignment, ExportAllRows = false, ExportFromRow = 1, ExportToRow = 2
                };
                Shop.AddTable(configuration, connector, "sales.Item", "Name", "Note", "Price");

                await Shop.ExportAsync(connector, configuration);

                // Concatenating the lines drops the line breaks, so each case fits one expected
                // string.
                Assert.Equal(lines, string.Concat(File.ReadAllLines(db.File("sales.Item.txt"))));
            }
        }

        /// <summary>
        /// A single 10-character column sits between 12-dash rules. Truncate keeps the first 10
        /// characters; Wrap carries " twice" onto a second line; Abort leaves Ann's row out and
        /// reports the error, yet still writes the other two rows.
        /// </summary>
        [Theory]
        [InlineData(LongDataAction.Truncate, "------------|says \"hi\",|------------", null)]
        [InlineData(LongDataAction.Wrap, "------------|says \"hi\",|| twice    |------------", null)]
        [InlineData(LongDataAction.Abort, "------------", "Error exporting the table sales.Item: The column data 'says \"hi\", twice' is longer than the column length 10.")]
        public async Task TruncatesWrapsOrRefusesLongerData(LongDataAction action, string firstRow, string error)
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                var configuration = new TextExportConfiguration { ExportDirectory = db.Folder, LongColumnDataAction = action, IncludeHeader = false };
                Shop.AddTable(configuration, connector, "sales.Item", "Note");

                var errors = await Shop.ExportAsync(connector, configuration);

                Assert.Equal(firstRow + "|null      |------------|it's <b>  |------------", string.Concat(File.ReadAllLines(db.File("sales.Item.txt"))));
                // SingleOrDefault yields null when no error was recorded, which the first two
                // cases expect.
                Assert.Equal(error, errors.Errors.SingleOrDefault());
            }
        }
    }
}
