/*
 * Tests BlobFileInfoParser, which splits a BLOB file's name by a template of literal text and
 * %column% placeholders. The tests use a three column table with an int primary key. A matching
 * name yields the key value, the other column values and the path. Names that break the template,
 * and templates that cannot be matched reliably, are both rejected with ApplicationException.
 */
using System;
using System.Linq;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Import;
using Xunit;

namespace SelsaRen.Pump.Tests.Engine
{
    public class BlobFileInfoParserTests
    {
        private static ITableInfo PhotoTable()
        {
            var table = new SqlTable(null, "dbo", "Photo");
            table.AddColumn(new SqlColumn(table, 1) { Name = "Id", NativeTypeName = "int", InPrimaryKey = true });
            table.AddColumn(new SqlColumn(table, 2) { Name = "Album", NativeTypeName = "nvarchar" });
            table.AddColumn(new SqlColumn(table, 3) { Name = "Image", NativeTypeName = "varbinary" });
            var info = new TableInfo(table, false);
            foreach (var column in table.Columns)
            {
                info.AddColumn(new ColumnInfo(column));
            }
            return info;
        }

        [Fact]
        public void ReadsTheKeyAndColumnValuesFromTheFileName()
        {
            // The placeholder %id% is lower case and still matches column Id. The key value comes
            // from the primary key column, and Album goes into ColumnValues.
            var parser = new BlobFileInfoParser(PhotoTable(), "Image", "img_%Album%-%id%.jpg");

            var info = parser.Parse("/data/img_Summer-42.jpg");

            Assert.Equal("42", info.KeyValue);
            Assert.Equal("Summer", info.ColumnValues.Single(pair => pair.Key.Name == "Album").Value);
            Assert.Equal("/data/img_Summer-42.jpg", info.FilePath);
        }

        [Theory]
        [InlineData("photo_Summer-42.jpg", "img_")]
        [InlineData("img_Summer42.jpg", "'-'")]
        [InlineData("img_Summer-42.png", ".jpg")]
        public void AFileNameThatDoesNotFitTheTemplateIsRejected(string fileName, string expected)
        {
            var parser = new BlobFileInfoParser(PhotoTable(), "Image", "img_%Album%-%Id%.jpg");

            var error = Assert.Throws<ApplicationException>(() => parser.Parse(fileName));

            Assert.Contains(fileName, error.Message);
            Assert.Contains(expected, error.Message);
        }

        [Theory]
        [InlineData("%Id%%Album%")]
        [InlineData("%Id%-%Id%")]
        [InlineData("%Year%.jpg")]
        [InlineData("%Id.jpg")]
        public void AnInvalidTemplateIsRejected(string template)
        {
            // The cases are two placeholders with nothing between them, a column used twice, a
            // column the table lacks, and an unclosed placeholder. Each is refused in the
            // constructor, before any name is parsed.
            Assert.Throws<ApplicationException>(() => new BlobFileInfoParser(PhotoTable(), "Image", template));
        }
    }
}
