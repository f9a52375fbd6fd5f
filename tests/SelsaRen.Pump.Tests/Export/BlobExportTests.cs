/*
 * Tests BLOB export. Binary cells of a table and of a named custom query are written to the
 * folders their column mappings give, with file names built from templates of %column%
 * placeholders. A table mapping that is missing, names a non binary column, or has an empty
 * template makes the export throw rather than report.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Export
{
    /// <summary>BLOB export: each binary cell to a file of the mapped folder, named by the file name template.</summary>
    public class BlobExportTests
    {
        private static BlobColumnMapping Photo(string folder, string template) =>
            new BlobColumnMapping { ColumnName = "Photo", FolderPath = folder, FilenameTemplate = template };

        [Fact]
        public async Task WritesEachBinaryCellOfATableOrAQueryToAFileNamedByTheTemplate()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                var configuration = new BlobExportConfiguration();
                // Only Id, Name and Photo are selected, and the template %Id%-%Name% uses the
                // first two.
                Shop.AddTable(configuration, connector, "sales.Item", "Id", "Name", "Photo");
                var table = new BlobTableMapping { TableName = "sales.Item" };
                table.AddColumnMapping(Photo(db.File("items"), "%Id%-%Name%"));
                configuration.AddTableMapping(table);
                // The query keeps rows with Price over 100, and its Photo goes to folder dear
                // under the template dear%Id%.
                configuration.AddCustomQuery("Dear", "SELECT [Id], [Photo] FROM [sales].[Item] WHERE [Price] > 100");
                var query = new BlobCustomQueryMapping { QueryName = "Dear" };
                query.AddColumnMapping(Photo(db.File("dear"), "dear%Id%"));
                configuration.AddQueryMapping(query);

                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);

                // The template adds no extension, so the file names are bare. They are sorted
                // because write order is not asserted.
                Assert.Equal(new[] { "1-Ann", "3-Cid" }, Directory.GetFiles(db.File("items")).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal(new byte[] { 0xFF, 0x00 }, File.ReadAllBytes(db.File("items/3-Cid")));
                Assert.Equal(new byte[] { 0x01, 0x02 }, File.ReadAllBytes(db.File("dear/dear1")));
                // Exactly one row passes the query's price filter, so exactly one file is written.
                Assert.Single(Directory.GetFiles(db.File("dear")));
            }
        }

        [Theory]
        [InlineData(null, "Photo", "%Id%", "The table sales.Item has no table mapping.")]
        [InlineData("sales.Item", "Name", "%Id%", "The column Name of the table sales.Item is not a binary column.")]
        [InlineData("sales.Item", "Photo", "", "The file name template of the column Photo of the table sales.Item is empty.")]
        public async Task RefusesAMissingOrWrongMapping(string tableName, string column, string template, string message)
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                var configuration = new BlobExportConfiguration();
                Shop.AddTable(configuration, connector, "sales.Item");
                // With a null tableName the mapping is for sales.Other, leaving sales.Item, the
                // configured table, with none.
                var table = new BlobTableMapping { TableName = tableName ?? "sales.Other" };
                table.AddColumnMapping(new BlobColumnMapping { ColumnName = column, FolderPath = db.Folder, FilenameTemplate = template });
                configuration.AddTableMapping(table);

                // These faults surface as an InvalidOperationException thrown from the export, not
                // as entries in the error list that the first test checks.
                var error = await Assert.ThrowsAsync<InvalidOperationException>(() => Shop.ExportAsync(connector, configuration));

                Assert.Equal(message, error.Message);
            }
        }
    }
}
