/*
 * Exports the shop tables to .ods spreadsheets and .odt text documents and reads them back with
 * the Odf library's Spreadsheet and TextDocument types. It also unzips the files to inspect their
 * XML parts for styles and page layout. Part loads one zip entry as XML. StyleOf and
 * UndefinedStyles build on Part to find a named automatic style or to list style names used
 * without a definition. The import tests re-read exported files and compare them with OfficeData's
 * expected customers.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Independentsoft.Office.Odf;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Office
{
    /// <summary>OpenDocument spreadsheet (.ods) and text (.odt) export and import through the factories.</summary>
    public class OdfTests
    {
        /// <summary>
        /// The namespace of OpenDocument style elements and attributes, used to search content.xml
        /// and styles.xml.
        /// </summary>
        private static readonly XNamespace Style = "urn:oasis:names:tc:opendocument:xmlns:style:1.0";

        [Fact]
        public async Task ExportsATableToASheetWithTypedCellsAndAStyledHeaderRow()
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                await OfficeData.ExportAsync(db, new OdsExportConfiguration { HeaderBackgroundColor = Color.Orange }, "dbo.Customer");

                var sheet = new Spreadsheet(db.File("dbo.Customer.ods")).GetTables().Single();
                Assert.Equal("Customer", sheet.Name);
                Assert.Equal(OfficeData.Columns, sheet.HeaderRows.Single().Cells.Select(cell => cell.Value));
                // Each value carries its ODF type: a date as an ISO timestamp, a boolean as
                // "true", and a time as the ISO 8601 duration PT08H30M00S.
                Assert.Equal(new[]
                {
                    (CellValueType.Float, "1"), (CellValueType.String, "Ann"), (CellValueType.Date, "1990-05-17T00:00:00"),
                    (CellValueType.Float, "150.25"), (CellValueType.Boolean, "true"), (CellValueType.Time, "PT08H30M00S")
                }, sheet.Rows[0].Cells.Select(cell => (cell.Type, cell.Value)));
                // NULL columns give cells with a null value rather than empty strings.
                Assert.Equal(new[] { "2", "Bob", null, null, "false", null }, sheet.Rows[1].Cells.Select(cell => cell.Value));
                Assert.Equal(2, sheet.Rows.Count);

                var header = StyleOf(db.File("dbo.Customer.ods"), sheet.HeaderRows[0].Cells[0].Style);
                // The background colour is an attribute in the XSL-FO compatible namespace, and
                // orange is written as #FFA500.
                Assert.Equal("#FFA500", (string)header.Element(Style + "table-cell-properties").Attribute(XName.Get("background-color", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0")));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ExportsTablesToAFileEachOrToOneForAllAndEachFileDefinesTheStylesItsCellsUse(bool singleFile)
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                await OfficeData.ExportAsync(db, new OdsExportConfiguration { ExportToSingleFile = singleFile }, "dbo.Customer", "dbo.Tag");

                // The names are sorted so the comparison does not depend on directory order.
                var files = Directory.GetFiles(db.Folder, "*.ods").Select(Path.GetFileName).OrderBy(name => name).ToList();
                Assert.Equal(singleFile ? new[] { db.Name + ".ods" } : new[] { "dbo.Customer.ods", "dbo.Tag.ods" }, files);
                // Read across the files in name order, the sheets must be Customer and then Tag in
                // both modes.
                Assert.Equal(new[] { "Customer", "Tag" }, files.SelectMany(file => new Spreadsheet(db.File(file)).GetTables()).Select(sheet => sheet.Name));
                // Every file, single or per table, must define all the styles its cells refer to.
                Assert.All(files, file => Assert.Empty(UndefinedStyles(db.File(file))));
            }
        }

        [Fact]
        public async Task ExportsEachTableToATextDocumentWithItsPageSetupHeaderAndFooter()
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                // Margins are in hundredths of an inch (left, right, top, bottom), so the sides
                // are 0.5in and the top and bottom 1in. Letter is 216mm by 279mm in portrait.
                var configuration = new OdtExportConfiguration
                {
                    PageSize = PageSize.Letter, IsLandscapeOrientation = false, Margins = new Margins(50, 50, 100, 100),
                    Header = "Customers", Footer = "The end"
                };
                await OfficeData.ExportAsync(db, configuration, "dbo.Customer", "dbo.Tag");

                var table = new TextDocument(db.File("dbo.Customer.odt")).GetTables().Single();
                Assert.Equal(OfficeData.Columns, table.HeaderRows.Single().Cells.Select(cell => cell.Value));
                Assert.Equal(new[] { "1", "Ann" }, table.Rows[0].Cells.Take(2).Select(cell => cell.Value));
                Assert.Equal(2, table.Rows.Count);
                // Each table gets its own document, and the Tag table's one row holds one cell,
                // "new".
                Assert.Equal("new", new TextDocument(db.File("dbo.Tag.odt")).GetTables().Single().Rows.Single().Cells.Single().Value);

                var styles = Part(db.File("dbo.Customer.odt"), "styles.xml");
                var page = styles.Descendants(Style + "page-layout-properties").Single().Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
                // The page layout is read from styles.xml as attributes keyed by local name.
                Assert.Equal(("216mm", "279mm", "0.5in", "1in"), (page["page-width"], page["page-height"], page["margin-left"], page["margin-top"]));
                var master = styles.Descendants(Style + "master-page").Single();
                Assert.Equal(("Customers", "The end"), (master.Element(Style + "header").Value, master.Element(Style + "footer").Value));
                Assert.Empty(UndefinedStyles(db.File("dbo.Customer.odt")));
                Assert.Empty(UndefinedStyles(db.File("dbo.Tag.odt")));
            }
        }

        [Fact]
        public async Task ImportsTheNamedSheetOfAnExportedSpreadsheet()
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                await OfficeData.ExportAsync(db, new OdsExportConfiguration { ExportToSingleFile = true }, "dbo.Tag", "dbo.Customer");
                // The file holds Tag first, so naming the sheet is what selects Customer.
                var configuration = new OdsImportConfiguration { ImportFile = db.File(db.Name + ".ods"), Sheet = "Customer" };

                Assert.Equal(OfficeData.Customers, await OfficeData.ImportAsync(db, configuration, OfficeData.Columns));
            }
        }

        [Fact]
        public async Task ImportsTheFirstTableOfAnExportedTextDocument()
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                await OfficeData.ExportAsync(db, new OdtExportConfiguration(), "dbo.Customer");
                // Nothing selects a table, so the import reads the document's first table.
                var configuration = new OdtImportConfiguration { ImportFile = db.File("dbo.Customer.odt") };

                Assert.Equal(OfficeData.Customers, await OfficeData.ImportAsync(db, configuration, OfficeData.Columns));
            }
        }

        /// <summary>An XML part of an OpenDocument file.</summary>
        private static XDocument Part(string path, string name)
        {
            using (var zip = new ZipFile(path))
            {
                // XDocument.Load reads the whole entry, so the document stays usable after the zip
                // is closed.
                return XDocument.Load(zip.GetInputStream(zip.GetEntry(name)));
            }
        }

        /// <summary>The automatic style of the given name in content.xml.</summary>
        private static XElement StyleOf(string path, string name)
        {
            // Single fails the test when there is no style of that name or more than one.
            return Part(path, "content.xml").Descendants(Style + "style").Single(style => (string)style.Attribute(Style + "name") == name);
        }

        /// <summary>The style names that the body of content.xml uses but its automatic styles do not define.</summary>
        private static string[] UndefinedStyles(string path)
        {
            var content = Part(path, "content.xml").Root;
            // Defined names are those of the direct children of automatic-styles in content.xml.
            var defined = content.Elements().First(e => e.Name.LocalName == "automatic-styles").Elements().Select(e => (string)e.Attribute(Style + "name"));
            // Collects every attribute whose local name ends in "style-name", anywhere under the
            // root.
            var used = content.Descendants().SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName.EndsWith("style-name")).Select(a => a.Value);
            // Except also removes duplicates, so each undefined name is listed once.
            return used.Except(defined).ToArray();
        }
    }
}
