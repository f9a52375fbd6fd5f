/*
 * Imports Code;Name;Price CSV lines into dbo.Item, which starts with A Apple 1 and B Bread 2,
 * under each import mode, then checks the table through Rows. ImportItems writes the file, maps
 * Code, Name and Price to fields 0 to 2, and lets a test adjust the configuration before running
 * the importer against the server or into a script file. Rows renders the table as one string in
 * Code order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Import
{
    /// <summary>The import modes, bulk mode, the single transaction, pre- and post-import scripts and script generation.</summary>
    public class ImportModeTests
    {
        private const string Items =
            "CREATE TABLE [dbo].[Item] ([Code] nvarchar(10) NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL, [Price] decimal(10,2) NULL);" +
            "INSERT INTO [dbo].[Item] VALUES (N'A', N'Apple', 1), (N'B', N'Bread', 2);";

        /// <summary>Imports a CSV file of Code;Name;Price lines into dbo.Item.</summary>
        private static async Task<TestErrorHandler> ImportItems(TestDatabase db, string lines, Action<CsvImportConfiguration> configure = null,
            string scriptFileName = null)
        {
            using (var connector = db.Connect())
            {
                // '|' stands for a line break so that several CSV lines fit in one attribute
                // string.
                File.WriteAllText(db.File("items.csv"), lines.Replace('|', '\n'));
                var configuration = new CsvImportConfiguration
                {
                    ImportFile = db.File("items.csv"), SeparatorChar = ';', TargetTable = connector.Tables.Single(t => t.FullName == "dbo.Item")
                };
                configuration.AddColumnMapping("Code", 0);
                configuration.AddColumnMapping("Name", 1);
                configuration.AddColumnMapping("Price", 2);
                // configure runs after the mappings, so a test can set the mode and bulk flag
                // last.
                configure?.Invoke(configuration);
                var errors = new TestErrorHandler();
                // With a null scriptFileName the rows go to the server; otherwise the import is
                // written to that script.
                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors, scriptFileName);
                return errors;
            }
        }

        private static string Rows(TestDatabase db)
        {
            var rows = new List<string>();
            using (var connection = new SqlConnection(db.ConnectionString()))
            using (var command = new SqlCommand("SELECT [Code], [Name], [Price] FROM [dbo].[Item] ORDER BY [Code]", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        rows.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2:0.00}", reader[0], reader[1], reader[2]));
                }
            }
            return string.Join("|", rows);
        }

        /// <summary>
        /// Bulk Append keeps the separator inside the quoted "Cheese; aged" and the leading
        /// apostrophe of 't Hooft. Update changes B and ignores the absent C. AppendOrUpdate with C
        /// twice keeps the last line, Cream 4. Delete removes B and ignores C. Repopulate empties
        /// the table first.
        /// </summary>
        [Theory]
        [InlineData(ImportMode.Append, false, "C;Cheese;3", "A Apple 1.00|B Bread 2.00|C Cheese 3.00")]
        [InlineData(ImportMode.Append, true, "C;\"Cheese; aged\";3|D;'t Hooft;4", "A Apple 1.00|B Bread 2.00|C Cheese; aged 3.00|D 't Hooft 4.00")]
        [InlineData(ImportMode.Update, false, "B;Butter;2.5|C;Cheese;3", "A Apple 1.00|B Butter 2.50")]
        [InlineData(ImportMode.AppendOrUpdate, false, "B;Butter;2.5|C;Cheese;3|C;Cream;4", "A Apple 1.00|B Butter 2.50|C Cream 4.00")]
        [InlineData(ImportMode.Delete, false, "B;Bread;2|C;Cheese;3", "A Apple 1.00")]
        [InlineData(ImportMode.Repopulate, false, "C;Cheese;3", "C Cheese 3.00")]
        [InlineData(ImportMode.Repopulate, true, "C;Cheese;3|D;Dates;4", "C Cheese 3.00|D Dates 4.00")]
        public async Task EachModeChangesTheTableAsItSays(ImportMode mode, bool bulk, string lines, string expected)
        {
            using (var db = new TestDatabase(Items))
            {
                var errors = await ImportItems(db, lines, c => { c.Mode = mode; c.IsBulkInsert = bulk; });

                Assert.Empty(errors.Errors);
                Assert.Equal(expected, Rows(db));
            }
        }

        [Fact]
        public async Task BulkModeRefusesModesOtherThanAppendAndRepopulate()
        {
            using (var db = new TestDatabase(Items))
            {
                var errors = await ImportItems(db, "B;Butter;2.5", c => { c.Mode = ImportMode.AppendOrUpdate; c.IsBulkInsert = true; });

                // The table is unchanged, so nothing was written before the mode was refused.
                Assert.Contains("Unsupported import mode AppendOrUpdate", errors.Errors.Single());
                Assert.Equal("A Apple 1.00|B Bread 2.00", Rows(db));
            }
        }

        [Fact]
        public async Task RunsThePreImportScriptBeforeAndThePostImportScriptAfter()
        {
            using (var db = new TestDatabase(Items))
            {
                // The pre- and post-queries are held by the static factory, so finally removes
                // them to keep other imports from running them.
                DataImporterFactory.AddPreQuery(new CustomQuery("pre", "DELETE FROM [dbo].[Item] WHERE [Code] = N'A'\nGO\n"));
                DataImporterFactory.AddPostQuery(new CustomQuery("post", "UPDATE [dbo].[Item] SET [Price] = [Price] * 10"));
                try
                {
                    await ImportItems(db, "C;Cheese;3");
                }
                finally
                {
                    DataImporterFactory.RemovePreQuery();
                    DataImporterFactory.RemovePostQuery();
                }

                // A is gone through the pre-query, and C's 3 became 30, so the post-query ran
                // after the import.
                Assert.Equal("B Bread 20.00|C Cheese 30.00", Rows(db));
            }
        }

        [Theory]
        [InlineData(ImportMode.Append, false, "A Apple 1.00|B Bread 2.00|C Cheese 3.00|D O'Neil 4.00")]
        [InlineData(ImportMode.Repopulate, true, "C Cheese 3.00|D O'Neil 4.00")]
        public async Task WritesTheImportAsAScriptAndSendsNothing(ImportMode mode, bool bulk, string expected)
        {
            using (var db = new TestDatabase(Items))
            {
                var script = db.File("import.sql");

                // O'Neil checks that the apostrophe is escaped in the generated script.
                var errors = await ImportItems(db, "C;Cheese;3|D;O'Neil;4", c => { c.Mode = mode; c.IsBulkInsert = bulk; }, script);

                Assert.Empty(errors.Errors);
                // Only the original rows are present, so writing the script sent nothing to the
                // server.
                Assert.Equal("A Apple 1.00|B Bread 2.00", Rows(db));
                db.Execute(File.ReadAllText(script));
                // Running the script applies the import; Repopulate with bulk empties the table
                // before inserting.
                Assert.Equal(expected, Rows(db));
            }
        }
    }
}
