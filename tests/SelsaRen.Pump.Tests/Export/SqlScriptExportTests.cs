/*
 * Exports sales.Item as SQL scripts and proves them by running them. An INSERT script imported
 * into an empty copy must reproduce the rows. UPDATE, DELETE and MERGE scripts are run against a
 * damaged table and must restore exactly what they cover. The file header is then checked line by
 * line. Rows are compared through Shop.Rows, which renders each row as pipe-joined text with bytes
 * in hex.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Export
{
    /// <summary>SQL scripts of the rows: INSERT, UPDATE, DELETE and MERGE statements that SQL Server runs, with the file header.</summary>
    public class SqlScriptExportTests
    {
        /// <summary>
        /// Ordering by Id lets the two row lists be compared position by position, and including
        /// Photo checks that binary data round-trips.
        /// </summary>
        private const string ItemRows = "SELECT [Id], [Name], [Note], [Sold], [Price], [Paid], [Photo] FROM [sales].[Item] ORDER BY [Id]";

        [Fact]
        public async Task AnInsertScriptImportedBackGivesTheSameRows()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var copy = new TestDatabase(Shop.Schema))
            using (var connector = db.Connect())
            using (var copyConnector = copy.Connect())
            {
                var configuration = new SqlExportConfiguration { ExportDirectory = db.Folder };
                Shop.AddTable(configuration, connector, "sales.Item");
                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);
                // The N prefix keeps the Unicode name intact in the script.
                Assert.Contains("N'Zoë 中文'", File.ReadAllText(db.File("sales.Item.sql")));

                var import = new SqlImportConfiguration { ImportFile = db.File("sales.Item.sql") };
                import.TargetTable = copyConnector.Tables.Single(t => t.FullName == "sales.Item");
                // Id is left out of the mapping, so matching Ids rely on the copy's identity
                // numbering the three inserted rows 1, 2 and 3.
                string[] columns = { "Name", "Note", "Sold", "Price", "Paid", "Photo" };
                for (int i = 0; i < columns.Length; i++)
                {
                    import.AddColumnMapping(columns[i], i);
                }
                var errors = new TestErrorHandler();
                await DataImporterFactory.Create(copyConnector, import).ImportAsync(new Progress<int>(), errors);

                Assert.Empty(errors.Errors);
                Assert.Equal(Shop.Rows(db, ItemRows), Shop.Rows(copy, ItemRows));
            }
        }

        [Theory]
        [InlineData(SqlStatement.Merge, 3)]
        [InlineData(SqlStatement.Update, 2)]
        [InlineData(SqlStatement.Delete, 0)]
        public async Task UpdateDeleteAndMergeScriptsRunOnTheServer(SqlStatement statement, int rows)
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                var configuration = new SqlExportConfiguration { ExportDirectory = db.Folder, Statement = statement };
                Shop.AddTable(configuration, connector, "sales.Item");
                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);
                var exported = Shop.Rows(db, ItemRows);
                // Damages the table after the export: every name is changed, every photo cleared,
                // and Cid (Id 3) is deleted.
                db.Execute("UPDATE [sales].[Item] SET [Name] = N'Changed', [Photo] = NULL; DELETE FROM [sales].[Item] WHERE [Id] = 3;");

                await connector.ExecuteScriptAsync(File.ReadAllText(db.File("sales.Item.sql")));

                // Merge restores all three rows, including the deleted one; Update can only
                // restore the two rows still present; Delete removes the exported rows and leaves
                // none, so the expected rows are the first 3, 2 or 0.
                Assert.Equal(exported.GetRange(0, rows), Shop.Rows(db, ItemRows));
            }
        }

        [Fact]
        public async Task AMergeScriptOfATableWithoutIdentityRuns()
        {
            // A text primary key and no identity column, with a NULL label on one row.
            using (var db = new TestDatabase("CREATE TABLE [dbo].[Tag] ([Code] nvarchar(10) NOT NULL PRIMARY KEY, [Label] nvarchar(20) NULL);" +
                                             "INSERT INTO [dbo].[Tag] VALUES (N'a', N'Alpha'), (N'b', NULL);"))
            using (var connector = db.Connect())
            {
                var configuration = new SqlExportConfiguration { ExportDirectory = db.Folder, Statement = SqlStatement.Merge };
                Shop.AddTable(configuration, connector, "dbo.Tag");
                await Shop.ExportAsync(connector, configuration);
                db.Execute("DELETE FROM [dbo].[Tag] WHERE [Code] = N'b'");

                await connector.ExecuteScriptAsync(File.ReadAllText(db.File("dbo.Tag.sql")));

                // The merge re-inserts the deleted row b; its NULL label renders as an empty
                // string through Convert.ToString.
                Assert.Equal(new[] { "a|Alpha", "b|" }, Shop.Rows(db, "SELECT [Code], [Label] FROM [dbo].[Tag] ORDER BY [Code]"));
            }
        }

        [Fact]
        public async Task WritesTheFileHeaderCommentsAndPrintsTheAppAsks()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                // As the app sets them from its options: author, legal text and creation date...
                var configuration = new SqlExportConfiguration { ExportDirectory = db.Folder, IncludeComments = true, IncludePrint = true };
                configuration.SetFileHeaderOptions(true, true, "Ann Author", true, "First line" + Environment.NewLine + "second line", true);
                Shop.AddTable(configuration, connector, "sales.Item", "Name");

                await Shop.ExportAsync(connector, configuration);

                string[] lines = File.ReadAllLines(db.File("sales.Item.sql"));
                // The first line is one character followed by 119 asterisks; Substring(1) skips
                // that first character.
                Assert.Equal(new string('*', 119), lines[0].Substring(1));
                Assert.Equal("Author:   Ann Author", lines[1]);
                Assert.Equal("Legal text:   First line", lines[2]);
                // The second line of the legal text goes on a line of its own, indented with
                // spaces.
                Assert.Equal("             second line", lines[3]);
                // CreationDate is read back from the configuration because it is set when the
                // export runs.
                Assert.Equal("Creation date:   " + configuration.CreationDate, lines[4]);
                Assert.Equal(new string('*', 119) + "/", lines[5]);
                Assert.Equal("USE [" + db.Name + "]", lines[7]);
                Assert.Equal("-- Insert rows into the table [sales].[Item]", lines[11]);
                // The comment and the Print come from IncludeComments and IncludePrint, and they
                // name the bracketed table.
                Assert.Equal("Print 'Insert rows into the table [sales].[Item]'", lines[13]);
            }
        }
    }
}
