/*
 * Drives the database layer against a SQL Server test database built from a script. The first test
 * lists tables, views and columns with their types, keys and row counts, and sorts tables by
 * dependency. Later tests export a table to CSV and read the file back, and import CSV files into
 * an existing table and into a new table, each with and without bulk insert. The last test checks
 * which SqlException numbers a connection refuses with.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Export;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Database
{
    /// <summary>The database layer over the SQL Server stand-in: schema, a CSV export, CSV imports, login errors.</summary>
    public class DatabaseLayerTests
    {
        /// <summary>
        /// Two schemas, an order table referencing customers, and a view of customers with Balance
        /// over 100. Two customers are seeded, one whose note holds quotes and a comma and one with
        /// NULLs, plus one order.
        /// </summary>
        private const string Shop =
            "CREATE SCHEMA [sales];" +
            "CREATE TABLE [dbo].[Customer] ([Id] int IDENTITY(1,1) NOT NULL, [Name] nvarchar(50) NOT NULL, [Note] nvarchar(max) NULL," +
            " [Born] date NULL, [Balance] decimal(10,2) NULL, CONSTRAINT [PK_Customer] PRIMARY KEY ([Id]));" +
            "CREATE TABLE [sales].[Order] ([OrderId] int NOT NULL PRIMARY KEY, [CustomerId] int NOT NULL REFERENCES [dbo].[Customer] ([Id]), [Paid] bit NOT NULL);" +
            "CREATE VIEW [dbo].[RichCustomer] AS SELECT [Id], [Name] FROM [dbo].[Customer] WHERE [Balance] > 100;" +
            "INSERT INTO [dbo].[Customer] ([Name], [Note], [Born], [Balance]) VALUES (N'Ann', N'says \"hi\", twice', '1990-05-17', 150.25);" +
            "INSERT INTO [dbo].[Customer] ([Name], [Note], [Born], [Balance]) VALUES (N'Bob', NULL, NULL, 12.5);" +
            "INSERT INTO [sales].[Order] VALUES (1, 1, 1);";

        [Fact]
        public void ListsTablesViewsAndColumnsWithTypesKeysIdentityAndRowCounts()
        {
            using (var db = new TestDatabase(Shop))
            using (var connector = db.Connect())
            {
                var objects = connector.Tables.ToList();

                // Names are sorted before comparing because the listing order is not asserted; the
                // view is listed next to the tables.
                Assert.Equal(new[] { "dbo.Customer", "dbo.RichCustomer", "sales.Order" }, objects.Select(t => t.FullName).OrderBy(n => n));
                var customer = objects.Single(t => t.FullName == "dbo.Customer");
                Assert.Equal(new[] { "Id", "Name", "Note", "Born", "Balance" }, customer.Columns.Select(c => c.Name));
                Assert.Equal(new[] { "int", "nvarchar", "nvarchar", "date", "decimal" }, customer.Columns.Select(c => c.Type));
                // Lengths are the byte sizes SQL Server reports: int 4, nvarchar(50) 100 at two
                // bytes per character, nvarchar(max) -1, date 3, decimal(10,2) 9.
                Assert.Equal(new[] { 4, 100, -1, 3, 9 }, customer.Columns.Select(c => c.Length));
                Assert.True(customer.Columns.First().IsPrimaryKey);
                Assert.True(customer.Columns.First().BaseColumn.IsIdentity);
                Assert.False(customer.Columns.ElementAt(1).BaseColumn.IsNullable);
                Assert.Equal(2, customer.BaseTable.RowCount);
                Assert.True(objects.Single(t => t.FullName == "dbo.RichCustomer").IsView);
                // Only the balance 150.25 exceeds 100, so the view counts one row.
                Assert.Equal(1, objects.Single(t => t.FullName == "dbo.RichCustomer").BaseView.RowCount);
                // Order references Customer, so Customer must come first. The view is filtered out
                // before sorting.
                Assert.Equal(new[] { "Customer", "Order" }, connector.SortInDependencyOrder(objects.Where(t => !t.IsView)).Select(t => t.Name));
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task ExportsATableToCsvAndTheFileReadsBack()
        {
            using (var db = new TestDatabase(Shop))
            using (var connector = db.Connect())
            {
                var configuration = new CsvExportConfiguration
                {
                    ExportDirectory = db.Folder, SeparatorChar = ',', ForceQuote = false, Encoding = TextEncoding.Utf8
                };
                configuration.AddExportTable(connector.Tables.Single(t => t.FullName == "dbo.Customer"));
                var errors = new TestErrorHandler();

                await DataExporterFactory.Create(connector, configuration).ExportAsync(new Progress<int>(), errors);

                Assert.Empty(errors.Errors);
                var lines = File.ReadAllLines(db.File("dbo.Customer.csv"));
                Assert.Equal("Id,Name,Note,Born,Balance", lines[0]);
                // The note holds the separator and quotes, so even with ForceQuote off it is
                // quoted and each inner quote doubled. The date field between is not checked.
                Assert.StartsWith("1,Ann,\"says \"\"hi\"\", twice\",", lines[1]);
                Assert.EndsWith(",150.25", lines[1]);
                // NULLs are written as null, and the balance 12.5 comes back from the
                // decimal(10,2) column as 12.50.
                Assert.Equal("2,Bob,null,null,12.50", lines[2]);
                Assert.Equal(3, lines.Length);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async System.Threading.Tasks.Task ImportsACsvFileIntoAnExistingTable(bool bulk)
        {
            using (var db = new TestDatabase(Shop))
            using (var connector = db.Connect())
            {
                // A header line, a row with name and balance, then a row whose quoted name
                // contains doubled quotes and whose balance is empty.
                File.WriteAllText(db.File("people.csv"), "Name;Balance\nCid;7.5\n\"Dee \"\"Jr\"\"\";\n");
                var configuration = new CsvImportConfiguration
                {
                    ImportFile = db.File("people.csv"), SeparatorChar = ';', HeaderPosition = 1, IsBulkInsert = bulk,
                    TargetTable = connector.Tables.Single(t => t.FullName == "dbo.Customer")
                };
                // Name is taken from CSV field 0 and Balance from field 1. Id is left to the
                // table's identity.
                configuration.AddColumnMapping("Name", 0);
                configuration.AddColumnMapping("Balance", 1);

                var errors = new TestErrorHandler();
                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors);

                Assert.Empty(errors.Errors);
                // Two seeded rows plus two imported rows give 4, on both the row by row path and
                // the bulk path.
                Assert.Equal(4, db.Scalar("SELECT COUNT(*) FROM [dbo].[Customer]"));
                Assert.Equal(7.5m, db.Scalar("SELECT [Balance] FROM [dbo].[Customer] WHERE [Name] = N'Cid'"));
                // The quoted name arrives with its doubled quotes undone. The identity gives it Id
                // 4, after 1 and 2 from the seed and 3 from the row before it.
                Assert.Equal(4, db.Scalar("SELECT [Id] FROM [dbo].[Customer] WHERE [Name] = N'Dee \"Jr\"'"));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async System.Threading.Tasks.Task ImportsACsvFileIntoANewTable(bool bulk)
        {
            using (var db = new TestDatabase())
            using (var connector = db.Connect())
            {
                // SeparatorChar is not set here, and this file is separated by commas.
                File.WriteAllText(db.File("cities.csv"), "City,Size\nOslo,709000\nBergen,286000\n");
                var configuration = new CsvImportConfiguration
                {
                    ImportFile = db.File("cities.csv"), HeaderPosition = 1, IsBulkInsert = bulk,
                    CreateNewTable = true, NewTableName = "dbo.City"
                };
                // The new table's column types come from the mappings, and City is made its
                // primary key, which is checked through the connector's listing below.
                configuration.AddColumnMapping("City", "nvarchar(40)", 0, isPrimaryKey: true);
                configuration.AddColumnMapping("Size", "int", 1);

                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), new TestErrorHandler());

                Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM [dbo].[City]"));
                Assert.Equal(286000, db.Scalar("SELECT [Size] FROM [dbo].[City] WHERE [City] = N'Bergen'"));
                Assert.True(connector.Tables.Single(t => t.FullName == "dbo.City").Columns.First().IsPrimaryKey);
            }
        }

        [Fact]
        public void AWrongPasswordOrAnUnknownDatabaseIsRefused()
        {
            using (var db = new TestDatabase())
            {
                var wrongPassword = db.Configuration;
                wrongPassword.Password = "not the password";
                var unknownDatabase = db.Configuration;
                unknownDatabase.InitialCatalog = "NoSuchDatabase";

                // 18456 is SQL Server's login failed error and 4060 its cannot open database
                // error; the DatabaseConnector constructor throws both.
                Assert.Equal(18456, Assert.Throws<SqlException>(() => new DatabaseConnector(wrongPassword)).Number);
                Assert.Equal(4060, Assert.Throws<SqlException>(() => new DatabaseConnector(unknownDatabase)).Number);
            }
        }
    }
}
