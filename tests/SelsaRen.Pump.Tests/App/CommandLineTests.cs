/*
 * Runs the command line end to end on projects built in the real main window. SaveProject opens a
 * main window on a TestDatabase, lets the test configure the new project, and saves it to a file.
 * Run then passes the switches to PumpCliProcessor inside a fresh MainForm. While it runs, a
 * Capture writer holds what the test's own thread writes to the console, and Run returns the exit
 * code together with that text. Export tests check the files written, the import test checks rows
 * in the database, and the error tests check exit code 1 and the printed text.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using SelsaRen.Pump.UI.Controls.Export;
using SelsaRen.Pump.UI.Forms;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>
    /// The command line (<c>/pr project.axpp</c>) behind the licence check, as Startup calls it, on projects saved by
    /// the main window: an export project exports, an import project imports every configured table, and the errors.
    /// </summary>
    public class CommandLineTests
    {
        /// <summary>
        /// Two customers and one item. The import test replaces each INSERT with "--"; because this
        /// script has no line breaks, everything from the first INSERT on becomes one comment,
        /// leaving only the two CREATE TABLE statements.
        /// </summary>
        internal const string Shop =
            "CREATE TABLE [dbo].[Customer] ([Id] int NOT NULL PRIMARY KEY, [Name] nvarchar(50) NOT NULL);" +
            "CREATE TABLE [dbo].[Item] ([Id] int NOT NULL PRIMARY KEY, [Title] nvarchar(50) NOT NULL, [Price] decimal(10,2) NULL);" +
            "INSERT INTO [dbo].[Customer] VALUES (1, N'Ann'), (2, N'Bob');" +
            "INSERT INTO [dbo].[Item] VALUES (7, N'Pen', 1.50);";

        /// <summary>Creates a project in the main window on the database, lets the test set it up, and saves it.</summary>
        private static string SaveProject(TestDatabase db, ActionType action, Action<PumpProject> setUp)
        {
            using (var form = Ui.OpenMainForm())
            {
                // NewProject connects the window's new project to the test database for the given
                // action before the test's set-up runs on it.
                Ui.NewProject(form, db, action);
                setUp(form.Project);
                // The file goes into the database's own folder, named after the action, for
                // example "Export.axpp".
                form.Project.FileName = db.File(action + ".axpp");
                // A silent save must succeed, so a project that cannot be saved fails here rather
                // than as a missing file when the command line runs.
                Assert.True(PumpProject.SaveProject(form, form.Project, silent: true));
                return form.Project.FileName;
            }
        }

        /// <summary>Runs the command line in a fresh main window, as a new process would, and returns its exit code and output.</summary>
        private static int Run(out string output, params string[] args)
        {
            // The real writer is kept both to restore it afterwards and so that Capture can
            // forward other threads' writes to it.
            var console = Console.Out;
            var capture = new Capture(console);
            Console.SetOut(capture);
            try
            {
                // Each run gets a MainForm of its own, created and disposed around the call,
                // separate from the window SaveProject used.
                using (new MainForm())
                {
                    return new CLI.PumpCliProcessor().Process(args);
                }
            }
            finally
            {
                // The console is restored before the buffer is read, so later writes, including
                // other tests' writes, reach the real console again.
                Console.SetOut(console);
                output = capture.ToString();
            }
        }

        /// <summary>Keeps what the test's thread writes to the console; the test runner's own lines (other threads) go on to the console.</summary>
        private sealed class Capture : StringWriter
        {
            private readonly TextWriter m_console;
            /// <summary>
            /// The thread is taken when Capture is constructed, which is the thread that calls Run.
            /// </summary>
            private readonly int m_thread = Thread.CurrentThread.ManagedThreadId;

            public Capture(TextWriter console)
            {
                m_console = console;
            }

            private bool Mine => Thread.CurrentThread.ManagedThreadId == m_thread;

            /// <summary>
            /// Each overridden Write keeps the text only when it comes from the capturing thread;
            /// other threads' text goes straight to the saved console.
            /// </summary>
            public override void Write(char value)
            {
                if (Mine) base.Write(value); else m_console.Write(value);
            }

            public override void Write(string value)
            {
                if (Mine) base.Write(value); else m_console.Write(value);
            }

            public override void Write(char[] buffer, int index, int count)
            {
                if (Mine) base.Write(buffer, index, count); else m_console.Write(buffer, index, count);
            }
        }

        [Fact]
        public void AnExportProjectExportsTheCheckedTablesAndViewsToItsDirectoryInItsFormat()
        {
            using (var db = new TestDatabase(Shop))
            {
                // Only the Pen row (price 1.50) is under 5, so the view exports a header and one
                // line.
                db.Execute("CREATE VIEW [dbo].[Cheap] AS SELECT [Title] FROM [dbo].[Item] WHERE [Price] < 5");
                var file = SaveProject(db, ActionType.Export, project =>
                {
                    // The cast below depends on this call having made the project's export
                    // configuration a CsvExportConfiguration.
                    new SelectExportFileFormatControl().ShowExportOptionsButtons("Csv");
                    var csv = (CsvExportConfiguration)project.ExportConfiguration;
                    csv.ExportDirectory = db.Folder;
                    csv.Encoding = TextEncoding.Utf8;
                    csv.ForceQuote = false;
                });

                Assert.Equal(0, Run(out string output, "/pr", file));

                // Files are named schema.table, and columns are separated by ";". With ForceQuote
                // off the expected values carry no quotes, for example "1;Ann".
                Assert.Equal(new[] { "Id;Name", "1;Ann", "2;Bob" }, File.ReadAllLines(db.File("dbo.Customer.csv")));
                Assert.Equal(new[] { "Id;Title;Price", "7;Pen;1.50" }, File.ReadAllLines(db.File("dbo.Item.csv")));
                Assert.Equal(new[] { "Title", "Pen" }, File.ReadAllLines(db.File("dbo.Cheap.csv")));
            }
        }

        [Fact]
        public void AnExportProjectWithoutDirectoryExportsToTheCliFolder()
        {
            using (var db = new TestDatabase(Shop))
            {
                var file = SaveProject(db, ActionType.Export, project =>
                {
                    new SelectExportFileFormatControl().ShowExportOptionsButtons("Json");
                });
                // the Windows path, taken as one folder name
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SelsaRen\SelsaRen Pump\CLI");
                // Deleting the folder first ensures the files checked below can only come from
                // this run.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }

                // This uses the long form of the switch; the exit code is not checked here, only
                // the files.
                Run(out string output, "/project", file);

                Assert.Contains("\"Ann\"", File.ReadAllText(Path.Combine(folder, "dbo.Customer.json")));
                Assert.Contains("\"Pen\"", File.ReadAllText(Path.Combine(folder, "dbo.Item.json")));
            }
        }

        [Fact]
        public void AnImportProjectImportsEveryConfiguredTable()
        {
            using (var db = new TestDatabase(Shop.Replace("INSERT", "--")))
            {
                // customers.csv lists its columns in table order, but items.csv puts Title first,
                // so its mapping below names Title then Id.
                File.WriteAllText(db.File("customers.csv"), "Id,Name\n1,Ann\n2,Bob\n");
                File.WriteAllText(db.File("items.csv"), "Title,Id\nPen,7\n");
                var file = SaveProject(db, ActionType.Import, project =>
                {
                    AddSource(project, db.File("customers.csv"), "dbo.Customer", "Id", "Name");
                    AddSource(project, db.File("items.csv"), "dbo.Item", "Title", "Id");
                });

                // Exit code 0 means every configured source was imported.
                Assert.Equal(0, Run(out string output, "/pr", file));

                Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM [dbo].[Customer] WHERE [Name] IN (N'Ann', N'Bob')"));
                // Finding Title "Pen" at Id 7 shows that file column 0 went to Title and column 1
                // to Id, not by matching names.
                Assert.Equal("Pen", db.Scalar("SELECT [Title] FROM [dbo].[Item] WHERE [Id] = 7"));
            }
        }

        private static void AddSource(PumpProject project, string file, string table, params string[] columns)
        {
            // HeaderPosition 1 takes the first line as the header, so "Id,Name" is not imported as
            // a row.
            var configuration = new CsvImportConfiguration { ImportFile = file, HeaderPosition = 1 };
            // Single throws if the connector does not list exactly one table of that full name,
            // for example "dbo.Customer".
            configuration.TargetTable = project.DatabaseConnector.Tables.Single(t => t.FullName == table);
            for (int i = 0; i < columns.Length; i++)
            {
                // Column i of the file maps to the i-th name given; for items.csv that is Title to
                // 0 and Id to 1.
                configuration.AddColumnMapping(columns[i], i);
            }
            // The configuration is added both to the project's sources and to its execution list
            // before the project is saved.
            project.ProjectConfig.ImportConfig.Add(configuration);
            project.ProjectConfig.ImportExecution.Add(configuration);
        }

        [Theory]
        [InlineData("missing")]
        [InlineData("unreadable")]
        [InlineData("login refused")]
        public void AProjectThatDoesNotLoadRunsNothingAndReturns1(string fault)
        {
            using (var db = new TestDatabase(Shop))
            {
                // In the "missing" case this path is never written.
                var file = db.File("missing.axpp");
                if (fault == "unreadable")
                {
                    File.WriteAllText(file, "not a project");
                }
                else if (fault == "login refused")
                {
                    file = SaveProject(db, ActionType.Export, project => new SelectExportFileFormatControl().ShowExportOptionsButtons("Csv"));
                    // The saved project is expected to hold the login as username="..."; if that
                    // text is absent, Replace changes nothing.
                    var login = "username=\"" + TestDatabase.Login + "\"";
                    // The edited project is written back with UTF-16 encoding.
                    File.WriteAllText(file, File.ReadAllText(file).Replace(login, "username=\"nobody\""), System.Text.Encoding.Unicode);
                }

                // the project's loading reports nothing (the log would, but the command line logs nothing)
                Assert.Equal(1, Run(out string output, "/pr", file));

                // Nothing at all is printed, not even help text.
                Assert.Equal("", output);
            }
        }

        [Theory]
        [InlineData("Unknown switch: /x", "/x", "project.axpp")]
        [InlineData("Missing value of switch: /pr", "/pr")]
        [InlineData("Unexpected argument: project.axpp", "project.axpp")]
        public void AWrongSwitchGivesTheSwitchesHelp(string message, params string[] args)
        {
            // Every bad argument list ends with exit code 1.
            Assert.Equal(1, Run(out string output, args));

            // The error message comes first on its own line, followed by the switch help, which
            // lists /pr with its long form.
            Assert.StartsWith(message + Environment.NewLine, output);
            Assert.Contains("/pr, /project <value>", output);
        }

        [Fact]
        public void TheHelpSwitchGivesTheHelp()
        {
            // Asking for help is not an error, so the exit code is 0.
            Assert.Equal(0, Run(out string output, "/?"));

            Assert.Contains(Properties.CliStrings.CatSpecific + ":", output);
        }
    }
}
