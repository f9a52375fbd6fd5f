/*
 * Saves projects built in the main window to .axpp files in the test database's folder and reads
 * them back. Reading goes through the window's Open command and recent list, or through
 * PumpProject directly. Each test creates a project on the Shop database and changes its checked
 * columns, export format and options, or import setup. It saves, replaces the project with a new
 * one, opens the file and compares. Export configurations are compared through their SaveXml
 * output, so every option is covered without naming each property.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Tests.Support;
using SelsaRen.Pump.UI.Controls.Export;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>A project saved from the main window and opened again: connection, action, export format and options, checked columns.</summary>
    public class ProjectTests
    {
        [Fact]
        public void AProjectSavedAndOpenedAgainHasTheSameCheckedColumnsAndConfiguration()
        {
            using (var db = new TestDatabase(MainWindowTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);
                MainWindowTests.Uncheck(form, "dbo.Customer", "Note");
                MainWindowTests.Uncheck(form, "dbo.Named", "Name");
                // A fresh control is enough to switch the open project to Csv, as the cast on the
                // next line relies on.
                new SelectExportFileFormatControl().ShowExportOptionsButtons("Csv");
                ((CsvExportConfiguration)form.Project.ExportConfiguration).SeparatorChar = ';';
                form.Project.ExportConfiguration.PreQueries.Add(new CustomQuery("Before", "SELECT 1"));
                // Two queries show that both are kept and in order.
                form.Project.ExportConfiguration.PreQueries.Add(new CustomQuery("Also before", "SELECT 2"));
                var path = db.File("shop.axpp");
                // The checked list is taken before saving, so it can be compared after the file is
                // opened.
                var checkedColumns = MainWindowTests.Checked(form);

                Ui.Answer(() => Ui.Click(form, "Save"), Ui.ChooseFile(path));
                // A new project clears everything first, so the values asserted after Open can
                // only come from the file.
                Ui.NewProject(form, db, ActionType.Import);
                Ui.Answer(() => Ui.Click(form, "Open"), Ui.ChooseFile(path));

                Assert.Equal(checkedColumns, MainWindowTests.Checked(form));
                Assert.Equal(ExportFileFormat.Csv, form.Project.ExportFileFormat);
                Assert.Equal(';', ((CsvExportConfiguration)form.Project.ExportConfiguration).SeparatorChar);
                Assert.Equal(ActionType.Export, form.Project.SelectedActionType);
                Assert.Equal(new[] { "SELECT 1", "SELECT 2" }, form.Project.ExportConfiguration.PreQueries.Select(q => q.Text));
                var text = File.ReadAllText(path);
                // The saved file must not contain the connection password in plain text.
                Assert.DoesNotContain(TestDatabase.Password, text);
            }
        }

        [Fact]
        public void EveryExportFormatOfTheWindowIsReadBackWithItsOptions()
        {
            using (var db = new TestDatabase(MainWindowTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);
                var formats = new[] { "Access", "Blob", "Csv", "Database", "Dbf", "Excel", "Html", "Json", "Ods", "Odt", "Pdf", "Rtf", "Sql", "Text", "Word", "Xml" };
                var broken = formats.Where(format =>
                {
                    new SelectExportFileFormatControl().ShowExportOptionsButtons(format);
                    // Each format gets its own file name, so one save cannot hide another's.
                    form.Project.ExportConfiguration.ExportDirectory = db.Folder;
                    form.Project.FileName = db.File(format + ".axpp");
                    PumpProject.SaveProject(form, form.Project, silent: true);
                    var read = new PumpProject();
                    // A format is broken if loading fails, if the format differs, or if the
                    // serialised options differ. Collecting the names lists every failing format
                    // in the Assert.Empty message.
                    return !read.LoadFromFile(form.Project.FileName) || read.ExportFileFormat != form.Project.ExportFileFormat
                        || Xml(read.ExportConfiguration) != Xml(form.Project.ExportConfiguration);
                });

                Assert.Empty(broken);
            }
        }

        [Fact]
        public void SavingAgainAfterUncheckingLeavesTheColumnOutAndTheRecentListOpensIt()
        {
            using (var db = new TestDatabase(MainWindowTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);
                new SelectExportFileFormatControl().ShowExportOptionsButtons("Json");
                Ui.Answer(() => Ui.Click(form, "Save"), Ui.ChooseFile(db.File("shop.axpp")));
                MainWindowTests.Uncheck(form, "sales.Order", "Paid");
                // The second Save opens no dialog and overwrites the file chosen above.
                Ui.Click(form, "Save");
                // Everything is unchecked so that only the reopened file can restore the seven
                // columns.
                Ui.Click(form, "Uncheck all");

                // The recent-list entry is clicked by its caption, the file's full path.
                Ui.Click(form, db.File("shop.axpp"));

                // Seven is the eight columns less Paid.
                Assert.Equal(7, MainWindowTests.Checked(form).Length);
                Assert.DoesNotContain("sales.Order.Paid", MainWindowTests.Checked(form));
            }
        }

        [Fact]
        public void ANameWithoutExtensionIsSavedAsAnAxppFileThatTheOpenDialogLists()
        {
            using (var db = new TestDatabase(MainWindowTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);

                // Answer returns the text seen in each dialog. The filter text is checked in both
                // the save and the open dialogs.
                var save = Ui.Answer(() => Ui.Click(form, "Save as"), Ui.ChooseFile(db.File("shop")));
                var open = Ui.Answer(() => Ui.Click(form, "Open"), Ui.Close(DialogResult.Cancel));

                // The folder holds only "shop.axpp": the extension was added and no bare "shop"
                // file was written.
                Assert.Equal(new[] { "shop.axpp" }, Directory.GetFiles(db.Folder).Select(Path.GetFileName));
                Assert.All(save.Concat(open), text => Assert.Contains("SelsaRen Pump Project (*.axpp)", text));
            }
        }

        [Fact]
        public void AFileThatIsNoProjectIsNotOpenedAndTheProjectStays()
        {
            using (var db = new TestDatabase(MainWindowTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);
                // The XML is cut off, so it cannot load as a project.
                File.WriteAllText(db.File("broken.axpp"), "<SelsaRenPumpProject><Login>");
                var project = form.Project;

                // The first answer picks the file in the open dialog; the second text, seen[1], is
                // the error box, closed with OK.
                var seen = Ui.Answer(() => Ui.Click(form, "Open"), Ui.ChooseFile(db.File("broken.axpp")), Ui.Close(DialogResult.OK));

                Assert.Contains("Project file could not be loaded", seen[1]);
                // A failed load keeps the same project instance, not a half-read one.
                Assert.Same(project, form.Project);
                Assert.Equal(8, form.CheckedColumnsCount);
            }
        }

        [Fact]
        public void AnImportProjectKeepsItsSourcesAndMappings()
        {
            using (var db = new TestDatabase(MainWindowTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                // A header row and one data row, two fields each.
                File.WriteAllText(db.File("people.csv"), "Who,Remark\nAnn,hi\n");
                Ui.NewProject(form, db, ActionType.Import);
                var source = new CsvImportConfiguration { ImportFile = db.File("people.csv"), HeaderPosition = 1, Mode = ImportMode.Repopulate };
                form.Project.ProjectConfig.ImportConfig.Add(source);
                // DeepClone makes the execution entry an object separate from the source entry.
                var execution = source.DeepClone();
                execution.TargetTable = form.Project.DatabaseConnector.Tables.Single(t => t.FullName == "dbo.Customer");
                // The arguments are target column, target type, source column index and
                // primary-key flag, as the string built further down shows. The flag defaults to
                // false on the next line.
                execution.AddColumnMapping("Name", "nvarchar(50)", 0, true);
                execution.AddColumnMapping("Note", "nvarchar(max)", 1);
                form.Project.ProjectConfig.ImportExecution.Add(execution);

                Ui.Answer(() => Ui.Click(form, "Save"), Ui.ChooseFile(db.File("import.axpp")));
                Ui.NewProject(form, db, ActionType.Export);
                Ui.Answer(() => Ui.Click(form, "Open"), Ui.ChooseFile(db.File("import.axpp")));

                Assert.Equal(ActionType.Import, form.Project.SelectedActionType);
                Assert.Equal(db.File("people.csv"), form.Project.ProjectConfig.ImportConfig.Single().ImportFile);
                var read = (CsvImportConfiguration)form.Project.ProjectConfig.ImportExecution.Single();
                Assert.Equal(new object[] { "dbo.Customer", ImportMode.Repopulate, 1u }, new object[] { read.TargetTable.FullName, read.Mode, read.HeaderPosition });
                Assert.Equal(new[] { "Name nvarchar(50) True 0", "Note nvarchar(max) False 1" }, read.ColumnMappings.Select(m => m.TargetColumnName + " " + m.TargetColumnType + " " + m.IsPrimaryKey + " " + m.SourceColumnIndex));
                // Customer's rows in grid order, Id, Name and Note, show their mapped source
                // headers, and Id has none.
                Assert.Equal(new[] { "None", "Who", "Remark" }, MainWindowTests.Rows(form).Where(o => o.TableName == "dbo.Customer").Select(o => o.Mapping.Header));
            }
        }

        /// <summary>
        /// Both configurations are written into a detached element and compared as InnerXml
        /// strings.
        /// </summary>
        private static string Xml(ExportConfiguration configuration)
        {
            var root = new XmlDocument().CreateElement("Export");
            configuration.SaveXml(root);
            return root.InnerXml;
        }
    }
}
