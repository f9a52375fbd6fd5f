/*
 * Exports sales.Item to JSON, XML and HTML and reads each file back with a parser of its kind
 * (Json.NET, System.Xml, HtmlAgilityPack). The tests check structure, column order, value types,
 * escaping and NULL handling rather than raw text. Every test first asserts that the handler
 * returned by Shop.ExportAsync recorded no errors.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Export
{
    /// <summary>JSON, XML and HTML files of the rows, read back with a parser of each kind.</summary>
    public class MarkupExportTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task ExportsJsonAsAnArrayOrAnObjectNamedByTheTable(bool asArray)
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                // Without ExportAsArray, the rows sit in an object under the table name without
                // its schema, which is "Item" here.
                var configuration = new JsonExportConfiguration { ExportDirectory = db.Folder, ExportAsArray = asArray };
                Shop.AddTable(configuration, connector, "sales.Item", "Name", "Note", "Sold", "Price", "Paid", "Photo");

                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);

                JToken json = JToken.Parse(File.ReadAllText(db.File("sales.Item.json")));
                var rows = (JArray)(asArray ? json : json["Item"]);
                Assert.Equal(3, rows.Count);
                // Properties follow the order of the columns passed to AddTable, not the table's
                // own order.
                Assert.Equal(new[] { "Name", "Note", "Sold", "Price", "Paid", "Photo" }, ((JObject)rows[0]).Properties().Select(p => p.Name));
                // The embedded quotes and comma come back intact after JSON escaping.
                Assert.Equal("says \"hi\", twice", (string)rows[0]["Note"]);
                Assert.Equal("1990-05-17", ((System.DateTime)rows[0]["Sold"]).ToString("yyyy-MM-dd"));
                Assert.Equal(150.25m, (decimal)rows[0]["Price"]);
                Assert.True((bool)rows[0]["Paid"]);
                // The varbinary value 0x0102 converts back to the bytes 1 and 2.
                Assert.Equal(new byte[] { 1, 2 }, (byte[])rows[0]["Photo"]);
                Assert.Equal("Zoë 中文", (string)rows[1]["Name"]);
                // A NULL column is written as a JSON null, not as a string or a missing property.
                Assert.Equal(JTokenType.Null, rows[1]["Note"].Type);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ExportsXmlElementsWithTheValuesAsAttributesAndTheSchemaIfAsked(bool schema)
        {
            // A table with a space in its name: the file keeps the space, while the element name
            // uses an underscore in its place.
            using (var db = new TestDatabase(Shop.Script + "CREATE TABLE [sales].[Order Line] ([Id] int NOT NULL);INSERT INTO [sales].[Order Line] VALUES (7);"))
            using (var connector = db.Connect())
            {
                var configuration = new XmlExportConfiguration { ExportDirectory = db.Folder, WriteSchema = schema };
                Shop.AddTable(configuration, connector, "sales.Item", "Name", "Note", "Sold", "Price", "Photo");
                Shop.AddTable(configuration, connector, "sales.Order Line");

                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);
                var lines = new XmlDocument();
                lines.Load(db.File("sales.Order Line.xml"));
                // local-name() matches the element whether or not it is in a namespace.
                Assert.Equal("7", lines.DocumentElement.SelectSingleNode("*[local-name() = 'Order_Line']/@Id")?.Value);

                var document = new XmlDocument();
                document.Load(db.File("sales.Item.xml"));
                var namespaces = new XmlNamespaceManager(document.NameTable);
                namespaces.AddNamespace("x", "DataPump");
                namespaces.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
                // When the schema is written, the row elements sit in the DataPump namespace, so
                // the path needs the x prefix.
                XmlNodeList rows = document.SelectNodes(schema ? "/Item/x:Item" : "/Item/Item", namespaces);
                Assert.Equal(3, rows.Count);
                // Values become attributes in column order: the date as yyyy-MM-dd, the price with
                // two decimals and the photo 0x0102 as hex "0102".
                Assert.Equal("Ann|says \"hi\", twice|1990-05-17|150.25|0102",
                    string.Join("|", rows[0].Attributes.Cast<XmlAttribute>().Select(a => a.Value)));
                // Zoë's NULL Note and Sold produce no attributes at all, leaving only Name and
                // Price.
                Assert.Equal("Name=Zoë 中文 Price=12.50", string.Join(" ", rows[1].Attributes.Cast<XmlAttribute>().Select(a => a.Name + "=" + a.Value)));
                // Substring(4) drops the four-character "xsd:" prefix; the types follow the five
                // exported columns, and with no schema there are no attribute nodes, giving an
                // empty string.
                Assert.Equal(schema ? "string string date decimal hexBinary" : string.Empty, string.Join(" ",
                    document.SelectNodes("//xsd:attribute", namespaces).Cast<XmlElement>().Select(a => a.GetAttribute("type").Substring(4))));
            }
        }

        [Fact]
        public async Task ExportsAnHtmlTableWithTheHeaderColoursFontsAndValueFormats()
        {
            using (var db = new TestDatabase(Shop.Script))
            using (var connector = db.Connect())
            {
                var configuration = new HtmlExportConfiguration
                {
                    ExportDirectory = db.Folder, HeaderBackgroundColor = Color.Navy, HeaderForegroundColor = Color.White
                };
                // Only odd rows are set bold, so the font-weight in the style block tells the two
                // row classes apart.
                configuration.OddDataRowFont.IsBold = true;
                configuration.EvenDataRowBackgroundColor = Color.FromArgb(0xEE, 0xEE, 0xEE);
                Shop.AddTable(configuration, connector, "sales.Item", "Name", "Note", "Sold", "Price", "Paid");

                Assert.Empty((await Shop.ExportAsync(connector, configuration)).Errors);

                var html = new HtmlDocument();
                html.Load(db.File("sales.Item.html"));
                Assert.Equal(new[] { "Name", "Note", "Sold", "Price", "Paid" }, html.DocumentNode.SelectNodes("//th").Select(n => n.InnerText));
                var rows = html.DocumentNode.SelectNodes("//tbody/tr");
                // The classes alternate starting with "odd" for the first data row.
                Assert.Equal(new[] { "odd", "even", "odd" }, rows.Select(r => r.GetAttributeValue("class", null)));
                // DeEntitize decodes HTML entities so escaped quotes compare as text; the date
                // appears as 17-May-1990 and the bit as TRUE.
                Assert.Equal(new[] { "Ann", "says \"hi\", twice", "17-May-1990", "150.25", "TRUE" }, rows[0].SelectNodes("td").Select(n => HtmlEntity.DeEntitize(n.InnerText)));
                Assert.Equal(new[] { "Zoë 中文", "NULL", "NULL", "12.50", "FALSE" }, rows[1].SelectNodes("td").Select(n => HtmlEntity.DeEntitize(n.InnerText)));
                // Cid's note reads back as literal text, so "<b>" was escaped rather than parsed
                // as a tag.
                Assert.Equal("it's <b>", HtmlEntity.DeEntitize(rows[2].SelectNodes("td")[1].InnerText));
                string style = html.DocumentNode.SelectSingleNode("//style").InnerText;
                // Navy and White appear as #000080 and #FFFFFF; the Segoe UI 12pt font is not set
                // here, so it comes from the defaults.
                Assert.Contains("th { color: #FFFFFF; background-color: #000080; font-family: 'Segoe UI'; font-size: 12pt; font-weight: normal;", style);
                Assert.Contains("tr.odd td { color: #000000; background-color: #FFFFFF; font-family: 'Segoe UI'; font-size: 12pt; font-weight: bold;", style);
                Assert.Contains("tr.even td { color: #000000; background-color: #EEEEEE;", style);
                Assert.Contains("border: 1px solid #A9A9A9;", style);
            }
        }
    }
}
