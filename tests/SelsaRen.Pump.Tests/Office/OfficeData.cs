/*
 * Holds a small shop schema and the helpers the Office format tests use to run it through the
 * engine's exporters and importers and read the results back. A test builds a TestDatabase from
 * Shop and calls ExportAsync to write files into the database's folder. It may then call
 * ImportAsync to load a file into dbo.Person and compare the rows with Customers. Both jobs change
 * the configuration passed in, open their own connector and fail the test on the first reported
 * error, while Rows reads results over a plain SqlClient connection, apart from the engine.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Export;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Office
{
    /// <summary>The tables the Office format tests export and import into, and the jobs run on them through the factories.</summary>
    internal static class OfficeData
    {
        /// <summary>
        /// Customer holds the source rows, with Bob NULL in every nullable column. Person has the
        /// same columns without a key or NOT NULL, so any imported row fits. Tag is a one-column
        /// table.
        /// </summary>
        public const string Shop =
            "CREATE TABLE [dbo].[Customer] ([Id] int NOT NULL PRIMARY KEY, [Name] nvarchar(50) NOT NULL, [Born] date NULL," +
            " [Balance] decimal(10,2) NULL, [Active] bit NOT NULL, [Opens] time NULL);" +
            "CREATE TABLE [dbo].[Person] ([Id] int NOT NULL, [Name] nvarchar(50) NULL, [Born] date NULL," +
            " [Balance] decimal(10,2) NULL, [Active] bit NULL, [Opens] time NULL);" +
            "CREATE TABLE [dbo].[Tag] ([Label] nvarchar(20) NOT NULL);" +
            "INSERT INTO [dbo].[Customer] VALUES (1, N'Ann', '1990-05-17', 150.25, 1, '08:30:00');" +
            "INSERT INTO [dbo].[Customer] VALUES (2, N'Bob', NULL, NULL, 0, NULL);" +
            "INSERT INTO [dbo].[Tag] VALUES (N'new');";

        /// <summary>The columns of Customer and Person, in order.</summary>
        public static readonly string[] Columns = { "Id", "Name", "Born", "Balance", "Active", "Opens" };

        /// <summary>The rows of Customer as they should land in Person.</summary>
        public static readonly object[][] Customers =
        {
            new object[] { 1, "Ann", new DateTime(1990, 5, 17), 150.25m, true, new TimeSpan(8, 30, 0) },
            new object[] { 2, "Bob", DBNull.Value, DBNull.Value, false, DBNull.Value }
        };

        /// <summary>Exports the tables into the test's folder and checks that no error was reported.</summary>
        public static async Task ExportAsync(TestDatabase db, ExportConfiguration configuration, params string[] tables)
        {
            using (var connector = db.Connect())
            {
                configuration.ExportDirectory = db.Folder;
                foreach (var table in tables)
                {
                    // Tables are found by schema-qualified name such as "dbo.Customer"; Single
                    // throws when no table matches.
                    configuration.AddExportTable(connector.Tables.Single(t => t.FullName == table));
                }
                // The default handler records each error and answers false, so the job is told not
                // to go on after the first one.
                var errors = new TestErrorHandler();
                await DataExporterFactory.Create(connector, configuration).ExportAsync(new Progress<int>(), errors);
                // The failure message joins every reported error, one per line.
                Assert.True(errors.Errors.Count == 0, string.Join(Environment.NewLine, errors.Errors));
            }
        }

        /// <summary>Imports the file into dbo.Person, source column i into the i-th of the columns, and returns the rows.</summary>
        public static async Task<object[][]> ImportAsync(TestDatabase db, ImportConfiguration configuration, params string[] columns)
        {
            using (var connector = db.Connect())
            {
                // Person is the target whatever file is imported, so callers pick their column
                // names from Columns.
                configuration.TargetTable = connector.Tables.Single(t => t.FullName == "dbo.Person");
                for (var i = 0; i < columns.Length; i++)
                {
                    // For example, columns ("Id", "Name") map source column 0 to Id and source
                    // column 1 to Name.
                    configuration.AddColumnMapping(columns[i], i);
                }
                var errors = new TestErrorHandler();
                await DataImporterFactory.Create(connector, configuration).ImportAsync(new Progress<int>(), errors);
                Assert.True(errors.Errors.Count == 0, string.Join(Environment.NewLine, errors.Errors));
            }
            // The read-back selects the same columns in the same order, sorted by Id, so the rows
            // line up with Customers whatever order the import inserted them in.
            return Rows(db, "SELECT " + string.Join(", ", columns.Select(c => "[" + c + "]")) + " FROM [dbo].[Person] ORDER BY [Id]");
        }

        /// <summary>The rows a query returns.</summary>
        public static object[][] Rows(TestDatabase db, string query)
        {
            var rows = new List<object[]>();
            using (var connection = new SqlConnection(db.ConnectionString()))
            using (var command = new SqlCommand(query, connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        // GetValues fills the array in column order and puts DBNull.Value where a
                        // column is NULL.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows.ToArray();
        }
    }
}
