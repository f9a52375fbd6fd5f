/*
 * Runs exports against a database seeded with the three sales.Item rows of Shop.Script and checks
 * the rules that hold whatever the format: which rows are chosen, when pre- and post-queries run,
 * one file per table or custom query, progress counts, validation messages and per-table error
 * reporting. Each test builds a configuration, adds tables through Shop.AddTable, runs
 * Shop.ExportAsync, then reads the files back or inspects the returned error handler. Names gives
 * a bare CSV layout so that a one-column export reads back as one plain line per row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Independentsoft.Office.Odf;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Export
{
    /// <summary>What every exporter shares: the rows chosen, pre- and post-export queries, custom queries, progress, errors.</summary>
    public class ExportRulesTests
    {
        /// <summary>Records the reports as they come.</summary>
        private sealed class Reports : List<int>, IProgress<int>
        {
            /// <summary>
            /// Each reported value is appended, so the test can compare the whole sequence of
            /// progress values in the order they arrived.
            /// </summary>
            public void Report(int value) => Add(value);
        }

        /// <summary>
        /// With no header, no forced quotes and UTF-8, each exported row is a bare line that
        /// File.ReadAllLines returns unchanged.
        /// </summary>
        private static CsvExportConfiguration Names(string folder) =>
            new CsvExportConfiguration { ExportDirectory = folder, ExportHeader = false, ForceQuote = false, Encoding = TextEncoding.Utf8 };

        /// <summary>
        /// Worked cases: 2 to 3 gives the second and third rows (Zoë, Cid); 1 to 1 gives only Ann;
        /// the filter keeps Ann (150.25) and Zoë (12.50) and drops Cid (0.50), and the range 3 to 3
        /// given with it does not cut that result down; with all rows, a range of 0 to 0 is
        /// accepted.
        /// </summary>
        [Theory]
        [InlineData(true, null, 0, 0, "Ann Zoë 中文 Cid")]
        [InlineData(false, null, 2, 3, "Zoë 中文 Cid")]
        [InlineData(false, null, 1, 1, "Ann")]
        [InlineData(false, "WHERE [Price] > 1", 3, 3, "Ann Zoë 中文")]
        public async Task ExportsAllRowsTheRowRangeOrTheFilteredRows(bool all, string filter, int from, int to, string names)
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                var configuration = Names(db.Folder);
                configuration.ExportAllRows = all;
                configuration.ExportFilter = filter;
                configuration.ExportFromRow = from;
                configuration.ExportToRow = to;
                Shop.AddTable(configuration, connector, "sales.Item", "Name");

                await Shop.ExportAsync(connector, configuration);

                // Joining with spaces turns the file into one string that holds the names in row
                // order.
                Assert.Equal(names, string.Join(" ", File.ReadAllLines(db.File("sales.Item.csv"))));
            }
        }

        [Fact]
        public async Task RunsThePreQueriesBeforeAndThePostQueriesAfterTheExport()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                // Two batches split by GO: the first inserts Go Dee, the second deletes Id 1
                // (Ann); the file is read as an external query through isExternal.
                File.WriteAllText(db.File("pre.sql"), "INSERT INTO [sales].[Item] ([Name], [Paid]) VALUES (N'Go Dee', 0)\nGO\nDELETE FROM [sales].[Item] WHERE [Id] = 1");
                var configuration = Names(db.Folder);
                configuration.PreQueries.Add(new CustomQuery(db.File("pre.sql"), isExternal: true));
                configuration.PostQueries.Add(new CustomQuery("post", "UPDATE [sales].[Item] SET [Name] = N'Changed'"));
                Shop.AddTable(configuration, connector, "sales.Item", "Name");

                await Shop.ExportAsync(connector, configuration);

                // Ann is missing and Go Dee is present, so both pre-query batches ran before the
                // rows were read; the original names show the post-query had not yet run.
                Assert.Equal(new[] { "Zoë 中文", "Cid", "Go Dee" }, File.ReadAllLines(db.File("sales.Item.csv")));
                // The three rows left after the pre-queries are all renamed, so the post-query ran
                // once the export was done.
                Assert.Equal(3, db.Scalar("SELECT COUNT(*) FROM [sales].[Item] WHERE [Name] = N'Changed'"));
            }
        }

        [Fact]
        public async Task ExportsEachTableAndCustomQueryToAFileOfItsOwnAndReportsTheRowsOfEach()
        {
            // Adds a second table with a single row, so each source's row count can be told apart
            // in the progress reports.
            using (var db = new TestDatabase(Shop.Script + "CREATE TABLE [dbo].[Tag] ([Code] nvarchar(10) NOT NULL); INSERT INTO [dbo].[Tag] VALUES (N'x');"))
            using (var connector = db.Connect())
            {
                var configuration = Names(db.Folder);
                Shop.AddTable(configuration, connector, "sales.Item", "Name");
                Shop.AddTable(configuration, connector, "dbo.Tag");
                // The custom query selects the paid rows, Ann and Cid, and is written to a file
                // named after the query, with two columns joined by the default ';' separator.
                configuration.AddCustomQuery("Paid", "SELECT [Name], [Price] FROM [sales].[Item] WHERE [Paid] = 1");
                var progress = new Reports();

                await Shop.ExportAsync(connector, configuration, progress);

                Assert.Equal(new[] { "Ann", "Zoë 中文", "Cid" }, File.ReadAllLines(db.File("sales.Item.csv")));
                Assert.Equal(new[] { "x" }, File.ReadAllLines(db.File("dbo.Tag.csv")));
                Assert.Equal(new[] { "Ann;150.25", "Cid;0.50" }, File.ReadAllLines(db.File("Paid.csv")));
                // Progress restarts at 1 for each source and counts its rows in order: 1, 2, 3 for
                // sales.Item, 1 for dbo.Tag and 1, 2 for the Paid query.
                Assert.Equal(new[] { 1, 2, 3, 1, 1, 2 }, progress);
            }
        }

        [Theory]
        [InlineData("csv")]
        [InlineData("rtf")]
        [InlineData("odt")]
        public async Task WritesDateTimesInTheFormatOfTheFormatsOwnOptionsOnA24HourClock(string extension)
        {
            // The hour 13 tells a 24-hour clock apart from a 12-hour one in the expected text.
            using (var db = new TestDatabase("CREATE TABLE [dbo].[Visit] ([At] datetime NOT NULL); INSERT INTO [dbo].[Visit] VALUES ('2020-01-02 13:30:00');"))
            using (var connector = db.Connect())
            {
                // Each format uses the default options of its own configuration type; the cast
                // gives the conditional expression a common type.
                ExportConfiguration configuration = extension == "csv" ? new CsvExportConfiguration()
                    : extension == "rtf" ? new WordExportConfiguration { Version = WordVersion.Rtf } : (ExportConfiguration)new OdtExportConfiguration();
                configuration.ExportDirectory = db.Folder;
                Shop.AddTable(configuration, connector, "dbo.Visit");

                await Shop.ExportAsync(connector, configuration);

                string file = db.File("dbo.Visit." + extension);
                // ODT is a zipped document, so its single table cell is read with TextDocument
                // instead of searching the raw file text.
                Assert.Contains("02-Jan-2020 13:30:00", extension == "odt" ? new TextDocument(file).GetTables().Single().Rows.Single().Cells.Single().Value : File.ReadAllText(file));
            }
        }

        [Theory]
        [InlineData("", 1, 2, "The export directory is not specified.")]
        [InlineData("dir", 0, 2, "The first row to export must be 1 or greater.")]
        [InlineData("dir", 1, 0, "The last row to export must be 1 or greater.")]
        [InlineData("dir", 3, 2, "The first row to export must not be greater than the last row to export.")]
        public async Task RefusesAMissingDirectoryOrAWrongRowRange(string directory, int from, int to, string message)
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                // The empty-directory case passes "", and every other case passes a real folder so
                // only the row range is at fault.
                var configuration = Names(directory == "" ? "" : db.Folder);
                // The row range is only validated when not all rows are exported.
                configuration.ExportAllRows = false;
                configuration.ExportFromRow = from;
                configuration.ExportToRow = to;
                Shop.AddTable(configuration, connector, "sales.Item");

                // Validation throws out of ExportAsync rather than being handed to the error
                // handler, even though the handler continues on error.
                var error = await Assert.ThrowsAsync<InvalidOperationException>(() => Shop.ExportAsync(connector, configuration));

                Assert.Equal(message, error.Message);
            }
        }

        [Fact]
        public async Task ReportsAFileThatCannotBeCreatedAndGoesOnWithTheNextTable()
        {
            // dbo.Tag has no rows, yet it still gets its own error, so the file is attempted
            // whatever the row count.
            using (var db = new TestDatabase(Shop.Script + "CREATE TABLE [dbo].[Tag] ([Code] nvarchar(10) NOT NULL);"))
            using (var connector = db.Connect())
            {
                // The folder named here is never created, so creating each export file fails.
                var configuration = Names(db.File("missing"));
                Shop.AddTable(configuration, connector, "sales.Item");
                Shop.AddTable(configuration, connector, "dbo.Tag");

                // The handler continues on error, so the failure on sales.Item is recorded and
                // dbo.Tag is still attempted.
                var errors = await Shop.ExportAsync(connector, configuration);

                Assert.Equal(new[]
                {
                    "Error exporting the table sales.Item: Cannot create the export file 'sales.Item.csv' in the folder '" + db.File("missing") + "'.",
                    "Error exporting the table dbo.Tag: Cannot create the export file 'dbo.Tag.csv' in the folder '" + db.File("missing") + "'."
                }, errors.Errors);
            }
        }
    }
}
