/*
 * Exports tables of the shop test database with ExcelExportConfiguration and reads the workbooks
 * back with NPOI, then imports sheets or cell ranges with ExcelImportConfiguration, for both .xlsx
 * and .xls. OfficeData provides the schema, the column list, the expected customer rows and the
 * export and import runs. The assertions cover cell types, number formats, header styling, sheet
 * naming and how a range is split into records.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.Office
{
    /// <summary>Excel export and import (.xlsx and .xls) through the factories.</summary>
    public class ExcelTests
    {
        [Theory]
        [InlineData(ExcelVersion.Excel2007, "xlsx")]
        [InlineData(ExcelVersion.Excel2003, "xls")]
        public async Task ExportsATableToASheetWithTypedCellsAndStyles(ExcelVersion version, string extension)
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                // The formats are .NET format strings, which the export is expected to turn into
                // Excel formats: "N0" becomes "#,##0" and "dd.MM.yyyy" becomes "dd.mm.yyyy".
                var configuration = new ExcelExportConfiguration
                {
                    Version = version, HeaderBackgroundColor = Color.Orange, BorderWidth = ExcelBorderWidth.Medium,
                    HeaderFont = new FontInfo { Name = "Arial", IsBold = true, Size = 14 },
                    DataFormats = new ExportDataFormats { IntegerFormat = "N0", DateFormat = "dd.MM.yyyy" }
                };
                await OfficeData.ExportAsync(db, configuration, "dbo.Customer");

                // Each table goes to a file named after its full name; WorkbookFactory opens both
                // formats.
                using (var workbook = WorkbookFactory.Create(db.File("dbo.Customer." + extension)))
                {
                    // The sheet takes the table name without its schema.
                    var sheet = workbook.GetSheet("Customer");
                    Assert.Equal(OfficeData.Columns, sheet.GetRow(0).Cells.Select(cell => cell.StringCellValue));
                    var ann = sheet.GetRow(1);
                    Assert.Equal(1, ann.GetCell(0).NumericCellValue);
                    Assert.Equal("#,##0", ann.GetCell(0).CellStyle.GetDataFormatString());
                    Assert.Equal("Ann", ann.GetCell(1).StringCellValue);
                    Assert.Equal(new DateTime(1990, 5, 17), ann.GetCell(2).DateCellValue);
                    Assert.Equal("dd.mm.yyyy", ann.GetCell(2).CellStyle.GetDataFormatString());
                    Assert.Equal(150.25, ann.GetCell(3).NumericCellValue);
                    // No money format was configured, so "0.00" is the export's own default for
                    // the balance column.
                    Assert.Equal("0.00", ann.GetCell(3).CellStyle.GetDataFormatString());
                    Assert.True(ann.GetCell(4).BooleanCellValue);
                    // A NULL date becomes a blank cell, not an empty string.
                    Assert.Equal(CellType.Blank, sheet.GetRow(2).GetCell(2).CellType);
                    // The header plus the two customer rows, with no extra row.
                    Assert.Equal(3, sheet.PhysicalNumberOfRows);

                    var header = sheet.GetRow(0).GetCell(0).CellStyle;
                    var font = header.GetFont(workbook);
                    Assert.Equal(("Arial", true, 14.0), (font.FontName, font.IsBold, font.FontHeightInPoints));
                    // Color.Orange is RGB 255, 165, 0, and the fill must carry exactly that.
                    Assert.Equal(new byte[] { 255, 165, 0 }, header.FillForegroundColorColor.RGB);
                    Assert.Equal(BorderStyle.Medium, header.BorderBottom);
                }
            }
        }

        [Fact]
        public async Task ExportsAllTablesToOneWorkbookWithUniqueSheetNamesWhenAsked()
        {
            // Two tables named Tag in different schemas force a clash of sheet names.
            using (var db = new TestDatabase(OfficeData.Shop + "CREATE SCHEMA [sales]; CREATE TABLE [sales].[Tag] ([Code] int NULL);"))
            {
                var configuration = new ExcelExportConfiguration { ExportToSingleFile = true };
                await OfficeData.ExportAsync(db, configuration, "dbo.Customer", "dbo.Tag", "sales.Tag");

                // With a single file, the workbook is named after the database, in the default
                // .xlsx format.
                using (var workbook = new XSSFWorkbook(db.File(db.Name + ".xlsx")))
                {
                    // The second Tag sheet gets " (2)" appended, and the sheets keep the order in
                    // which the tables were exported.
                    Assert.Equal(new[] { "Customer", "Tag", "Tag (2)" }, Enumerable.Range(0, workbook.NumberOfSheets).Select(workbook.GetSheetName));
                    // The unsuffixed "Tag" sheet holds dbo.Tag's data, so the first table exported
                    // keeps the plain name.
                    Assert.Equal("new", workbook.GetSheet("Tag").GetRow(1).GetCell(0).StringCellValue);
                }
            }
        }

        [Theory]
        [InlineData(ExcelVersion.Excel2007, "xlsx")]
        [InlineData(ExcelVersion.Excel2003, "xls")]
        public async Task ImportsAnExportedSheetWithItsHeaderRow(ExcelVersion version, string extension)
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                // Round trip: the file read back is the one just exported.
                await OfficeData.ExportAsync(db, new ExcelExportConfiguration { Version = version }, "dbo.Customer");
                var configuration = new ExcelImportConfiguration
                {
                    ImportFile = db.File("dbo.Customer." + extension), Version = version, Sheet = "Customer",
                    HeaderType = ExcelHeaderType.FirstRowInRange
                };

                Assert.Equal(OfficeData.Customers, await OfficeData.ImportAsync(db, configuration, OfficeData.Columns));
            }
        }

        [Fact]
        public async Task ImportsACellRangeByColumnsWithTheHeaderColumnGivenByPosition()
        {
            using (var db = new TestDatabase(OfficeData.Shop))
            {
                var workbook = new XSSFWorkbook();
                var sheet = workbook.CreateSheet("Data");
                // A1 holds a stray cell outside the range, which must not be read.
                sheet.CreateRow(0).CreateCell(0).SetCellValue("report");
                // Each inner array becomes a sheet row from column B, so B2:E2 holds Id, 7, 8, 9,
                // and B4:E4 holds Balance, 7.5, nothing, 1.
                var cells = new object[,] { { "Id", 7, 8, 9 }, { "Name", "Cid", "Dee", "Eve" }, { "Balance", 7.5, null, 1 } };
                for (var row = 0; row < 3; row++)
                {
                    var sheetRow = sheet.CreateRow(row + 1);
                    for (var column = 0; column < 4; column++)
                    {
                        var value = cells[row, column];
                        // Strings become text cells, numbers become doubles, and a null gets no
                        // cell at all.
                        if (value is string text) sheetRow.CreateCell(column + 1).SetCellValue(text);
                        else if (value != null) sheetRow.CreateCell(column + 1).SetCellValue(Convert.ToDouble(value));
                    }
                }
                using (var stream = System.IO.File.Create(db.File("people.xlsx")))
                {
                    workbook.Write(stream);
                }
                // B2:D4 leaves out column E (9, Eve, 1). Read by columns, B is the header column
                // at position 1, and C and D are the records.
                var configuration = new ExcelImportConfiguration
                {
                    ImportFile = db.File("people.xlsx"), Sheet = "Data", Range = new ExcelCellRange { StartCell = "B2", EndCell = "D4" },
                    ImportByRows = false, HeaderType = ExcelHeaderType.RowInDocument, HeaderPosition = 1, IsBulkInsert = true
                };

                var imported = await OfficeData.ImportAsync(db, configuration, "Id", "Name", "Balance");

                // Column D has no balance cell, so its value arrives as DBNull, and Eve is absent
                // because her column lies outside the range.
                Assert.Equal(new[] { new object[] { 7, "Cid", 7.5m }, new object[] { 8, "Dee", DBNull.Value } }, imported);
            }
        }
    }
}
