/*
 * Tests export into another database on the same test server. A whole table is copied into a new
 * database, checked columns go into an existing table, and a custom query becomes a new table
 * named after it. Rows are compared as text through the Shop helper.
 */
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Export
{
    /// <summary>Export into another database of the same server: database, schema and table made when asked, rows by bulk copy.</summary>
    public class DatabaseExportTests
    {
        /// <summary>
        /// Points at the test server with the test login, and turns on CreateNewTable so missing
        /// targets are made.
        /// </summary>
        private static DatabaseExportConfiguration Target(string database) => new DatabaseExportConfiguration
        {
            ServerName = TestDatabase.Server, Database = database, Username = TestDatabase.Login, Password = TestDatabase.Password, CreateNewTable = true
        };

        [Fact]
        public async Task CreatesTheDatabaseSchemaAndTableAndCopiesTheRows()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                // The target database is named after the test database plus Copy.
                var configuration = Target(db.Name + "Copy");
                Shop.AddTable(configuration, connector, "sales.Item");

                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);

                const string rows = "SELECT [Id], [Name], [Note], [Sold], [Price], [Paid], [Photo] FROM [sales].[Item] ORDER BY [Id]";
                // The same query run in both databases must return the same rows, Photo included.
                Assert.Equal(Shop.Rows(db, rows), Shop.Rows(db, rows, db.Name + "Copy"));
            }
        }

        [Fact]
        public async Task CopiesTheCheckedColumnsIntoAnExistingTableAndAQueryIntoANewOne()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var target = new TestDatabase(Shop.Schema))
            using (var connector = db.Connect())
            {
                var configuration = Target(target.Name);
                // The target already has the schema from Shop.Schema, so the rows go into its
                // existing table.
                configuration.CreateNewTable = false;
                Shop.AddTable(configuration, connector, "sales.Item", "Name", "Price", "Paid");

                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);
                // A new configuration is built so the second run holds only the query, with
                // CreateNewTable set back to true for the dbo.Cheap table it needs.
                configuration = Target(target.Name);
                configuration.AddCustomQuery("Cheap", "SELECT [Name], [Price] FROM [sales].[Item] WHERE [Price] < 100");
                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);

                // Note is empty because it was not copied, yet Id reads 1 to 3 even though Id was
                // not among the checked columns.
                Assert.Equal(new[] { "1|Ann||150.25|True", "2|Zoë 中文||12.50|False", "3|Cid||0.50|True" },
                    Shop.Rows(target, "SELECT [Id], [Name], [Note], [Price], [Paid] FROM [sales].[Item] ORDER BY [Id]"));
                // The query's table takes the query name in dbo and holds only the two rows priced
                // under 100.
                Assert.Equal(new[] { "Zoë 中文|12.50", "Cid|0.50" }, Shop.Rows(target, "SELECT * FROM [dbo].[Cheap]"));
            }
        }
    }
}
