/*
 * These tests check that each importer built by DataImporterFactory writes the same two people,
 * Ann and Bob, into an existing Person table. The file theory picks a configuration type and
 * content for each source, writes the content to a file, and hands it to ImportPeople.
 * ImportPeople sets the target table and column mapping, runs the import and returns the collected
 * errors. AssertPeople then checks the rows. The database test reads the same people from a second
 * test database, and the blob test fills a binary column of existing rows from files.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Import
{
    /// <summary>Each import source of DataImporterFactory lands its rows in an existing table, through the column mapping.</summary>
    public class ImportSourceTests
    {
        /// <summary>
        /// Id is an identity column, so AssertPeople's Id = 1 and Id = 2 conditions also prove that
        /// Ann was inserted before Bob. Photo stays out of the mapping and is only filled by the
        /// blob test.
        /// </summary>
        private const string People =
            "CREATE TABLE [dbo].[Person] ([Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY, [Name] nvarchar(50) NOT NULL, [Born] date NULL," +
            " [Balance] money NULL, [Photo] varbinary(max) NULL);";

        /// <summary>Maps source columns (Balance, Name, Born), in that order, to the target, and imports.</summary>
        private static async Task<TestErrorHandler> ImportPeople(DatabaseConnector connector, ImportConfiguration configuration)
        {
            // Single throws unless exactly one table of the connector has this full name, so a
            // missing table fails the test here rather than during the import.
            configuration.TargetTable = connector.Tables.Single(t => t.FullName == "dbo.Person");
            configuration.AddColumnMapping("Balance", 0);
            configuration.AddColumnMapping("Name", 1);
            configuration.AddColumnMapping("Born", 2);
            // Import errors are collected instead of thrown, so AssertPeople can require the list
            // to be empty.
            var errors = new TestErrorHandler();
            // The Progress has no handler, so progress reports are discarded.
            await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors);
            return errors;
        }

        private static void AssertPeople(TestDatabase db, TestErrorHandler errors)
        {
            Assert.Empty(errors.Errors);
            Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM [dbo].[Person]"));
            // Every expected value sits in the WHERE clause, so a wrong Name, Born or Id gives no
            // matching row and the assertion fails.
            Assert.Equal(150.25m, db.Scalar("SELECT [Balance] FROM [dbo].[Person] WHERE [Name] = N'Ann' AND [Born] = '1990-05-17' AND [Id] = 1"));
            // Each source writes Bob's missing birth date differently: an empty field, the text
            // null, an absent attribute or property, an empty cell, or SQL NULL. Each of them must
            // arrive as database NULL.
            Assert.Equal(DBNull.Value, db.Scalar("SELECT [Born] FROM [dbo].[Person] WHERE [Name] = N'Bob' AND [Balance] = 12.5 AND [Id] = 2"));
        }

        /// <summary>
        /// Bulk insert is tried only for the xml and sql sources, alongside their normal path.
        /// </summary>
        [Theory]
        [InlineData("csv", false)]
        [InlineData("text", false)]
        [InlineData("fixed", false)]
        [InlineData("xml", false)]
        [InlineData("xml", true)]
        [InlineData("json", false)]
        [InlineData("html", false)]
        [InlineData("sql", false)]
        [InlineData("sql", true)]
        public async Task ImportsAFileIntoAnExistingTable(string source, bool bulk)
        {
            using (var db = new TestDatabase(People))
            using (var connector = db.Connect())
            {
                ImportConfiguration configuration;
                string content;
                switch (source)
                {
                    case "csv":
                        configuration = new CsvImportConfiguration { SeparatorChar = ';', HeaderPosition = 1 };
                        content = "Balance;Name;Born\n150.25;Ann;1990-05-17\n12.5;Bob;\n";
                        break;
                    case "text":
                        configuration = new TextImportConfiguration { HeaderPosition = 1 };
                        // Fields are tab-separated, and Bob's birth date is the literal text null.
                        content = "Balance\tName\tBorn\n150.25\tAnn\t1990-05-17\n12.5\tBob\tnull\n";
                        break;
                    case "fixed":
                        // With no delimiter, each row splits into 10-character slices: "150.25
                        // ", "Ann       " and "1990-05-17" give three fields. The dashed line must
                        // not become a row, since AssertPeople expects exactly two.
                        configuration = new TextImportConfiguration { Delimiter = null, FixedWidth = 10 };
                        content = "150.25    Ann       1990-05-17\n------------------------------\n12.5      Bob       null\n";
                        break;
                    case "xml":
                        // Each Person element is a row and its attributes are the values. Bob has
                        // no Born attribute.
                        configuration = new XmlImportConfiguration { DataElementName = "Person" };
                        content = "<People><Person Balance=\"150.25\" Name=\"Ann\" Born=\"1990-05-17\" /><Person Balance=\"12.5\" Name=\"Bob\" /></People>";
                        break;
                    case "json":
                        configuration = new JsonImportConfiguration();
                        // Bob's properties come in a different order, so the test passes only if
                        // values are matched by property name.
                        content = "{\"People\": [{\"Balance\": 150.25, \"Name\": \"Ann\", \"Born\": \"1990-05-17\"}, {\"Name\": \"Bob\", \"Balance\": 12.5}]}";
                        break;
                    case "html":
                        // AutoTrimValues turns " Ann " into Ann. The second table's Other row
                        // would make three rows, so only the first table may be imported.
                        configuration = new HtmlImportConfiguration { AutoTrimValues = true };
                        content = "<html><body><table><thead><tr><th>Balance</th><th>Name</th><th>Born</th></tr></thead>" +
                                  "<tr><td>150.25</td><td> Ann </td><td>1990-05-17</td></tr><tr><td>12.5</td><td>Bob</td><td></td></tr></table>" +
                                  "<table><tr><td>1</td><td>Other</td><td></td></tr></table></body></html>";
                        break;
                    default:
                        // SkipLinesCount drops the Skipped insert, and ImportTable keeps only
                        // dbo.People statements, which excludes the Other insert. The date
                        // '19900517' uses the unseparated form.
                        configuration = new SqlImportConfiguration { SkipLinesCount = 1, ImportTable = "dbo.People" };
                        content = "INSERT INTO [dbo].[People] ([Balance], [Name], [Born]) VALUES (1, N'Skipped', NULL)\n" +
                                  "INSERT INTO [dbo].[People] ([Balance], [Name], [Born]) VALUES (150.25, N'Ann', '19900517')\nGO\n" +
                                  "INSERT INTO [dbo].[Other] ([Balance], [Name], [Born]) VALUES (1, N'Other', NULL)\n" +
                                  "INSERT INTO [dbo].[People] ([Balance], [Name], [Born]) VALUES (12.5, N'Bob', NULL)\n";
                        break;
                }
                // The extension follows the source key, so the text and fixed cases write
                // different files.
                configuration.ImportFile = db.File("people." + source);
                // This is set after the switch so that it applies to every configuration type.
                configuration.IsBulkInsert = bulk;
                File.WriteAllText(configuration.ImportFile, content);

                AssertPeople(db, await ImportPeople(connector, configuration));
            }
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("SELECT [Balance], [Name], [Born] FROM [dbo].[Client] WHERE [Name] <> N'Cid'", true)]
        public async Task ImportsATableOrAQueryOfAnotherDatabase(string query, bool bulk)
        {
            // Cid is added only when a query is given, and that query's WHERE clause must filter
            // it out. The source uses decimal and datetime columns, which differ from the target's
            // money and date.
            using (var source = new TestDatabase(
                "CREATE TABLE [dbo].[Client] ([Balance] decimal(10,2) NULL, [Name] nvarchar(20) NOT NULL, [Born] datetime NULL);" +
                "INSERT INTO [dbo].[Client] VALUES (150.25, N'Ann', '1990-05-17'), (12.5, N'Bob', NULL)" + (query == null ? ";" : ", (1, N'Cid', NULL);")))
            using (var db = new TestDatabase(People))
            using (var connector = db.Connect())
            {
                var configuration = new DatabaseImportConfiguration
                {
                    ServerName = TestDatabase.Server, Database = source.Name, Username = TestDatabase.Login, Password = TestDatabase.Password,
                    SourceTable = "dbo.Client", CustomQuery = query, IsBulkInsert = bulk
                };

                AssertPeople(db, await ImportPeople(connector, configuration));

                // the configuration is saved without the password as it is
                var saved = new XmlDocument().CreateElement("Import");
                // The configuration is written into a detached element, and the check looks for
                // the plain password in its markup.
                configuration.WriteToXml(saved);
                Assert.DoesNotContain(TestDatabase.Password, saved.InnerXml);
            }
        }

        [Fact]
        public async Task ImportsFilesIntoABinaryColumnByTheFileNameTemplate()
        {
            // The rows are pre-inserted, so Ann gets Id 1 and Bob gets Id 2. The template
            // photo-%Id%.png therefore resolves to photo-1.png for Ann and photo-2.png for Bob.
            using (var db = new TestDatabase(People + "INSERT INTO [dbo].[Person] ([Name]) VALUES (N'Ann'), (N'Bob');"))
            using (var connector = db.Connect())
            {
                File.WriteAllBytes(db.File("photo-1.png"), new byte[] { 1, 2, 3 });
                File.WriteAllBytes(db.File("photo-2.png"), new byte[] { 4 });
                var tableMapping = new BlobTableMapping { TableName = "dbo.Person" };
                tableMapping.AddColumnMapping(new BlobColumnMapping { ColumnName = "Photo", FolderPath = db.Folder, FilenameTemplate = "photo-%Id%.png" });
                var configuration = new BlobImportConfiguration
                {
                    TableMapping = tableMapping, Mode = ImportMode.Update, TargetTable = connector.Tables.Single(t => t.FullName == "dbo.Person")
                };
                var errors = new TestErrorHandler();

                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors);

                Assert.Empty(errors.Errors);
                Assert.Equal(new byte[] { 1, 2, 3 }, db.Scalar("SELECT [Photo] FROM [dbo].[Person] WHERE [Name] = N'Ann'"));
                Assert.Equal(new byte[] { 4 }, db.Scalar("SELECT [Photo] FROM [dbo].[Person] WHERE [Name] = N'Bob'"));
            }
        }
    }
}
