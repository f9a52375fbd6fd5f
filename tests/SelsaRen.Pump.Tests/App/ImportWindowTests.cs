/*
 * Drives the main window of an import project as a user would, each test on a fresh TestDatabase.
 * Sources are added through Manage, which opens the dialog, hands its ImportFormats page to the
 * test, and closes it with OK. MapTable focuses the table's grid row, picks the source in the
 * settings panel, and maps columns through the grid's lookup by header index. Process clicks
 * through the Process dialog, answers every window that opens, and returns the lines shown, which
 * are then checked along with the rows in the database. Controls are found through Ui.All by type,
 * name or caption. Protected handlers such as OnValidated, OnMouseClick and OnMouseDown are
 * invoked by reflection, where setting a property alone would not run the panel's code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using SelsaRen.Common.Editor;
using SelsaRen.Common.UI.Controls;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Configuration;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Office;
using SelsaRen.Pump.Tests.Support;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Classes.Models;
using SelsaRen.Pump.UI.Controls;
using SelsaRen.Pump.UI.Controls.Import;
using SelsaRen.Pump.UI.Controls.Import.Options;
using SelsaRen.Pump.UI.Forms;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>
    /// Import from the main window: sources added in Manage with their option panels and previews, the mapping of a
    /// table in the settings panel and in the grid, and Process, which imports or writes the script instead.
    /// </summary>
    public class ImportWindowTests
    {
        /// <summary>
        /// Person is the empty target, and Client holds the two rows that the hand-written files
        /// copy and that the Office exports and the live source read.
        /// </summary>
        private const string Tables =
            "CREATE TABLE [dbo].[Person] ([Id] int NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL);" +
            "CREATE TABLE [dbo].[Client] ([Id] int NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL);" +
            "INSERT INTO [dbo].[Client] VALUES (1, N'Ann'), (2, N'Bob');";

        /// <summary>The rows of dbo.Client in the file types written by hand.</summary>
        private static readonly Dictionary<string, string> Clients = new Dictionary<string, string>
        {
            ["csv"] = "Id,Name\n1,Ann\n2,Bob\n",
            ["txt"] = "Id\tName\n1\tAnn\n2\tBob\n",
            ["xml"] = "<Clients><Client Id=\"1\" Name=\"Ann\" /><Client Id=\"2\" Name=\"Bob\" /></Clients>",
            ["json"] = "[{\"Id\": 1, \"Name\": \"Ann\"}, {\"Name\": \"Bob\", \"Id\": 2}]",
            ["html"] = "<table><thead><tr><th>Id</th><th>Name</th></tr></thead><tr><td>1</td><td>Ann</td></tr><tr><td>2</td><td>Bob</td></tr></table>" +
                       "<table><tr><td>9</td><td>Other</td></tr></table>",
            ["sql"] = "INSERT INTO [dbo].[Client] ([Id], [Name]) VALUES (1, N'Ann')\nINSERT INTO [dbo].[Client] ([Id], [Name]) VALUES (2, N'Bob')\n"
        };

        /// <summary>
        /// The extensions without hand-written text in Clients (xlsx, xls, ods, odt, docx) are
        /// produced by the program's own export of dbo.Client.
        /// </summary>
        [Theory]
        [InlineData("csv", typeof(ImportCsvOptions))]
        [InlineData("txt", typeof(ImportTextOptions))]
        [InlineData("xml", typeof(ImportXmlOptions))]
        [InlineData("json", typeof(ImportJsonOptions))]
        [InlineData("html", typeof(ImportHtmlOptions))]
        [InlineData("sql", typeof(ImportSqlOptions))]
        [InlineData("xlsx", typeof(ImportExcelOptions))]
        [InlineData("xls", typeof(ImportExcelOptions))]
        [InlineData("ods", typeof(ImportOdsOptions))]
        [InlineData("odt", typeof(ImportOdtOptions))]
        [InlineData("docx", typeof(ImportWordOptions))]
        public void ImportsEachFileTypeWithItsOptionsPanelAndPreview(string extension, Type panelType)
        {
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                // WriteClients returns the path of the written or exported file; AddFile uses it
                // and MapTable takes its file name.
                string file = WriteClients(db, extension);
                Manage(form, formats =>
                {
                    var panel = AddFile(formats, file);
                    Assert.IsType(panelType, panel);
                    // Only the types listed get options set before the preview is checked: a
                    // header row for csv and txt (otherwise "Id Name" would be a data row), the
                    // element holding the values for xml, the first table for sql, and the version
                    // and header kind for Excel. Every other type keeps its defaults.
                    switch (extension)
                    {
                        case "csv":
                        case "txt":
                            Edit<SpinEdit>(panel, "Header row (0 = none)").Value = 1;
                            break;
                        case "xml":
                            Edit<LookUpEdit>(panel, "Data element").EditValue = "Client";
                            break;
                        case "sql":
                            Edit<LookUpEdit>(panel, "Table").ItemIndex = 0;
                            break;
                        case "xlsx":
                        case "xls":
                            Edit<LookUpEdit>(panel, "Version").EditValue = extension == "xls" ? ExcelVersion.Excel2003 : ExcelVersion.Excel2007;
                            Edit<LookUpEdit>(panel, "Header").EditValue = ExcelHeaderType.FirstRowInRange;
                            break;
                    }
                    // the preview shows the values of a script as written
                    Assert.Equal(extension == "sql" ? new[] { "1 N'Ann'", "2 N'Bob'" } : new[] { "1 Ann", "2 Bob" }, Preview(formats));
                });

                // The source is named by its file name alone, which is how the mapping lookup
                // lists it.
                MapTable(form, "dbo.Person", Path.GetFileName(file), "Id", "Name");
                Assert.Contains("Rows updated: 2", Process(form));

                // Both rows arrive in Person, whatever the file type.
                Assert.Equal(new[] { new object[] { 1, "Ann" }, new object[] { 2, "Bob" } },
                    OfficeData.Rows(db, "SELECT [Id], [Name] FROM [dbo].[Person] ORDER BY [Id]"));
            }
        }

        /// <summary>
        /// Without a query the whole Client table is read (two rows); with the query only Id 2 is
        /// read, so the preview and import both have one row.
        /// </summary>
        [Theory]
        [InlineData(null, "1 Ann|2 Bob", 2)]
        [InlineData("SELECT [Id], [Name] FROM [dbo].[Client] WHERE [Id] = 2", "2 Bob", 1)]
        public void ImportsATableOfALiveSqlServerSource(string query, string preview, int rows)
        {
            // The source and target are separate databases with the same tables, so Client rows in
            // source must travel to Person in db.
            using (var source = new TestDatabase(Tables))
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                Manage(form, formats =>
                {
                    var panel = Add(formats, dialog =>
                    {
                        Ui.All(dialog).OfType<RadioButton>().Single(r => r.Text == "SQL Server database").Checked = true;
                        var editor = Ui.All(dialog).OfType<SqlServerDatasourceEditor>().Single();
                        editor.ServerName = TestDatabase.Server;
                        // Trusted connection is turned off so the source is reached with the test
                        // login and password.
                        editor.TrustedConnection = false;
                        editor.Login = TestDatabase.Login;
                        editor.Password = TestDatabase.Password;
                        editor.DatabaseName = source.Name;
                    });
                    Assert.IsType<ImportDatabaseOptions>(panel);
                    // The value uses the bracketed [schema].[name] form that ImportDatabaseOptions
                    // lists.
                    Edit<LookUpEdit>(panel, "Table").EditValue = "[dbo].[Client]";
                    if (query != null)
                    {
                        // Type also fires Validated, so the query is committed to the
                        // configuration before the preview is read.
                        Type(Edit<TextEdit>(panel, "Query (instead of the table)"), query);
                    }
                    Assert.Equal(preview.Split('|'), Preview(formats));
                });

                // A live source is listed in the mapping lookup as server\database, the same text
                // its options panel shows.
                MapTable(form, "dbo.Person", TestDatabase.Server + "\\" + source.Name, "Id", "Name");
                // a file source added, then removed, beside the mapped live source
                File.WriteAllText(db.File("other.csv"), "1,Cid\n");
                Manage(form, formats => AddFile(formats, db.File("other.csv")));
                Manage(form, formats =>
                {
                    var sources = (GridView)Ui.All(formats).OfType<GridControl>().Single(g => g.Name == "gcMain").MainView;
                    // The source added last is the last grid row; focusing it makes Remove drop
                    // other.csv rather than the live source.
                    sources.FocusedRowHandle = sources.DataRowCount - 1;
                    Button(formats, "btnRemove").PerformClick();
                });
                // Removing a source takes it out of the project's sources.
                Assert.DoesNotContain(form.Project.ProjectConfig.ImportConfig, c => c.ImportFile == db.File("other.csv"));

                // The row count follows the case: 2 for the whole table, 1 for the query.
                Assert.Contains("Rows updated: " + rows, Process(form));
                Assert.Equal(rows, db.Scalar("SELECT COUNT(*) FROM [dbo].[Person] WHERE [Name] IN (N'Ann', N'Bob')"));
            }
        }

        [Fact]
        public void TheGridMapsColumnsOfTheSameNameByTheirPlaceAndItsCheckMenuDoesNothing()
        {
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                // the grid menu's Check all and Uncheck all, with no check column in an import project
                form.MainGrid.SetCheckState(true, true);
                // With no check column in an import project, both calls must leave the grid
                // unchanged and throw nothing.
                form.MainGrid.SetCheckState(false, true);

                // Both header cells are "Value", so the columns cannot be told apart by name;
                // MapTable picks them by HeaderIndex 0 and 1.
                File.WriteAllText(db.File("twice.csv"), "Value,Value\n1,Ann\n2,Bob\n");
                Manage(form, formats => Edit<SpinEdit>(AddFile(formats, db.File("twice.csv")), "Header row (0 = none)").Value = 1);
                MapTable(form, "dbo.Person", "twice.csv", "Id", "Name");

                // Two rows are imported, 1 Ann and 2 Bob, showing that each column went to its own
                // target.
                Assert.Contains("Rows updated: 2", Process(form));
                Assert.Equal(new[] { new object[] { 1, "Ann" }, new object[] { 2, "Bob" } },
                    OfficeData.Rows(db, "SELECT [Id], [Name] FROM [dbo].[Person] ORDER BY [Id]"));
            }
        }

        [Fact]
        public void ChangedOptionsShowInThePreviewAndReachTheMappedTableAndRemoveDropsASource()
        {
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                // the extension is found whatever its case
                File.WriteAllText(db.File("PEOPLE.CSV"), "Id;Name\n1;Ann\n2;Bob\n");
                // other.txt is only added and then removed, to test Remove with two sources
                // present.
                File.WriteAllText(db.File("other.txt"), "1\tCid\n");
                // This counts the panel's SettingsChanged events, checked after the separator
                // edits.
                int changes = 0;
                Manage(form, formats =>
                {
                    var panel = AddFile(formats, db.File("PEOPLE.CSV"));
                    panel.SettingsChanged += (sender, e) => changes++;
                    var separator = Edit<ComboBox>(panel, "Separator");
                    // A two-character separator is refused with a message, answered with OK, and
                    // the box falls back to Comma.
                    Assert.Contains("one char", Ui.Answer(() => Type(separator, "ab"), Ui.Close(DialogResult.OK)).Single());
                    Assert.Equal("Comma", separator.Text);
                    // With ";" as separator the header line is still a data row, because no header
                    // row is set yet.
                    Type(separator, "Semicolon");
                    Assert.Equal(new[] { "Id Name", "1 Ann", "2 Bob" }, Preview(formats));
                    // Only the accepted Semicolon raised SettingsChanged; the refused "ab" raised
                    // none.
                    Assert.Equal(1, changes);

                    AddFile(formats, db.File("other.txt"));
                    var sources = (GridView)Ui.All(formats).OfType<GridControl>().Single(g => g.Name == "gcMain").MainView;
                    // The row AddFile focused last is other.txt, so removing it leaves one source.
                    Button(formats, "btnRemove").PerformClick();
                    Assert.Equal(1, sources.DataRowCount);
                });
                // The one remaining source keeps ';' as its separator char after Manage closes.
                Assert.Equal(';', ((CsvImportConfiguration)form.Project.ProjectConfig.ImportConfig.Single()).SeparatorChar);
                MapTable(form, "dbo.Person", "PEOPLE.CSV", "Id", "Name");

                // a source already in the project: its new header row reaches the table mapped to it
                Manage(form, formats =>
                {
                    // On reopening, Manage shows the panel of the single existing source, so
                    // Single finds it without adding anything.
                    Edit<SpinEdit>(Ui.All(formats).OfType<ImportControl>().Single(), "Header row (0 = none)").Value = 1;
                    Assert.Equal(new[] { "1 Ann", "2 Bob" }, Preview(formats));
                });

                // HeaderPosition is unsigned (hence 1u). The execution entry that MapTable created
                // also carries the new header row, not just the source list.
                Assert.Equal(1u, ((CsvImportConfiguration)form.Project.ProjectConfig.ImportExecution.Single()).HeaderPosition);
                Assert.Contains("Rows updated: 2", Process(form));
            }
        }

        [Fact]
        public void TheDocumentOptionsTrimAndLimitTheRowsAndAnExcelRangeNeedsValidCells()
        {
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                // The padded " Ann " lets Trim values show its effect in the imported row.
                File.WriteAllText(db.File("people.html"), Clients["html"].Replace(">Ann<", "> Ann <"));
                // The workbook comes from the program's Excel export of dbo.Client.
                string workbook = WriteClients(db, "xlsx");
                int changes = 0;
                Manage(form, formats =>
                {
                    var excel = AddFile(formats, workbook);
                    Edit<LookUpEdit>(excel, "Header").EditValue = ExcelHeaderType.FirstRowInRange;
                    var start = Edit<TextEdit>(excel, "Start cell (empty = whole sheet)");
                    // "1A" is refused as a start cell with a message, and the box is left empty.
                    Assert.Contains("Not a valid start range", Ui.Answer(() => Type(start, "1A"), Ui.Close(DialogResult.OK)).Single());
                    Assert.Equal("", start.Text);
                    // Lower-case "a1" is accepted; the saved range below reads "A1".
                    Type(start, "a1");
                    Type(Edit<TextEdit>(excel, "End cell (empty = whole sheet)"), "B2");
                    // A1:B2 covers the header row and one data row, so the preview shows only Ann.
                    Assert.Equal(new[] { "1 Ann" }, Preview(formats));

                    var html = AddFile(formats, db.File("people.html"));
                    html.SettingsChanged += (sender, e) => changes++;
                    // Trim values and Rows to import each raise SettingsChanged once, giving the
                    // count of 2 checked below.
                    Edit<CheckEdit>(html, "Trim values").Checked = true;
                    Edit<SpinEdit>(html, "Rows to import (0 = all)").Value = 1;
                });
                // Index 0 is the workbook, the first source added.
                var range = ((ExcelImportConfiguration)form.Project.ProjectConfig.ImportConfig[0]).Range;
                Assert.Equal("A1:B2", range.StartCell + ":" + range.EndCell);
                Assert.Equal(2, changes);
                // Person is mapped to the HTML source; the workbook source is not imported.
                MapTable(form, "dbo.Person", "people.html", "Id", "Name");

                Process(form);

                // One row results, trimmed to "Ann". The row limit drops Bob, and the second HTML
                // table (9 Other) is not imported.
                Assert.Equal(new[] { new object[] { 1, "Ann" } }, OfficeData.Rows(db, "SELECT [Id], [Name] FROM [dbo].[Person]"));
            }
        }

        [Fact]
        public void ThePreAndPostScriptsRunAroundTheImportAndAMissingScriptFileKeepsManageOpen()
        {
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                // The scripts stay set after the test, so the finally clears them even when an
                // assertion fails.
                try
                {
                    // This file has no header line, so both lines are data rows with the default
                    // options.
                    File.WriteAllText(db.File("people.csv"), "1,Ann\n2,Bob\n");
                    Manage(form, formats => AddFile(formats, db.File("people.csv")), manage =>
                    {
                        // A script file path that does not exist is typed in.
                        Script(manage, "Post-processing Script", db.File("missing.sql"), true);
                        // Clicking OK with that path shows a message, and Manage stays open.
                        Assert.Contains("Invalid script path", Ui.Answer(() => Button(manage, "btnOK").PerformClick(), Ui.Close(DialogResult.OK)).Single());
                        // DialogResult None means the dialog was not closed, so the test can go on
                        // editing it.
                        Assert.Equal(DialogResult.None, manage.DialogResult);
                        Script(manage, "Pre-processing Script", "INSERT INTO [dbo].[Person] VALUES (9, N'Pre')", false);
                        Script(manage, "Post-processing Script", "UPDATE [dbo].[Person] SET [Name] = [Name] + N'!'", false);
                    });
                    MapTable(form, "dbo.Person", "people.csv", "Id", "Name");

                    Process(form);

                    // Row 9 was inserted by the pre-script before the import. The post-script then
                    // appended "!" to every row, including 9, so it ran after both.
                    Assert.Equal(new[] { new object[] { 1, "Ann!" }, new object[] { 2, "Bob!" }, new object[] { 9, "Pre!" } },
                        OfficeData.Rows(db, "SELECT [Id], [Name] FROM [dbo].[Person] ORDER BY [Id]"));
                }
                finally
                {
                    // the scripts are kept for the imports that follow, in this window and the next
                    SelsaRen.Pump.Engine.Import.DataImporterFactory.RemovePreQuery();
                    SelsaRen.Pump.Engine.Import.DataImporterFactory.RemovePostQuery();
                }
            }
        }

        [Fact]
        public void ApplyCopiesTheSettingsToAnotherTableAndProcessImportsBothWithTheirRowCounts()
        {
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                File.WriteAllText(db.File("people.csv"), "1,Cid\n3,Dee\n");
                Manage(form, formats => AddFile(formats, db.File("people.csv")));
                MapTable(form, "dbo.Person", "people.csv", "Id", "Name");
                // AppendOrUpdate is set on Person, so Apply has a mode to copy to the other table.
                Settings<RadioGroup>(form, "rgImportMode").EditValue = ImportMode.AppendOrUpdate;

                // Apply reacts only to a mouse click, so MouseClick raises OnMouseClick instead of
                // PerformClick.
                var seen = Ui.Answer(() => MouseClick(Settings<SimpleButton>(form, "btnApply")), dialog =>
                {
                    // The first checked list shows the table being applied from already checked;
                    // checking Client adds it as a target.
                    var tables = Ui.All(dialog).OfType<CheckedListBox>().First();
                    Assert.Equal(new[] { "dbo.Person" }, tables.CheckedItems.Cast<string>());
                    tables.SetItemChecked(tables.Items.IndexOf("dbo.Client"), true);
                    dialog.DialogResult = DialogResult.OK;
                });
                // Exactly one dialog, the Apply table list, was answered.
                Assert.Single(seen);
                var client = form.Project.ProjectConfig.ImportExecution.Single(c => c.TargetTableName == "dbo.Client");
                // Client received Person's mode and source file.
                Assert.Equal(ImportMode.AppendOrUpdate, client.Mode);
                Assert.Equal(db.File("people.csv"), client.ImportFile);
                // The source is already set by Apply, so only the columns are mapped.
                MapTable(form, "dbo.Client", null, "Id", "Name");

                var summary = Process(form);

                // Person gets both rows. In Client, the existing row 1 Ann becomes Cid, 2 Bob is
                // kept, and 3 Dee is added.
                Assert.Equal(new[] { "Person", "Columns updated: 2/2", "Rows updated: 2", "Client", "Columns updated: 2/2", "Rows updated: 1" }, summary.Take(6));
                Assert.Equal(new[] { new object[] { 1, "Cid" }, new object[] { 2, "Bob" }, new object[] { 3, "Dee" } },
                    OfficeData.Rows(db, "SELECT [Id], [Name] FROM [dbo].[Client] ORDER BY [Id]"));
                // Person simply receives both file rows.
                Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM [dbo].[Person]"));
            }
        }

        [Fact]
        public void ImportsIntoANewTable()
        {
            // This table has an Amount column, so the new table's column types can be checked.
            using (var db = new TestDatabase("CREATE TABLE [dbo].[Person] ([Id] int NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL, [Amount] decimal(10,2) NULL);"))
            using (var form = OpenImportProject(db))
            {
                File.WriteAllText(db.File("people.csv"), "1,Ann,1234.56\n2,Bob,0.5\n");
                Manage(form, formats => AddFile(formats, db.File("people.csv")));
                MapTable(form, "dbo.Person", "people.csv", "Id", "Name", "Amount");
                // Choosing true in rgTable sends the import to a new table named in teTableName.
                Settings<RadioGroup>(form, "rgTable").EditValue = true;
                Settings<TextEdit>(form, "teTableName").Text = "dbo.Imported";

                Assert.Contains("Rows updated: 2", Process(form));
                Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM [dbo].[Imported]"));
                // Person, the mapped table, stays empty.
                Assert.Equal(0, db.Scalar("SELECT COUNT(*) FROM [dbo].[Person]"));
                // the new table has the columns' own types: nvarchar(50) is 100 bytes, decimal(10,2) keeps the cents
                Assert.Equal((short)100, db.Scalar("SELECT [max_length] FROM sys.columns WHERE [object_id] = OBJECT_ID(N'dbo.Imported') AND [name] = N'Name'"));
                // 1234.56 comes back exact, so the new Amount column keeps two decimals.
                Assert.Equal(1234.56m, db.Scalar("SELECT [Amount] FROM [dbo].[Imported] WHERE [Id] = 1"));
            }
        }

        [Fact]
        public void ATableKeepsItsModeAndNewTableWhenAnotherTableIsSelected()
        {
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                File.WriteAllText(db.File("people.csv"), "1,Ann\n");
                Manage(form, formats => AddFile(formats, db.File("people.csv")));
                MapTable(form, "dbo.Person", "people.csv", "Id", "Name");
                Settings<RadioGroup>(form, "rgImportMode").EditValue = ImportMode.AppendOrUpdate;
                Settings<RadioGroup>(form, "rgTable").EditValue = true;
                Settings<TextEdit>(form, "teTableName").Text = "dbo.Imported";

                // Selecting and mapping another table must not overwrite Person's settings.
                MapTable(form, "dbo.Client", "people.csv", "Id", "Name");

                var person = form.Project.ProjectConfig.ImportExecution.Single(c => c.TargetTableName == "dbo.Person");
                // Person keeps the mode, the new-table choice and the name set before.
                Assert.Equal((ImportMode.AppendOrUpdate, true, "dbo.Imported"), (person.Mode, person.CreateNewTable, person.NewTableName));
            }
        }

        [Fact]
        public void ProcessWarnsOfANotNullColumnLeftUnmapped()
        {
            // Shipment has Code NOT NULL, and Code is left unmapped.
            using (var db = new TestDatabase(Tables + "CREATE TABLE [dbo].[Shipment] ([Id] int NOT NULL PRIMARY KEY, [Code] nvarchar(10) NOT NULL);"))
            using (var form = OpenImportProject(db))
            {
                File.WriteAllText(db.File("people.csv"), "1,Ann\n");
                Manage(form, formats => AddFile(formats, db.File("people.csv")));
                // Only Id is mapped.
                MapTable(form, "dbo.Shipment", "people.csv", "Id");

                var warnings = new List<PumpError>();
                // The Process dialog is cancelled after its warnings grid is read, so nothing is
                // imported.
                Ui.Answer(() => Ui.Click(form, "Process"), process =>
                {
                    warnings.AddRange((IEnumerable<PumpError>)Ui.All(process).OfType<GridControl>().Single(g => g.Name == "gcWarnings").DataSource);
                    process.DialogResult = DialogResult.Cancel;
                });

                // One warning is shown, and it names the unmapped NOT NULL column.
                Assert.Contains("Please change pump configuration. Column is: Code.", warnings.Single().Description);
            }
        }

        [Theory]
        [InlineData(EditorType.RICH)]
        [InlineData(EditorType.SSMS)]
        public void CreatesTheScriptInsteadAndOpensItInTheChosenEditor(EditorType editor)
        {
            using (var db = new TestDatabase(Tables))
            using (var form = OpenImportProject(db))
            {
                // GuiOptions is shared by every window, so the chosen editor is restored in the
                // finally.
                var options = GuiOptions.Instance;
                var before = options.CurrentEditorType;
                try
                {
                    options.CurrentEditorType = editor;
                    File.WriteAllText(db.File("people.csv"), "1,Ann\n2,Bob\n");
                    Manage(form, formats => AddFile(formats, db.File("people.csv")));
                    MapTable(form, "dbo.Person", "people.csv", "Id", "Name");

                    // Clicking the script button asks for a file, which Process answers with
                    // import.sql.
                    var shown = Process(form, "btnScript", db.File("import.sql"));

                    Assert.Contains("INSERT", File.ReadAllText(db.File("import.sql")));
                    // Only the script is written; no rows are imported.
                    Assert.Equal(0, db.Scalar("SELECT COUNT(*) FROM [dbo].[Person]"));
                    // the built-in editor shows the script; Management Studio does not exist here, so nothing opens
                    Assert.Equal(editor == EditorType.RICH, shown.Contains(File.ReadAllText(db.File("import.sql"))));
                }
                finally
                {
                    options.CurrentEditorType = before;
                }
            }
        }

        /// <summary>Writes the rows of dbo.Client to a file of the type, by hand or by the program's export.</summary>
        private static string WriteClients(TestDatabase db, string extension)
        {
            // File types in Clients are written by hand from that text.
            if (Clients.TryGetValue(extension, out string text))
            {
                File.WriteAllText(db.File("clients." + extension), text);
                return db.File("clients." + extension);
            }
            // Every other extension is exported: xls as Excel 2003, xlsx as the default Excel
            // version, and anything unlisted as Word.
            ExportConfiguration configuration =
                extension == "xlsx" ? new ExcelExportConfiguration() :
                extension == "xls" ? new ExcelExportConfiguration { Version = ExcelVersion.Excel2003 } :
                extension == "ods" ? new OdsExportConfiguration() :
                extension == "odt" ? (ExportConfiguration)new OdtExportConfiguration() : new WordExportConfiguration();
            // run off the window's thread, which waits for it
            Task.Run(() => OfficeData.ExportAsync(db, configuration, "dbo.Client")).Wait();
            // The export names its file schema.table.extension in the database folder.
            return db.File("dbo.Client." + extension);
        }

        #region The window as a user drives it

        /// <summary>Opens the main window with a new import project on the database.</summary>
        private static MainForm OpenImportProject(TestDatabase db)
        {
            var form = Ui.OpenMainForm();
            // The project starts with the import action on the test database.
            Ui.NewProject(form, db, ActionType.Import);
            return form;
        }

        /// <summary>Opens Manage, lets the test work in its sources page, and closes it with OK.</summary>
        private static void Manage(MainForm form, Action<ImportFormats> work, Action<ManageImport> more = null)
        {
            // Ui.Answer clicks Manage and passes the dialog that opens to this handler.
            var seen = Ui.Answer(() => Ui.Click(form, "Manage"), dialog =>
            {
                try
                {
                    work(Ui.All(dialog).OfType<ImportFormats>().Single());
                    // The optional second action works on the whole ManageImport dialog, for
                    // example its Scripts page.
                    more?.Invoke((ManageImport)dialog);
                    Button(dialog, "btnOK").PerformClick();
                }
                finally
                {
                    // a failed check leaves no window open for the next test
                    dialog.DialogResult = dialog.DialogResult == DialogResult.None ? DialogResult.Cancel : dialog.DialogResult;
                }
            });
            // Exactly one Manage dialog must have opened.
            Assert.Single(seen);
        }

        /// <summary>Adds a file in the Add dialog and returns the options panel shown for it.</summary>
        private static ImportControl AddFile(ImportFormats formats, string file) =>
            Add(formats, dialog => Ui.All(dialog).OfType<TextEdit>().First().Text = file);

        /// <summary>Fills the Add dialog, clicks OK, selects the new source and returns the options panel shown for it.</summary>
        private static ImportControl Add(ImportFormats formats, Action<Form> fill)
        {
            // The Add dialog is filled by the caller, then confirmed with its OK button.
            Ui.Answer(() => Button(formats, "btnAdd").PerformClick(), dialog =>
            {
                fill(dialog);
                Ui.All(dialog).OfType<SimpleButton>().First(b => b.Text == "OK").PerformClick();
            });
            // The new source is the last grid row; focusing it shows its options panel, the only
            // ImportControl then present.
            var sources = (GridView)Ui.All(formats).OfType<GridControl>().Single(g => g.Name == "gcMain").MainView;
            sources.FocusedRowHandle = sources.DataRowCount - 1;
            return Ui.All(formats).OfType<ImportControl>().Single();
        }

        /// <summary>Types a text into an editor and leaves it.</summary>
        private static void Type(Control editor, string text)
        {
            editor.Text = text;
            // Setting Text alone does not raise Validated; invoking OnValidated runs the editor's
            // handlers as leaving it would.
            typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { EventArgs.Empty });
        }

        /// <summary>Clicks a button with the mouse (the settings panel's Apply reacts to mouse clicks only).</summary>
        private static void MouseClick(Control button) =>
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });

        /// <summary>Turns on a script of the Scripts page: a script file or a typed script.</summary>
        private static void Script(Form manage, string title, string text, bool file)
        {
            // Each script editor is a group box captioned with its title, holding a check box, two
            // radio buttons and text boxes.
            var editor = Ui.All(manage).OfType<GroupBox>().Single(g => g.Text == title);
            Ui.All(editor).OfType<CheckEdit>().Single().Checked = true;
            Ui.All(editor).OfType<RadioButton>().Single(r => r.Text == (file ? "Script file" : "Script")).Checked = true;
            // After the radio choice, only the matching text box is enabled, so Single picks it.
            Ui.All(editor).OfType<TextBoxBase>().Single(t => t.Enabled).Text = text;
        }

        /// <summary>
        /// This finds a control of the settings panel by its designer name, for example
        /// "rgImportMode".
        /// </summary>
        private static T Settings<T>(MainForm form, string name) where T : Control => Ui.All(form.ImportTableOptions).OfType<T>().Single(c => c.Name == name);

        /// <summary>The editor of an options panel's row of that caption, or its check box of that text.</summary>
        private static T Edit<T>(ImportControl panel, string caption) where T : Control
        {
            // The label is a control with the caption that is not itself a T. If there is none,
            // the T carries the caption itself, as a check box does.
            var label = Ui.All(panel).FirstOrDefault(c => c.Text == caption && !(c is T));
            if (label == null)
            {
                return Ui.All(panel).OfType<T>().Single(c => c.Text == caption);
            }
            // Option rows are laid out as label in column 0 and editor in column 1 of the same
            // row.
            var layout = (TableLayoutPanel)label.Parent;
            return (T)layout.GetControlFromPosition(1, layout.GetRow(label));
        }

        /// <summary>The rows of the preview, their cells joined by spaces.</summary>
        private static string[] Preview(ImportFormats formats)
        {
            var table = (DataTable)Ui.All(formats).OfType<GridControl>().Single(g => g.Name == "gcPreview").DataSource;
            // Each preview row becomes its cells joined by spaces, for example "1 Ann".
            return table.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)).ToArray();
        }

        /// <summary>
        /// Selects the table in the grid, picks the source in the settings panel, and maps the columns given, in order,
        /// to the source's columns in the grid's lookup.
        /// </summary>
        private static void MapTable(MainForm form, string table, string source, params string[] columns)
        {
            // A null column focuses the table's first grid row.
            Select(form, table, null);
            if (source != null)
            {
                // The mapping lookup lists the sources by name; the one whose FileName matches is
                // chosen.
                var mapping = Settings<LookUpEdit>(form, "ceMapping");
                mapping.EditValue = ((List<MappingDataSource>)mapping.Properties.DataSource).Single(s => s.FileName == source);
            }
            // The i-th column given maps to HeaderIndex i; entries with no Config are skipped. For
            // "Id", "Name", Id maps to 0 and Name to 1.
            for (int i = 0; i < columns.Length; i++)
            {
                var editor = ClickMapping(form, table, columns[i]);
                editor.EditValue = ((IEnumerable<MappingCbModel>)editor.Properties.DataSource).Single(m => m.Config != null && m.HeaderIndex == i);
            }
        }

        /// <summary>Focuses the grid row of a column of the table (its first column if none).</summary>
        private static GridView Select(MainForm form, string table, string column)
        {
            var view = (GridView)Ui.All(form.MainGrid).OfType<GridControl>().Single().MainView;
            // First throws if the grid has no row for that table and column.
            view.FocusedRowHandle = Enumerable.Range(0, view.DataRowCount).First(h =>
                ((ServerObject)view.GetRow(h)).TableName == table && (column == null || ((ServerObject)view.GetRow(h)).ColumnName == column));
            // DoEvents lets the focus change reach the settings panel before it is read.
            Application.DoEvents();
            return view;
        }

        /// <summary>Clicks the column mapping cell of a column of the table and returns the lookup that opens.</summary>
        private static LookUpEdit ClickMapping(MainForm form, string table, string column)
        {
            var view = Select(form, table, column);
            var rows = Ui.All(view.GridControl).OfType<DataGridView>().Single();
            // The mouse goes down at the centre of the mapping cell of the current row, which
            // opens its lookup as the grid's active editor.
            var cell = rows.GetCellDisplayRectangle(rows.Columns["colMapping"].Index, rows.CurrentCell.RowIndex, false);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0) });
            return (LookUpEdit)view.ActiveEditor;
        }

        /// <summary>
        /// Runs Process with its Import button (or another) and answers what opens: the script file dialog with the
        /// file, Yes to messages; returns the lines of the summary results, the texts of the editor and the messages.
        /// </summary>
        private static List<string> Process(MainForm form, string button = "btnProcess", string file = null)
        {
            var lines = new List<string>();
            Action<Form> answer = window =>
            {
                // the progress window closes by itself, maybe before it is seen
                if (window is ProgressForm)
                {
                    return;
                }
                // A file dialog is recognised by the FileDialog held in the window's private owner
                // field, and is answered with the file.
                if (window.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(window) is FileDialog)
                {
                    Ui.ChooseFile(file)(window);
                    return;
                }
                // Summary tree nodes are read with their direct children, for example a table name
                // followed by its "Rows updated" line.
                var nodes = Ui.All(window).OfType<TreeList>().SelectMany(t => t.Nodes.Cast<TreeNode>());
                lines.AddRange(nodes.SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).Select(n => n.Text));
                // Multiline text boxes hold the script when the built-in editor shows it.
                lines.AddRange(Ui.All(window).OfType<TextBox>().Where(t => t.Multiline).Select(t => t.Text));
                window.DialogResult = DialogResult.Yes;
            };
            // The Process dialog's button is clicked, each window it opens gets answer, and the
            // texts Ui.Answer returns are added to the lines.
            Ui.Answer(() => Ui.Click(form, "Process"), dialog =>
                lines.AddRange(Ui.Answer(() => Button(dialog, button).PerformClick(), answer, answer, answer, answer)));
            return lines;
        }

        /// <summary>
        /// Single throws if no button, or more than one, has that name.
        /// </summary>
        private static SimpleButton Button(Control window, string name) => Ui.All(window).OfType<SimpleButton>().Single(b => b.Name == name);

        #endregion
    }
}
