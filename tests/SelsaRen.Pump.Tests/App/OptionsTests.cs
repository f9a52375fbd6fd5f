/*
 * Tests the Options dialog and the recent-projects list end to end, through the main window and
 * the options file. GuiOptions keeps one shared instance in a private static field, and the tests
 * clear that field by reflection so that the next read of Instance loads the file again, as a
 * fresh start would. xUnit builds a new OptionsTests for each test, so the constructor and Dispose
 * wrap every single test. The instance held in memory when the test began is set back and saved
 * afterwards. Because of that, settings a test writes, such as MaxRecentFiles, do not reach the
 * tests that run after it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelsaRen.Common.Editor;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Forms;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>
    /// The Options dialog of the ribbon: OK saves the options and the next start reads them back; Cancel and a value
    /// that is not valid leave them. The recent-projects list, kept with the options. Each test starts from the options
    /// the program would read at start, and puts the ones of the other tests back after.
    /// </summary>
    public sealed class OptionsTests : IDisposable
    {
        /// <summary>
        /// The private static field behind GuiOptions.Instance; writing null to it forces the next
        /// read of Instance to build a new object.
        /// </summary>
        private static readonly FieldInfo s_instance = typeof(GuiOptions).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// Initialised before the constructor body runs, so it holds the instance from before
        /// ReadAsAtStart replaces it.
        /// </summary>
        private readonly GuiOptions m_others = GuiOptions.Instance;

        public OptionsTests()
        {
            ReadAsAtStart();
        }

        /// <summary>Reads the options from their file as the program does at its start.</summary>
        internal static GuiOptions ReadAsAtStart()
        {
            // Clearing the field must come before reading Instance; otherwise the object already
            // held in memory would come back unchanged.
            s_instance.SetValue(null, null);
            return GuiOptions.Instance;
        }

        public void Dispose()
        {
            // Puts the earlier instance back and writes it to the file, undoing what this test
            // saved.
            s_instance.SetValue(null, m_others);
            m_others.SaveOptions();
        }

        /// <summary>
        /// PerformClick rather than setting Checked, so the dialog's own click handling runs.
        /// </summary>
        private static void Choose(Form form, string text) => Ui.All(form).OfType<RadioButton>().Single(r => r.Text == text).PerformClick();

        private static void Check(Form form, string text, bool check = true) => Ui.All(form).OfType<CheckBox>().Single(c => c.Text == text).Checked = check;

        private static void Type(Form form, string name, string text) => Ui.All(form).Single(c => c.Name == name).Text = text;

        private static void Click(Form form, string text) => Ui.All(form).OfType<Button>().Single(b => b.Text == text).PerformClick();

        [Fact]
        public void OkSavesTheOptionsAndTheNextStartReadsThemBack()
        {
            using (var form = Ui.OpenMainForm())
            {
                Ui.Answer(() => Ui.Click(form, "Options"), options =>
                {
                    Choose(options, "Open the last saved project");
                    Check(options, "Check for updates at startup", false);
                    Check(options, "Send anonymous usage data to help improve the product", false);
                    Check(options, "Author");
                    Type(options, "teAuthor", "Ann");
                    Check(options, "Insert triggers");
                    Choose(options, "Abort on the first error");
                    Choose(options, "External editor");
                    Type(options, "teEditorPath", "/usr/bin/editor");
                    Choose(options, "Visual Studio 2013 Blue");
                    Click(options, "OK");
                });
            }

            // Read only after the window is closed, so the values come from the file written on
            // OK, not from the object the dialog edited.
            var read = ReadAsAtStart();

            Assert.Equal(StartType.LastProject, read.StartType);
            Assert.False(read.CheckForUpdatesAtStartup);
            Assert.False(read.TelemetryOn);
            Assert.True(read.Author);
            Assert.Equal("Ann", read.AuthorText);
            // Order: constraints, insert, update, delete triggers; only "Insert triggers" was
            // checked.
            Assert.Equal(new[] { false, true, false, false },
                new[] { read.DisableConstrains, read.DisableInsertTriggers, read.DisableUpdateTriggers, read.DisableDeleteTriggers });
            Assert.True(read.IsAbortOnFirstError);
            Assert.False(read.IsIgnoreAllErrors || read.IsPromptUserForAnAction);
            // The "External editor" choice is expected to come back as EditorType.NOTEPAD, with
            // the typed path kept in OtherEditorString.
            Assert.Equal(EditorType.NOTEPAD, read.CurrentEditorType);
            Assert.Equal("/usr/bin/editor", read.OtherEditorString);
            Assert.Equal("Visual Studio 2013 Blue", read.Theme);
        }

        [Fact]
        public void AnUnreadableOptionsFileGivesTheDefaultsAtTheNextStart()
        {
            // Truncated XML: the next read must still give an options object, and its StartType
            // must be NewProject.
            File.WriteAllText(OptionsFile(), "<GuiOptions");

            var read = ReadAsAtStart();

            Assert.NotNull(read);
            Assert.Equal(StartType.NewProject, read.StartType);
        }

        [Fact]
        public void CancelLeavesTheOptions()
        {
            using (var form = Ui.OpenMainForm())
            {
                // OptionsFile saves the current options first, so this text matches the state in
                // memory before the dialog opens.
                var before = File.ReadAllText(OptionsFile());
                Ui.Answer(() => Ui.Click(form, "Options"), options =>
                {
                    Choose(options, "Ignore all errors");
                    Click(options, "Cancel");
                });

                Assert.False(GuiOptions.Instance.IsIgnoreAllErrors);
                Assert.Equal(before, File.ReadAllText(OptionsFile()));
            }
        }

        [Fact]
        public void AnAuthorWithoutTextIsRefusedAndTheDialogStays()
        {
            using (var form = Ui.OpenMainForm())
            {
                bool stays = false;
                var seen = new System.Collections.Generic.List<string>();
                Ui.Answer(() => Ui.Click(form, "Options"), options =>
                {
                    Choose(options, "Ignore all errors");
                    Check(options, "Author");
                    Type(options, "teAuthor", "");
                    // The inner Answer closes the refusal message with OK and collects its text;
                    // the dialog itself must still be open afterwards.
                    seen = Ui.Answer(() => Click(options, "OK"), Ui.Close(DialogResult.OK));
                    stays = options.Visible;
                    Click(options, "Cancel");
                });

                Assert.True(stays);
                Assert.Contains(Properties.GuiStrings.EMPTY_AUTHOR_TEXT_EDIT, seen.Single());
                // The "Ignore all errors" choice made before the refused OK must not have been
                // applied.
                Assert.False(GuiOptions.Instance.IsIgnoreAllErrors);
            }
        }

        [Fact]
        public void SavedProjectsAreListedNewestFirstAndOpenFromTheList()
        {
            using (var db = new TestDatabase(CommandLineTests.Shop))
            {
                using (var form = Ui.OpenMainForm())
                {
                    Ui.NewProject(form, db, ActionType.Export);
                    // Saving under a new name through the file dialog adds the file to the recent
                    // list.
                    Ui.Answer(() => Ui.Click(form, "Save as"), Ui.ChooseFile(db.File("a.axpp")));
                    Ui.NewProject(form, db, ActionType.Import);
                    Ui.Answer(() => Ui.Click(form, "Save as"), Ui.ChooseFile(db.File("b.axpp")));

                    // Clicks the menu item captioned with a's full path, which opens that project
                    // in place of b.
                    Ui.Click(form, db.File("a.axpp"));

                    Assert.Equal(db.File("a.axpp"), form.Project.FileName);
                    Assert.Equal(ActionType.Export, form.Project.SelectedActionType);
                }

                // Filtered to this database's folder, since the list may also hold entries from
                // other tests; b was saved last and comes first.
                Assert.Equal(new[] { db.File("b.axpp"), db.File("a.axpp") }, Recent(ReadAsAtStart(), db));
            }
        }

        [Fact]
        public void TheListKeepsTheNewestProjectsUpToTheLimitAndLosesTheMissingOnes()
        {
            // Changes the instance loaded by the constructor; Dispose puts the earlier one back
            // afterwards.
            GuiOptions.Instance.MaxRecentFiles = 2;
            using (var db = new TestDatabase(CommandLineTests.Shop))
            {
                using (var form = Ui.OpenMainForm())
                {
                    Ui.NewProject(form, db, ActionType.Export);
                    foreach (var name in new[] { "a", "b", "c", "d" })
                    {
                        Ui.Answer(() => Ui.Click(form, "Save as"), Ui.ChooseFile(db.File(name + ".axpp")));
                    }
                    // Saves again to d, the current file, with no dialog; d stays newest and only
                    // d and c fit under the limit of 2.
                    Ui.Click(form, "Save");
                }
                Assert.Equal(new[] { db.File("d.axpp"), db.File("c.axpp") }, Recent(GuiOptions.Instance, db));

                File.Delete(db.File("d.axpp"));

                // With d deleted, a fresh read of the file drops it, leaving only c.
                Assert.Equal(new[] { db.File("c.axpp") }, Recent(ReadAsAtStart(), db));
                using (var form = Ui.OpenMainForm())
                {
                    var open = Ui.All(form).OfType<ToolStrip>().SelectMany(s => s.Items.OfType<ToolStripSplitButton>()).Single(b => b.Text == "Open");
                    // The items are read while the drop-down is shown and it is hidden again
                    // afterwards.
                    open.ShowDropDown();
                    var items = open.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).Where(t => t.StartsWith(db.Folder)).ToList();
                    open.HideDropDown();

                    Assert.Equal(new[] { db.File("c.axpp") }, items);
                }
            }
        }

        /// <summary>
        /// Only paths under this database's folder, so entries left by other runs do not count.
        /// </summary>
        private static string[] Recent(GuiOptions options, TestDatabase db) =>
            options.RecentProjects.Select(f => f.FilePath).Where(f => f.StartsWith(db.Folder)).ToArray();

        private static string OptionsFile()
        {
            GuiOptions.Instance.SaveOptions();
            // The path comes from a private static field of GuiOptions, read by reflection.
            return (string)typeof(GuiOptions).GetField("OPTIONS_SAVE_FILENAME", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }
    }
}
