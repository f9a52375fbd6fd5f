/*
 * Drives the export side of the main window end to end against a test database with one Item table
 * of three rows. Each test opens a new export project and goes through Manage to pick a format
 * tile and set its pages and options. It then runs Process and checks the files written, the
 * target database, or the texts of the windows that opened. Manage and Process queue one answer
 * for each window their ribbon command opens. Later delays an answer so that the dialogs a window
 * opens can be answered in turn. Tile and ChooseFolder reach non-public members by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.Tests.Support;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Controls.Export;
using SelsaRen.Pump.UI.Controls.Import;
using SelsaRen.Pump.UI.Forms;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>
    /// Export from the window: Manage (the format and its options, the rows, the scripts), the preview, Process with its
    /// folder, warnings and progress, the summary results, and the output options of the Options dialog.
    /// </summary>
    public class ExportWindowTests
    {
        /// <summary>
        /// Prices 150.25, 12.5 and 0.5 let a filter or a range pick distinct names, and
        /// decimal(10,2) turns 12.5 into 12.50 in the CSV output.
        /// </summary>
        private const string Script =
            "CREATE TABLE [Item] ([Id] int NOT NULL PRIMARY KEY, [Name] nvarchar(50) NOT NULL, [Price] decimal(10,2) NULL);" +
            "INSERT INTO [Item] VALUES (1, N'Ann', 150.25), (2, N'Bob', 12.5), (3, N'Cid', 0.5);";

        /// <summary>
        /// Each row pairs a format tile with the extension it writes; files are named
        /// schema.table.extension, e.g. dbo.Item.csv.
        /// </summary>
        [Theory]
        [InlineData("Csv", "csv"), InlineData("Excel", "xlsx"), InlineData("Html", "html"), InlineData("Json", "json"), InlineData("Ods", "ods")]
        [InlineData("Odt", "odt"), InlineData("Pdf", "pdf"), InlineData("Rtf", "rtf"), InlineData("Sql", "sql"), InlineData("Text", "txt")]
        [InlineData("Word", "docx"), InlineData("Xml", "xml")]
        public void ExportsTheCheckedColumnsInEachFormatOfTheFormatPage(string format, string extension)
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                Manage(form, format, null);

                var seen = Process(form, db.Folder);

                // A length above zero only shows that a non-empty file was written for the format.
                Assert.True(new FileInfo(db.File("dbo.Item." + extension)).Length > 0);
                Assert.Contains("3/3 1/1", seen.Last());
            }
        }

        [Fact]
        public void ExportsIntoTheDatabaseTheOptionsNameAndNotBeforeOneIsNamed()
        {
            using (var db = new TestDatabase(Script))
            using (var target = new TestDatabase())
            using (var form = OpenExportProject(db))
            {
                // Pressing OK before any target is named must be refused with
                // EXPORT_NO_SERVER_SELECTED, the entry answered with DialogResult.OK at seen[1].
                // Only then is the database options tile opened and answered by TargetOptions.
                var seen = Manage(form, "Database", manage =>
                {
                    Click(manage, "btnOK");
                    Tile(manage, "btnDatabaseOptions");
                }, Ui.Close(DialogResult.OK), TargetOptions(target.Name, TestDatabase.Password));
                // A null folder means no folder dialog is answered, since the database format
                // writes no files.
                Process(form, null);

                Assert.Contains(GuiStrings.EXPORT_NO_SERVER_SELECTED, seen[1]);
                // TargetOptions ticks CreateNewTable, so Item is created in the empty target
                // database and receives all three rows.
                Assert.Equal(3, target.Scalar("SELECT COUNT(*) FROM [dbo].[Item]"));
            }
        }

        [Fact]
        public void ATableThatFailsAsksWhetherToGoOnAndTheSummaryCountsItOut()
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                // The target is the source database itself, reached with a wrong password, so the
                // table fails at login.
                Manage(form, "Database", Options("Database"), TargetOptions(db.Name, "not the password"));

                // After Process is pressed, the progress window is left alone, the next window is
                // answered No, and the one after that OK. seen[2] must quote the login failure,
                // and seen[3] counts 0/3 0/1.
                var seen = Process(form, null, progress => { }, Ui.Close(DialogResult.No), Ui.Close(DialogResult.OK));

                Assert.Contains("Login failed", seen[2]);
                Assert.Contains("0/3 0/1", seen[3]);
            }
        }

        [Fact]
        public void APreScriptThatFailsEndsTheExportWithItsErrorInsteadOfTheSummary()
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                // Id 1 already exists in Item, so this pre-script breaks the primary key. The
                // empty answer leaves alone a further window opened during Manage.
                Manage(form, "Csv", manage => Scripts(manage).PreScript = new CustomQuery("INSERT INTO [Item] VALUES (1, N'Ann', 1)", false), progress => { });

                // The last text must carry the key violation, and the empty folder shows that the
                // pre-script ran before any table was written.
                var seen = Process(form, db.Folder, progress => { }, Ui.Close(DialogResult.OK));

                Assert.Contains("PRIMARY KEY", seen.Last());
                Assert.Empty(Directory.GetFiles(db.Folder));
            }
        }

        [Fact]
        public void TheOptionsDialogWritesTheEditedOptionsOnOkOnly()
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                // The CSV options tile is clicked twice: the first dialog is edited and confirmed
                // with btnOK, the second is changed to # and cancelled. The file then shows that
                // only OK writes the options.
                Manage(form, "Csv", manage => { Tile(manage, "btnCsvOptions"); Tile(manage, "btnCsvOptions"); }, options =>
                {
                    Find<TextBox>(options, "editSeparatorChar").Text = "|";
                    Find<CheckBox>(options, "editExportHeader").Checked = false;
                    Find<CheckBox>(options, "editForceQuote").Checked = false;
                    Click(options, "btnOK");
                }, options =>
                {
                    Find<TextBox>(options, "editSeparatorChar").Text = "#";
                    Click(options, "btnCancel");
                });
                Process(form, db.Folder);

                // No header, | as separator and no forced quotes; 12.5 and 0.5 come out as 12.50
                // and 0.50, and the # from the cancelled dialog does not appear.
                Assert.Equal(new[] { "1|Ann|150.25", "2|Bob|12.50", "3|Cid|0.50" }, File.ReadAllLines(db.File("dbo.Item.csv")));
            }
        }

        [Theory]
        [InlineData("Text"), InlineData("Excel"), InlineData("Sql"), InlineData("Word")]
        public void TheOptionsDialogWritesEveryOptionItShows(string format)
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                var edited = new Dictionary<string, object>();
                // Every control whose name starts with edit is changed, and its new value is
                // stored under the name without that prefix, e.g. editSeparatorChar under
                // SeparatorChar.
                Manage(form, format, Options(format), options =>
                {
                    foreach (var editor in Ui.All(options).Where(c => c.Name.StartsWith("edit")))
                    {
                        edited[editor.Name.Substring(4)] = Edit(editor);
                    }
                    Click(options, "btnOK");
                }, Ui.Close(DialogResult.OK));

                var configuration = form.Project.ExportConfiguration;
                // NotEmpty keeps a dialog with no edit controls from passing with nothing checked.
                Assert.NotEmpty(edited);
                foreach (var option in edited)
                {
                    // An option of an option object (margins, data formats) is named after both
                    var parent = configuration.GetType().GetProperties().FirstOrDefault(p => configuration.GetType().GetProperty(option.Key) == null && option.Key.StartsWith(p.Name));
                    var owner = parent == null ? configuration : parent.GetValue(configuration);
                    // The parent's name is cut from the front of the key to give the child
                    // property's name; with no parent the whole key is used.
                    var value = owner.GetType().GetProperty(option.Key.Substring(parent?.Name.Length ?? 0)).GetValue(owner);
                    // Key and value are joined so that a failure names the option. A decimal from
                    // a NumericUpDown is compared with the property converted to decimal, so a
                    // property of another numeric type still matches.
                    Assert.Equal(option.Key + "=" + option.Value, option.Key + "=" + (option.Value is decimal ? Convert.ToDecimal(value) : value));
                }
            }
        }

        [Fact]
        public void TheSqlOptionsSurviveOkAndTheOutputHeaderOfTheOptionsDialogReachesTheScript()
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                // The Options dialog changes the static GuiOptions.Instance, so finally turns the
                // header flags off and saves them whatever the outcome.
                try
                {
                    Ui.Answer(() => Ui.Click(form, "Options"), options =>
                    {
                        Find<CheckEdit>(options, "ceHeader").Checked = true;
                        Find<TextEdit>(options, "teAuthor").Text = "Ann Author";
                        Find<TextEdit>(options, "teLegal").Text = "Free to share";
                        Click(options, "btnOk");
                    });
                    Manage(form, "Sql", Options("Sql"), options =>
                    {
                        // Choosing Update makes the script write UPDATE statements instead of the
                        // default statement.
                        Find<ComboBox>(options, "editStatement").SelectedItem = SqlStatement.Update;
                        Click(options, "btnOK");
                    });
                    Process(form, db.Folder);
                }
                finally
                {
                    GuiOptions.Instance.Header = GuiOptions.Instance.Author = GuiOptions.Instance.Legal = GuiOptions.Instance.DateTime = false;
                    GuiOptions.Instance.SaveOptions();
                }

                var script = File.ReadAllText(db.File("dbo.Item.sql"));
                // The author and legal text entered in the Options dialog must show in the SQL
                // file's header, next to the UPDATE statements.
                Assert.Contains("Author:   Ann Author", script);
                Assert.Contains("Legal text:   Free to share", script);
                Assert.Contains("UPDATE [dbo].[Item]", script);
            }
        }

        [Fact]
        public void TheDataRowsPageGivesTheRowsTheirFontAndColours()
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                // Odd rows get bold text and a red background; the HTML must have exactly one line
                // starting with the CSS selector tr.odd td.
                Manage(form, "Html", Options("Html"), options =>
                {
                    Find<CheckEdit>(options, "ceOddBold").Checked = true;
                    Find<ColorEdit>(options, "clreOddBackcolor").Color = Color.Red;
                    Click(options, "btnOK");
                });
                Process(form, db.Folder);

                var odd = File.ReadAllLines(db.File("dbo.Item.html")).Single(l => l.StartsWith("tr.odd td"));
                // Color.Red is written as #FF0000.
                Assert.Contains("background-color: #FF0000;", odd);
                Assert.Contains("bold", odd);
            }
        }

        /// <summary>
        /// The filter row keeps Price &gt; 10 (Ann at 150.25 and Bob at 12.5), with its range left
        /// at 1 to 1. The range row has an empty filter and takes rows 2 to 3, Bob and Cid.
        /// </summary>
        [Theory]
        [InlineData("rbFilter", "Price > 10", 1, 1, "Ann,Bob")]
        [InlineData("rbRange", "", 2, 3, "Bob,Cid")]
        public void TheRowsPageExportsTheRowsOfAFilterOrARange(string choice, string filter, int from, int to, string names)
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                Manage(form, "Csv", manage => ChooseRows(manage, choice, filter, from, to));
                Process(form, db.Folder);

                // Skip(1) drops the header; the second semicolon-separated field is the name, with
                // any quotes trimmed.
                Assert.Equal(names, string.Join(",", File.ReadAllLines(db.File("dbo.Item.csv")).Skip(1).Select(l => l.Split(';')[1].Trim('"'))));
            }
        }

        [Theory]
        [InlineData("rbFilter", " ", 1, 1, "Query for export not set")]
        [InlineData("rbRange", "", 3, 2, "must not be greater")]
        public void TheRowsPageKeepsManageOpenOnAnEmptyFilterOrAnInvertedRange(string choice, string filter, int from, int to, string message)
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                bool stayed = false;
                // Later lets the refusal raised by OK be answered while Manage stays open. Visible
                // is read after OK to prove Manage did not close, then Cancel closes it; seen[1]
                // holds the refusal text.
                var seen = Ui.Answer(() => Ui.Click(form, "Manage"), Later(manage =>
                {
                    ChooseRows(manage, choice, filter, from, to);
                    Click(manage, "btnOK");
                    stayed = manage.Visible;
                    Click(manage, "btnCancel");
                }), Ui.Close(DialogResult.OK));

                Assert.True(stayed);
                Assert.Contains(message, seen[1]);
            }
        }

        [Fact]
        public void TheScriptsRunAroundTheExportAndManageShowsThemAgain()
        {
            // The extra Log table records the order in which the two scripts run.
            using (var db = new TestDatabase(Script + "CREATE TABLE [Log] ([Step] nvarchar(10));"))
            using (var form = OpenExportProject(db))
            {
                Manage(form, "Csv", manage =>
                {
                    Scripts(manage).PreScript = new CustomQuery("INSERT INTO [Log] VALUES (N'pre')", false);
                    Scripts(manage).PostScript = new CustomQuery("INSERT INTO [Log] VALUES (N'post')", false);
                }, progress => { }, progress => { });
                string shown = null;
                // A second Manage with no format tile reads back the post-script, showing the
                // project kept it.
                Manage(form, null, manage => shown = Scripts(manage).PostScript?.Text, progress => { }, progress => { });
                Process(form, db.Folder);

                Assert.Equal("INSERT INTO [Log] VALUES (N'post')", shown);
                // The Log rows must read pre and then post.
                Assert.Equal("pre,post", string.Join(",", Export.Shop.Rows(db, "SELECT [Step] FROM [Log]")));
            }
        }

        [Theory]
        [InlineData("SELECT FROM [Item] WHERE", false)]
        [InlineData("/no/such/script.sql", true)]
        public void AScriptThatDoesNotCompileOrReadKeepsManageOpen(string script, bool isFile)
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                bool stayed = false;
                var seen = Ui.Answer(() => Ui.Click(form, "Manage"), Later(manage =>
                {
                    Scripts(manage).PreScript = new CustomQuery(script, isFile);
                    Click(manage, "btnOK");
                    stayed = manage.Visible;
                    Click(manage, "btnCancel");
                }), isFile ? Ui.Close(DialogResult.OK) : progress => { }, Ui.Close(DialogResult.OK));

                Assert.True(stayed);
                Assert.Contains(GuiStrings.InvalidScriptOrScriptPath, seen.Last());
            }
        }

        [Fact]
        public void ThePreviewShowsTheFirstRowsOfTheSelectedTable()
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                // The main grid's view and the single TablePreview are found among the form's
                // controls.
                var grid = (GridView)Ui.All(form.MainGrid).OfType<DevExpress.XtraGrid.GridControl>().Single().MainView;
                var preview = Ui.All(form).OfType<TablePreview>().Single();
                var context = SynchronizationContext.Current;
                // Installing WindowContext makes the preview's continuations run on the form's
                // thread while the test waits; the earlier context is restored in finally.
                SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
                try
                {
                    // Another row than the one the grid may have made current when it was filled
                    grid.FocusedRowHandle = grid.FocusedRowHandle == 1 ? 2 : 1;

                    // WaitFor must see the preview's rows arrive, or the assertion fails.
                    Assert.True(Ui.WaitFor(() => preview.Rows != null));
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(context);
                }
                // All three columns, and all three rows in Id order, are shown.
                Assert.Equal(new[] { "Id", "Name", "Price" }, preview.Rows.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
                Assert.Equal("Ann,Bob,Cid", string.Join(",", preview.Rows.Rows.Cast<System.Data.DataRow>().Select(r => r["Name"])));
            }
        }

        [Fact]
        public void ProcessStaysOpenWithoutAFolderOrWithASeriousWarning()
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                // In the first round, Process is pressed with no folder: the window that opens is
                // answered with Cancel, and seen[2] must say no export directory was set. The
                // table is then dropped while the window is still open.
                var seen = Ui.Answer(() => Ui.Click(form, "Process"), Later(process =>
                {
                    Click(process, "btnProcess");
                    db.Execute("DROP TABLE [Item]");
                    Click(process, "btnCancel");
                }), Ui.Close(DialogResult.Cancel), Ui.Close(DialogResult.OK));
                string warnings = null;
                // In the second round, with Item gone, the warnings tab must count one warning,
                // and pressing Process is refused with a text about warnings.
                var refused = Ui.Answer(() => Ui.Click(form, "Process"), Later(process =>
                {
                    warnings = Ui.All(process).OfType<TabControl>().Single().TabPages[1].Text;
                    Click(process, "btnProcess");
                    Click(process, "btnCancel");
                }), Ui.Close(DialogResult.OK));

                Assert.Contains(GuiStrings.ExportDirectoryNotSpecified, seen[2]);
                Assert.Equal("Warnings (1)", warnings);
                Assert.Contains("Warnings mean", refused[1]);
                // No file may be written in either round.
                Assert.Empty(Directory.GetFiles(db.Folder));
            }
        }

        [Fact]
        public void CancelStopsTheExportWithoutTheSummary()
        {
            // Some 31000 rows, so that the export is still running when Cancel is clicked
            var rows = "INSERT INTO [Item] VALUES " + string.Join(",", Enumerable.Range(4, 996).Select(i => "(" + i + ", N'Name', 1)")) + ";";
            // 996 rows with Ids 4 to 999 give 999 rows below 1000. Each of the 30 copies adds
            // those rows with Id + k*1000, so the table holds 999 * 31 = 30969 rows.
            using (var db = new TestDatabase(Script + rows + string.Concat(Enumerable.Range(1, 30).Select(k => "INSERT INTO [Item] SELECT [Id] + " + k * 1000 + ", [Name], [Price] FROM [Item] WHERE [Id] < 1000;"))))
            using (var form = OpenExportProject(db))
            {
                // Cancel on the progress window is clicked as soon as that window is answered.
                // Exactly three entries are expected: Process, progress, and the window answered
                // with DialogResult.OK, with no summary after them.
                var seen = Process(form, db.Folder, progress => Ui.All(progress).OfType<Button>().Single(b => b.Text == "Cancel").PerformClick(), Ui.Close(DialogResult.OK));

                Assert.Equal(3, seen.Count);
            }
        }

        [Fact]
        public void TheSummaryResultsWriteTheLogAndTheReportOfTheTablesAndViews()
        {
            using (var db = new TestDatabase(Script))
            {
                db.Execute("CREATE VIEW [Cheap] AS SELECT [Name] FROM [Item] WHERE [Price] < 1");
                using (var form = OpenExportProject(db))
                {
                    // The log button and the report button each ask for a folder and then show a
                    // window answered with DialogResult.OK, so the folder and OK answers come in
                    // two pairs.
                    Process(form, db.Folder, progress => { }, Later(summary =>
                    {
                        Click(summary, "btnExportResault");
                        Click(summary, "btnCreateReport");
                        summary.Close();
                    }), ChooseFolder(db.Folder), Ui.Close(DialogResult.OK), ChooseFolder(db.Folder), Ui.Close(DialogResult.OK));
                }

                Assert.Contains("Exported tables/views: 2/2", File.ReadAllText(db.File("Pump_summary.log")));
                // The log separates lines with \n; the view has one column and one row priced
                // under 1 (Cid at 0.5).
                Assert.Contains("Cheap\nColumns exported: 1/1\nRows exported: 1/1", File.ReadAllText(db.File("Pump_summary.log")));
                Assert.Contains("<td class='inblue'>Cheap</td>", File.ReadAllText(db.File("Pump_report.html")));
            }
        }

        [Fact]
        public void ANewProjectExportsTextFiles()
        {
            using (var db = new TestDatabase(Script))
            using (var form = OpenExportProject(db))
            {
                // With no format chosen, a new project writes text files.
                Process(form, db.Folder);

                Assert.True(File.Exists(db.File("dbo.Item.txt")));
            }
        }

        private static MainForm OpenExportProject(TestDatabase db)
        {
            var form = Ui.OpenMainForm();
            Ui.NewProject(form, db, ActionType.Export);
            return form;
        }

        /// <summary>
        /// Opens Manage from the ribbon, clicks the format's tile, sets up the pages and clicks OK; answers the windows
        /// this opens (the format's options, the script checks, messages).
        /// </summary>
        private static List<string> Manage(MainForm form, string format, Action<Form> pages, params Action<Form>[] answers) =>
            Ui.Answer(() => Ui.Click(form, "Manage"), answers.Prepend(Later(manage =>
            {
                // A null format leaves the format page as it is, so a format chosen earlier stays.
                if (format != null)
                {
                    Tile(manage, "btn" + format);
                }
                // pages may be null when only the format tile is needed.
                pages?.Invoke(manage);
                Click(manage, "btnOK");
            })).ToArray());

        /// <summary>Opens the options of the format from its tile on the format page.</summary>
        private static Action<Form> Options(string format) => manage => Tile(manage, "btn" + format + "Options");

        /// <summary>Answers the database format's options with the target database and the password.</summary>
        private static Action<Form> TargetOptions(string database, string password) => options =>
        {
            Find<TextBox>(options, "editServerName").Text = TestDatabase.Server;
            Find<TextBox>(options, "editDatabase").Text = database;
            Find<TextBox>(options, "editUsername").Text = TestDatabase.Login;
            Find<TextBox>(options, "editPassword").Text = password;
            Find<CheckBox>(options, "editCreateNewTable").Checked = true;
            Click(options, "btnOK");
        };

        /// <summary>
        /// Runs Process from the ribbon (into the folder, unless the format needs none) and answers the windows it opens:
        /// by default the progress and the summary results, which it closes.
        /// </summary>
        private static List<string> Process(MainForm form, string folder, params Action<Form>[] answers) =>
            Ui.Answer(() => Ui.Click(form, "Process"), new[] { Press("btnProcess") }
                .Concat(folder == null ? new Action<Form>[0] : new[] { ChooseFolder(folder) })
                .Concat(answers.Length > 0 ? answers : new[] { progress => { }, Ui.Close(DialogResult.OK) }).ToArray());

        /// <summary>
        /// Single throws unless Manage holds exactly one scripts control.
        /// </summary>
        private static PrePostProcessingScript Scripts(Form manage) => Ui.All(manage).OfType<PrePostProcessingScript>().Single();

        /// <summary>
        /// Sets all four rows controls whatever the choice, so the unused ones still hold known
        /// values.
        /// </summary>
        private static void ChooseRows(Form manage, string choice, string filter, int from, int to)
        {
            Find<RadioButton>(manage, choice).Checked = true;
            Find<TextBox>(manage, "teFilter").Text = filter;
            Find<NumericUpDown>(manage, "seFromRow").Value = from;
            Find<NumericUpDown>(manage, "seToRow").Value = to;
        }

        /// <summary>Changes the value of an option's editor as a user would and returns the new value.</summary>
        private static object Edit(Control editor)
        {
            // Each editor type gets a change a user could make: a flipped check box, the next
            // combo item (wrapping to the first after the last), a number one higher, red, a fixed
            // date, or text toggled between 7 and 8.
            switch (editor)
            {
                case CheckBox check: return check.Checked = !check.Checked;
                case ComboBox combo: combo.SelectedIndex = (combo.SelectedIndex + 1) % combo.Items.Count; return combo.SelectedItem;
                case NumericUpDown number: return number.Value = number.Value + 1;
                case ColorEdit color: return color.Color = Color.Red;
                case DateTimePicker date: date.Checked = true; return date.Value = new DateTime(2020, 1, 2, 3, 4, 5);
                // A text box with MaxLength 2 returns its first char, to match a char property.
                default: editor.Text = editor.Text == "7" ? "8" : "7"; return ((TextBox)editor).MaxLength == 2 ? (object)editor.Text[0] : editor.Text;
            }
        }

        /// <summary>Answers a window after the answer has returned, so that the windows it opens are answered too.</summary>
        private static Action<Form> Later(Action<Form> answer) => form => form.BeginInvoke(new Action(() => answer(form)));

        /// <summary>
        /// Press waits through Later, so the windows the button opens can be answered.
        /// </summary>
        private static Action<Form> Press(string button) => Later(form => Click(form, button));

        /// <summary>
        /// Single throws unless exactly one control of that type has the name.
        /// </summary>
        private static T Find<T>(Control root, string name) where T : Control => Ui.All(root).OfType<T>().Single(c => c.Name == name);

        /// <summary>
        /// PerformClick raises the button's Click as a user's click would.
        /// </summary>
        private static void Click(Control root, string button) => Find<Button>(root, button).PerformClick();

        /// <summary>Clicks a tile of the format page as the mouse does.</summary>
        private static void Tile(Control root, string name) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<MetroButton>(root, name), new object[] { EventArgs.Empty });

        /// <summary>
        /// Brings the window's awaits back to the window's thread, as Application.Run does. (Mono's WinForms context
        /// posts to the thread that first used it, and the test runner may run this test on another thread.)
        /// </summary>
        private sealed class WindowContext : SynchronizationContext
        {
            /// <summary>
            /// The window whose BeginInvoke queues posted callbacks onto its thread.
            /// </summary>
            private readonly Control m_window;

            public WindowContext(Control window)
            {
                m_window = window;
            }

            /// <summary>
            /// Only Post is overridden; Send keeps the base behaviour.
            /// </summary>
            public override void Post(SendOrPostCallback callback, object state) => m_window.BeginInvoke(callback, state);
        }

        /// <summary>Answers a folder dialog with a folder, as a user choosing it and clicking OK.</summary>
        private static Action<Form> ChooseFolder(string path) => form =>
        {
            ((FolderBrowserDialog)form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).SelectedPath = path;
            // SelectedPath is set on the FolderBrowserDialog read from the form's non-public owner
            // field, then the form's OK button is pressed.
            Ui.All(form).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
        };
    }
}
