using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Export;
using SelsaRen.Pump.Tests.Support;

namespace SelsaRen.Pump.Tests.Export
{
    /// <summary>The table the export tests read, and the steps the app takes to export it.</summary>
    internal static class Shop
    {
        /// <summary>
        /// Schema alone gives an empty target for copy and import tests; Script adds the rows.
        /// </summary>
        public const string Schema =
            "CREATE SCHEMA [sales];" +
            "CREATE TABLE [sales].[Item] ([Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY, [Name] nvarchar(50) NOT NULL, [Note] nvarchar(max) NULL," +
            " [Sold] date NULL, [Price] decimal(10,2) NULL, [Paid] bit NOT NULL, [Photo] varbinary(max) NULL);";

        /// <summary>
        /// Row 1 has quotes and a comma in its note, row 2 a non-ASCII name and NULL in every
        /// nullable column, and row 3 an apostrophe and an angle bracket. The identity gives Ids 1
        /// to 3, and decimal(10,2) keeps 12.5 as 12.50.
        /// </summary>
        public const string Script = Schema +
            "INSERT INTO [sales].[Item] ([Name], [Note], [Sold], [Price], [Paid], [Photo]) VALUES" +
            " (N'Ann', N'says \"hi\", twice', '1990-05-17', 150.25, 1, 0x0102)," +
            " (N'Zoë 中文', NULL, NULL, 12.5, 0, NULL)," +
            " (N'Cid', N'it''s <b>', '2021-12-31', 0.5, 1, 0xFF00);";

        /// <summary>Adds a table as ExportProcess does: a new TableInfo with the columns checked in the grid (all when none are named).</summary>
        public static void AddTable(ExportConfiguration configuration, DatabaseConnector connector, string fullName, params string[] columns)
        {
            ITableInfo source = connector.Tables.Single(t => t.FullName == fullName);
            // A new TableInfo over the same base table, so only the columns added below are
            // exported.
            var table = new TableInfo(source.BaseTable, false);
            // An empty list keeps every column; a name that matches no column selects nothing.
            foreach (IColumnInfo column in source.Columns.Where(c => columns.Length == 0 || columns.Contains(c.Name)))
            {
                table.AddColumn(column);
            }
            configuration.AddExportTable(table);
        }

        /// <summary>Runs the export through the factory as ExportProcess does and returns the errors it reported.</summary>
        public static async Task<TestErrorHandler> ExportAsync(DatabaseConnector connector, ExportConfiguration configuration, IProgress<int> progress = null)
        {
            // Continuing on error lets one failing table be recorded while the next still runs, so
            // the tests can read every error at the end.
            var errors = new TestErrorHandler(continueOnError: true);
            await DataExporterFactory.Create(connector, configuration).ExportAsync(progress ?? new Progress<int>(), errors);
            return errors;
        }

        /// <summary>The rows of a query on a database of the stand-in, each as one string.</summary>
        public static List<string> Rows(TestDatabase db, string query, string database = null)
        {
            // With pooling off, disposing closes the connection on the server, so it does not hold
            // the database open.
            using (var connection = new SqlConnection(db.ConnectionString(database) + ";Pooling=false"))
            using (var command = new SqlCommand(query, connection))
            {
                connection.Open();
                var rows = new List<string>();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns are joined with '|' and binary is shown as hyphenated hex such
                        // as 01-02; DBNull becomes an empty string.
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i =>
                            reader[i] is byte[] bytes ? BitConverter.ToString(bytes) : Convert.ToString(reader[i]))));
                    }
                }
                return rows;
            }
        }
    }
}
