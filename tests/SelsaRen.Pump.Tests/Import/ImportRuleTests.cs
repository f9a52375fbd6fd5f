/*
 * Pins down import rules by running DataImporterFactory against a throwaway TestDatabase: which
 * columns the server fills, how a new table is scripted from the mapping, which mappings the
 * update modes reject, and which rows survive a value that cannot be converted. Each test writes a
 * small source file into the database's folder, builds a configuration, and maps source positions
 * to target columns. It then runs ImportAsync with a TestErrorHandler that collects the error
 * messages, and checks the table with scalar queries.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Import
{
    /// <summary>The rules an import rests on: mapping, identity, the new-table script, the upsert keys, conversion errors.</summary>
    public class ImportRuleTests
    {
        /// <summary>
        /// The same expectations must hold in row-by-row and in bulk mode.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task TheServerNumbersIdentityColumnsAndUnmappedColumnsGetTheirDefault(bool bulk)
        {
            // Id is an identity, Kind has a default and Note is nullable: one column for each rule
            // the test checks.
            using (var db = new TestDatabase("CREATE TABLE [dbo].[Tag] ([Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY, [Label] nvarchar(20) NOT NULL," +
                                             " [Kind] nvarchar(10) NOT NULL DEFAULT N'plain', [Note] nvarchar(20) NULL);"))
            using (var connector = db.Connect())
            {
                // The file supplies Id values 70 and 71 and a Note at position 1, but only
                // positions 0 and 2 are mapped.
                File.WriteAllText(db.File("tags.txt"), "Id|Note|Label\n70|x|red\n71|y|blue\n");
                var configuration = new TextImportConfiguration
                {
                    ImportFile = db.File("tags.txt"), Delimiter = '|', HeaderPosition = 1, IsBulkInsert = bulk,
                    TargetTable = connector.Tables.Single(t => t.FullName == "dbo.Tag")
                };
                // The mapping names differ in case from the table's columns, and the import is
                // still expected to find Id and Label.
                configuration.AddColumnMapping("id", 0);
                configuration.AddColumnMapping("LABEL", 2);

                var errors = new TestErrorHandler();
                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors);

                Assert.Empty(errors.Errors);
                // Blue is the second line, so the server numbers it 2 rather than keeping 71 from
                // the file. Kind gets its default, and Note stays NULL although the file holds "y"
                // for it, because position 1 is unmapped.
                Assert.Equal(2, db.Scalar("SELECT [Id] FROM [dbo].[Tag] WHERE [Label] = N'blue' AND [Kind] = N'plain' AND [Note] IS NULL"));
            }
        }

        [Fact]
        public async Task CreatesTheNewTableFromTheMappingWithItsKey()
        {
            // Only the schema exists, so the import must create the table inside it.
            using (var db = new TestDatabase("CREATE SCHEMA [sales];"))
            using (var connector = db.Connect())
            {
                // The two objects share Order 7 and differ in their line number, so the composite
                // key accepts both; the second Text is null.
                File.WriteAllText(db.File("lines.json"), "[{\"o\": 7, \"l\": 1, \"t\": \"Tea\"}, {\"o\": 7, \"l\": 2, \"t\": null}]");
                var configuration = new JsonImportConfiguration
                {
                    ImportFile = db.File("lines.json"), CreateNewTable = true, NewTableName = "[sales].[Order Line]",
                    IsBulkInsert = true // the record mode takes no "]" in a column name: its parameters are named after the columns
                };
                // Two mappings marked as primary key make one composite key of Order and Line]No.
                configuration.AddColumnMapping("Order", "int", 0, isPrimaryKey: true);
                configuration.AddColumnMapping("Line]No", "smallint", 1, isPrimaryKey: true);
                // No type is given here, so the created column's type comes from the importer.
                configuration.AddColumnMapping("Text", 2);

                var errors = new TestErrorHandler();
                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors);

                Assert.Empty(errors.Errors);
                // The table is looked up by its unquoted full name, although the new name was
                // given with brackets.
                var table = connector.Tables.Single(t => t.FullName == "sales.Order Line");
                // Columns come back in mapping order, and the untyped Text column becomes nvarchar
                // outside the key.
                Assert.Equal(new[] { "Order int True", "Line]No smallint True", "Text nvarchar False" },
                             table.Columns.Select(c => c.Name + " " + c.Type + " " + c.IsPrimaryKey));
                // The untyped column is read back with length -1, which is how a max length is
                // reported.
                Assert.Equal(-1, table.Columns.Last().Length);
                // Inside brackets T-SQL escapes "]" by doubling it, so [Line]]No] names the column
                // Line]No.
                Assert.Equal("Tea", db.Scalar("SELECT [Text] FROM [sales].[Order Line] WHERE [Order] = 7 AND [Line]]No] = 1"));
                // The row with a null Text must be imported too, which needs the created Text
                // column to allow NULL.
                Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM [sales].[Order Line]"));
            }
        }

        [Theory]
        [InlineData(ImportMode.Update, "Name", "The target table must have a primary key, and its columns must be mapped.")]
        [InlineData(ImportMode.AppendOrUpdate, "Code", "At least one column that is not in the primary key must be mapped")]
        public async Task UpdatesNeedTheKeyAndAnotherColumnMapped(ImportMode mode, string mappedColumn, string expected)
        {
            // Code is the whole primary key and Name the only other column, so each case maps
            // exactly one of them.
            using (var db = new TestDatabase("CREATE TABLE [dbo].[Item] ([Code] nvarchar(10) NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL);"))
            using (var connector = db.Connect())
            {
                // One data line and no header: if a row were written, it would be visible in the
                // count below.
                File.WriteAllText(db.File("items.csv"), "A\n");
                var configuration = new CsvImportConfiguration
                {
                    ImportFile = db.File("items.csv"), Mode = mode, TargetTable = connector.Tables.Single(t => t.FullName == "dbo.Item")
                };
                configuration.AddColumnMapping(mappedColumn, 0);

                var errors = new TestErrorHandler();
                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors);

                // Exactly one error is expected, and it must contain the message for the mode:
                // Update lacks the key, and AppendOrUpdate has only the key.
                Assert.Contains(expected, errors.Errors.Single());
                // The check happens before any row is written, so the table stays empty.
                Assert.Equal(0, db.Scalar("SELECT COUNT(*) FROM [dbo].[Item]"));
            }
        }

        [Theory]
        [InlineData("2024-13-45;4;1.50", "2024-13-45", "Date", true, false, false, "1,3")]
        [InlineData("2024-01-06;4x;1.50", "4x", "Int", false, false, false, "1")]
        [InlineData("2024-01-06;4;12 EUR", "12 EUR", "Money", false, true, false, "")]
        [InlineData("2024-01-06;4;12 EUR", "12 EUR", "Money", true, true, false, "1,3")]
        [InlineData("2024-01-06;4x;1.50", "4x", "Int", true, true, true, "")]
        public async Task ABadValueGoesToTheErrorHandlerAndTheImportGoesOnOrStops(string badLine, string badValue, string type,
            bool goOn, bool singleTransaction, bool bulk, string expectedIds)
        {
            using (var db = new TestDatabase("CREATE TABLE [dbo].[Sale] ([Id] int NOT NULL PRIMARY KEY, [Day] date NULL, [Qty] int NULL, [Amount] money NULL);"))
            using (var connector = db.Connect())
            {
                var file = db.File("sales.csv");
                File.WriteAllText(file, "1;2024-01-05;3;9.99\n2;" + badLine + "\n3;2024-01-07;5;2.00\n");
                var configuration = new CsvImportConfiguration
                {
                    ImportFile = file, SeparatorChar = ';', IsSingleTransaction = singleTransaction, IsBulkInsert = bulk,
                    TargetTable = connector.Tables.Single(t => t.FullName == "dbo.Sale")
                };
                // Each mapping takes the current mapping count as its position, so Id, Day, Qty
                // and Amount get positions 0 to 3 in order.
                foreach (var column in new[] { "Id", "Day", "Qty", "Amount" })
                    configuration.AddColumnMapping(column, configuration.ColumnMappings.Count);

                // goOn is the handler's answer to an error. It keeps good rows outside a bulk
                // insert ("1,3") and stops after row 1 otherwise ("1"). A stop in a single
                // transaction rolls back row 1 as well (""), and a bulk insert keeps nothing even
                // when asked to go on.
                var errors = new TestErrorHandler(goOn);
                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors);

                // The message names the file path, the table's full name and the target type as
                // Date, Int or Money.
                Assert.Equal($"Error importing the file '{file}' into the table dbo.Sale: Cannot convert the value '{badValue}' to the type {type}.",
                             errors.Errors.Single());
                // An empty table gives ""; otherwise the ids from 1 to 3 that exist are joined.
                // For example, "1,3" means the bad row 2 was skipped.
                var ids = db.Scalar("SELECT COUNT(*) FROM [dbo].[Sale]").Equals(0) ? "" : string.Join(",",
                    Enumerable.Range(1, 3).Where(id => db.Scalar("SELECT COUNT(*) FROM [dbo].[Sale] WHERE [Id] = " + id).Equals(1)));
                Assert.Equal(expectedIds, ids);
            }
        }
    }
}
