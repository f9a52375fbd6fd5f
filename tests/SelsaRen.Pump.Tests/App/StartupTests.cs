/*
 * Runs the program entry point in its two modes and opens the main window. Without a licence, a
 * windowed start shows a notice about the trial and returns 0 once it is closed, and a command
 * line run ends with exit code 2. Behind that gate, the main window shows its ribbon pages and an
 * empty table grid.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using SelsaRen.Pump.Tests.Support;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>The program starts, stops at the licence gate, and behind it the main window opens.</summary>
    public class StartupTests
    {
        [Fact]
        public void TheWindowStopsAtTheLicenceNotice()
        {
            int code = -1;

            var seen = Ui.Answer(() => code = Startup.Main(new string[0]), Ui.Close(DialogResult.OK));

            Assert.Equal(0, code);
            Assert.Contains("trial", seen.Single(), System.StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void TheCommandLineStopsAtTheLicenceCheck()
        {
            // No dialog handler is given for this run: the command line path must end at the
            // licence check with exit code 2.
            Assert.Equal(2, Startup.Main(new[] { "/pr", "project.axpp" }));
        }

        [Fact]
        public void TheMainWindowOpensWithItsRibbonAndAnEmptyGrid()
        {
            using (var form = Ui.OpenMainForm())
            {
                var ribbon = Ui.All(form).OfType<RibbonControl>().Single();

                Assert.True(form.Visible);
                // Only the first two pages are fixed in order. Resources only has to be present
                // somewhere in the ribbon.
                Assert.Equal(new[] { "Home", "View" }, ribbon.Pages.Take(2).Select(p => p.Text));
                Assert.Contains("Resources", ribbon.Pages.Select(p => p.Text));
                Assert.Equal(0, form.NumberOfAllTables);
            }
        }
    }
}
