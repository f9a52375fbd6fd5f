using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Forms;

namespace SelsaRen.Pump.Tests.Support
{
    /// <summary>
    /// Drives the app's windows under Xvfb: pumps window messages, opens the main window, and answers
    /// the modal dialogs that a handler opens while the test waits on it.
    /// </summary>
    public static class Ui
    {
        /// <summary>Processes window messages until the condition holds; false when the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Creates and shows the main window as the program does behind the licence gate, with the start option
        /// given (by default none, so that no new-project dialog opens by itself).
        /// </summary>
        public static MainForm OpenMainForm(StartType startType = StartType.None)
        {
            GuiOptions.Instance.StartType = startType;
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Answers the next windows that open (dialogs and message boxes), in order, while the test's own call runs:
        /// each answer gets the new window and closes it (for example by setting DialogResult or clicking a button).
        /// Returns the titles and texts of the windows it answered.
        /// </summary>
        public static List<string> Answer(Action call, params Action<Form>[] answers)
        {
            var seen = new List<string>();
            var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int next = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !known.Contains(f) && f.Visible);
                if (form == null || next >= answers.Length)
                {
                    return;
                }
                known.Add(form);
                seen.Add(form.Text + ": " + string.Join(" ", AllText(form)));
                answers[next++](form);
            };
            timer.Start();
            try
            {
                call();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>Closes a dialog with the given result.</summary>
        public static Action<Form> Close(DialogResult result) => form => form.DialogResult = result;

        /// <summary>Every control of a window, depth first.</summary>
        public static IEnumerable<Control> All(Control root)
        {
            foreach (Control child in root.Controls)
            {
                yield return child;
                foreach (var grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }

        private static IEnumerable<string> AllText(Control root) =>
            All(root).Select(c => c.Text).Where(t => !string.IsNullOrWhiteSpace(t));
    }
}
