/*
 * Checks the Resources tab of the main window's ribbon and the help button that windows and
 * dialogs carry. Each test clicks through the real forms, with modal dialogs answered by handlers
 * from the Ui helper. The static FormHelpButton.PageOpener is swapped for a list recorder in the
 * constructor and put back in Dispose, so tests assert which pages were asked for and in what
 * order. The Send logs tests redirect the log folder and depend on the shared GuiOptions internet
 * check address, which each of them restores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Activation;
using SelsaRen.Common.Logging;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.Tests.Support;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Classes;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>
    /// The Resources tab of the ribbon (help links, Send logs, Activate, About) and the help button of the windows.
    /// No browser starts: the pages go to <see cref="FormHelpButton.PageOpener"/>.
    /// </summary>
    public sealed class ResourcesTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the opener that was
        /// set before the swap; Dispose restores it so the static hook does not leak into other
        /// test classes.
        /// </summary>
        private readonly Action<string> m_opener = FormHelpButton.PageOpener;
        /// <summary>
        /// Pages are appended in the order they are opened. xUnit builds a new instance for each
        /// test, so the list starts empty every time.
        /// </summary>
        private readonly List<string> m_opened = new List<string>();

        public ResourcesTests()
        {
            FormHelpButton.PageOpener = m_opened.Add;
        }

        public void Dispose()
        {
            FormHelpButton.PageOpener = m_opener;
        }

        [Fact]
        public void TheHelpLinksAndTheHelpButtonOpenTheirPages()
        {
            using (var form = Ui.OpenMainForm())
            {
                Ui.Click(form, "Knowledge base");
                Ui.Click(form, "Product page");
                Ui.All(form).OfType<Button>().Single(b => b.Name == "btnFormHelp").PerformClick();
            }

            // Three pages in click order: the knowledge base from the ribbon link, the product
            // page, then the knowledge base again from the window's own help button.
            Assert.Equal(new[] { FormHelpButton.KnowledgeBase, "https://www.vendor.example/sql-tools-pump.aspx", FormHelpButton.KnowledgeBase }, m_opened);
        }

        [Theory]
        [InlineData(ActionType.Export)]
        [InlineData(ActionType.Import)]
        public void TheManageDialogsHaveTheHelpButton(ActionType action)
        {
            using (var db = new TestDatabase(CommandLineTests.Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, action);
                // The Manage dialog is modal, so its help button is clicked inside the handler,
                // and the dialog is then closed with Cancel to let the click return.
                Ui.Answer(() => Ui.Click(form, "Manage"), dialog =>
                {
                    Ui.All(dialog).OfType<Button>().Single(b => b.Name == "btnFormHelp").PerformClick();
                    dialog.DialogResult = DialogResult.Cancel;
                });
            }

            // For both an export and an import project, the dialog's help button opens the
            // knowledge base and nothing else.
            Assert.Equal(new[] { FormHelpButton.KnowledgeBase }, m_opened);
        }

        [Fact]
        public void APageThatCannotOpenIsShownToTheUser()
        {
            // Every page now fails as it would with no browser. The opener saved by the field
            // initializer is still restored in Dispose.
            FormHelpButton.PageOpener = url => throw new System.ComponentModel.Win32Exception("no browser");
            using (var form = Ui.OpenMainForm())
            {
                // Exactly one message box must appear, and it has to name the page that failed to
                // open.
                var seen = Ui.Answer(() => Ui.Click(form, "Knowledge base"), Ui.Close(DialogResult.OK));

                Assert.Contains(FormHelpButton.KnowledgeBase, seen.Single());
            }
        }

        [Fact]
        public void AboutShowsTheLicenceAndActivateRefusesTheKey()
        {
            using (var form = Ui.OpenMainForm())
            {
                var about = Ui.Answer(() => Ui.Click(form, "About"), Ui.Close(DialogResult.OK));
                string status = null;
                Ui.Answer(() => Ui.Click(form, "Activate"), dialog =>
                {
                    // Controls are found by their names, so renaming txtKey, btnActivate or
                    // lblStatus breaks this test.
                    Ui.All(dialog).Single(c => c.Name == "txtKey").Text = "AAAA-BBBB-CCCC";
                    Ui.All(dialog).OfType<Button>().Single(b => b.Name == "btnActivate").PerformClick();
                    status = Ui.All(dialog).Single(c => c.Name == "lblStatus").Text;
                    dialog.DialogResult = DialogResult.OK;
                });

                // The About box reports the unactivated trial, the activation attempt is refused,
                // and the shared activation state does not become Activated.
                Assert.Contains("trial expired, not activated", about.Single());
                Assert.StartsWith("Activation refused", status);
                Assert.NotEqual(ActivationState.Activated, ActivationManager.Instance().State);
            }
        }

        [Fact]
        public void SendLogsPingsTheSetAddressAndSavesTheLogsAsAZip()
        {
            // A new folder for each run means the zip can hold only the one log written here. The
            // finally block restores Logger.LogFolder and deletes the folder whatever the outcome.
            var folder = Path.Combine(Path.GetTempPath(), "logs" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "ZalreTro.log"), "an error");
            var zip = Path.Combine(folder, "logs.zip");
            var logFolder = Logger.LogFolder;
            Logger.LogFolder = folder;
            try
            {
                using (var form = Ui.OpenMainForm())
                {
                    // The loopback address answers locally, so Send logs passes its connection
                    // check and reaches its dialog.
                    Assert.Equal("127.0.0.1", GuiOptions.Instance.InternetCheckAddress);
                    var saved = new List<string>();
                    Ui.Answer(() => Ui.Click(form, "Send logs"), dialog =>
                    {
                        // Handlers run in order for the dialogs opened by Save: the first picks
                        // the zip path in the file chooser and the second closes the next message
                        // with OK. The returned list holds what each one showed, so saved[1] is
                        // that message.
                        saved = Ui.Answer(() => Ui.All(dialog).OfType<Button>().Single(b => b.Name == "btnSave").PerformClick(),
                            Ui.ChooseFile(zip), Ui.Close(DialogResult.OK));
                        dialog.DialogResult = DialogResult.Cancel;
                    });

                    Assert.Contains(zip, saved[1]);
                    // a zip file (PK) holding the log by its name
                    var bytes = System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(zip));
                    // Zip files begin with the bytes PK, and entry names are stored as plain text
                    // in their headers, so both checks work on the raw bytes.
                    Assert.StartsWith("PK", bytes);
                    Assert.Contains("ZalreTro.log", bytes);
                }
            }
            finally
            {
                Logger.LogFolder = logFolder;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SendLogsWithoutAnAnsweringAddressSaysThereIsNoConnection()
        {
            using (var form = Ui.OpenMainForm())
            {
                // no address: nothing is pinged
                GuiOptions.Instance.InternetCheckAddress = null;
                try
                {
                    var seen = Ui.Answer(() => Ui.Click(form, "Send logs"), Ui.Close(DialogResult.OK));

                    Assert.Contains(GuiStrings.NoInternet, seen.Single());
                }
                finally
                {
                    // The other Send logs test asserts this exact value, so it must be put back.
                    GuiOptions.Instance.InternetCheckAddress = "127.0.0.1";
                }
            }
        }
    }
}
