/*
 * Drives the main window's Save as automation script command against a test database and checks
 * the script file it writes. The first test saves the project silently, then answers the script
 * dialog: it reads the dialog's project box, fills in the script path and presses Save. It then
 * compares the file with a template holding the executable path and the project path. The second
 * test never saves the project, so pressing Save first needs a project file; cancelling that step
 * leaves no project path, and no script is written.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>Save as automation script: a shell script or batch file that runs the command line with the saved project.</summary>
    public class AutomationScriptTests
    {
        /// <summary>
        /// Each row pairs a script file name with its expected text as a format string: {0} becomes
        /// Application.ExecutablePath and {1} the project path. The .sh row uses LF line ends and
        /// single quotes, the .bat row CRLF and double quotes.
        /// </summary>
        [Theory]
        [InlineData("run.sh", "#!/bin/sh\nexec mono '{0}' /pr '{1}'\n")]
        [InlineData("run.bat", "@echo off\r\n\"{0}\" /pr \"{1}\"\r\nexit /b %ERRORLEVEL%\r\n")]
        public void WritesTheScriptThatRunsTheSavedProject(string name, string script)
        {
            using (var db = new TestDatabase(CommandLineTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);
                form.Project.FileName = db.File("shop.axpp");
                // The project must have a file name and be saved before the dialog opens, since
                // the dialog's project box is asserted to show that same path.
                PumpProject.SaveProject(form, form.Project, silent: true);

                string project = null, seen = null;
                Ui.Answer(() => Ui.Click(form, "Save as automation script"), dialog =>
                {
                    project = Ui.All(dialog).Single(c => c.Name == "teProject").Text;
                    Ui.All(dialog).Single(c => c.Name == "teScript").Text = db.File(name);
                    // The nested call's result must hold exactly one entry, the one checked below
                    // for the success text; Single() throws on none or several.
                    seen = Ui.Answer(() => Save(dialog), Ui.Close(DialogResult.OK)).Single();
                });

                Assert.Equal(db.File("shop.axpp"), project);
                Assert.Contains(GuiStrings.SaveScriptFileSuccess, seen);
                Assert.Equal(string.Format(script, Application.ExecutablePath, db.File("shop.axpp")), File.ReadAllText(db.File(name)));
            }
        }

        /// <summary>
        /// Presses the dialog's button whose text is Save; Single throws if there is no such button
        /// or more than one.
        /// </summary>
        private static void Save(Form dialog) => Ui.All(dialog).OfType<Button>().Single(b => b.Text == "Save").PerformClick();

        [Fact]
        public void AProjectNeverSavedIsSavedFirstAndWithoutItNoScriptIsWritten()
        {
            using (var db = new TestDatabase(CommandLineTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);
                var script = db.File("never.sh");
                var seen = new System.Collections.Generic.List<string>();
                Ui.Answer(() => Ui.Click(form, "Save as automation script"), dialog =>
                {
                    Ui.All(dialog).Single(c => c.Name == "teScript").Text = script;
                    // the project is saved first: the user cancels its file dialog
                    seen = Ui.Answer(() => Save(dialog), Ui.Close(DialogResult.Cancel), Ui.Close(DialogResult.OK));
                    // Setting DialogResult ends the script dialog after the save was refused, so
                    // the outer call can return.
                    dialog.DialogResult = DialogResult.Cancel;
                });

                // The second entry, the one answered with DialogResult.OK, must carry the missing
                // project path text.
                Assert.Contains(GuiStrings.Project_path_is_not_specified, seen[1]);
                Assert.False(File.Exists(script));
            }
        }
    }
}
