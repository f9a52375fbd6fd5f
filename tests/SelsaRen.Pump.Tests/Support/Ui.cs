using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using SelsaRen.Common.UI.Controls;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Controls;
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
            // The condition is checked before any wait, so one that already holds returns true at
            // once.
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                // DoEvents runs the work queued on this thread; the sleep keeps the loop from
                // spinning.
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
            // Set before the window is built, so it takes effect when the window starts.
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
            // Windows open before the call are never answered.
            var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int next = 0;
            // A Forms timer ticks on this thread through the message loop. It therefore still
            // fires while the call sits in a modal dialog's loop.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !known.Contains(f) && f.Visible);
                // At most one window is answered per tick. Windows that open after the answers run
                // out are left alone.
                if (form == null || next >= answers.Length)
                {
                    return;
                }
                // Marked before answering, so a window still visible after its answer is not taken
                // again.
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
                // Stopped even when the call throws, so no later window gets answered.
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

        /// <summary>
        /// Clicks a ribbon or menu item of a window by its caption, as a user would: shows the ribbon page that holds
        /// it, or opens the drop-down it is in, first.
        /// </summary>
        public static void Click(Control window, string caption)
        {
            var tabs = All(window).OfType<RibbonControl>().SelectMany(r => r.Controls.OfType<ToolStrip>()).ToList();
            // Pass -1 searches what is shown without clicking a tab. Each later pass first clicks
            // the next tab.
            for (int page = -1; page < tabs.Sum(t => t.Items.Count); page++)
            {
                if (page >= 0)
                {
                    // a tab click rebuilds the tabs: take the tab anew each time
                    tabs.SelectMany(t => t.Items.Cast<ToolStripItem>()).ElementAt(page).PerformClick();
                }
                // A snapshot, because opening drop-downs and clicking can change the items.
                foreach (var item in All(window).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).ToList())
                {
                    var dropDown = item as ToolStripDropDownItem;
                    // Only drop-downs currently on a strip are opened.
                    if (item.Text != caption && dropDown != null && dropDown.GetCurrentParent() != null)
                    {
                        dropDown.ShowDropDown();
                        var menuItem = dropDown.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == caption);
                        // Closed again before the click, so the item runs with its menu shut.
                        dropDown.HideDropDown();
                        if (menuItem != null)
                        {
                            menuItem.PerformClick();
                            return;
                        }
                    }
                    else if (item.Text == caption)
                    {
                        if (item is ToolStripSplitButton split)
                        {
                            // PerformButtonClick runs the button part of a split button instead of
                            // opening its menu.
                            split.PerformButtonClick();
                        }
                        else
                        {
                            item.PerformClick();
                        }
                        return;
                    }
                }
            }
            // Reached only when no tab, strip or drop-down held the caption.
            throw new InvalidOperationException("No item " + caption + " in " + window.Text);
        }

        /// <summary>
        /// Starts a new project in the main window with the ribbon's New, answering the new-project dialog with the
        /// test database (SQL Server login) and the action.
        /// </summary>
        public static void NewProject(MainForm form, TestDatabase db, ActionType action)
        {
            Answer(() => Click(form, "New"), dialog =>
            {
                var editor = All(dialog).OfType<SqlServerDatasourceEditor>().Single();
                editor.ServerName = TestDatabase.Server;
                // SQL Server authentication with the test login, not Windows authentication.
                editor.TrustedConnection = false;
                editor.Login = TestDatabase.Login;
                editor.Password = TestDatabase.Password;
                editor.DatabaseName = db.Name;
                All(dialog).OfType<ActionTypeControl>().Single().SelectedActionType = action;
                dialog.DialogResult = DialogResult.OK;
            });
        }

        /// <summary>Answers an open or save file dialog with a file (a full path), as a user typing it and clicking Open or Save.</summary>
        public static Action<Form> ChooseFile(string path) => form =>
        {
            // These are private fields of the dialog's implementation. If one is absent, GetField
            // returns null and the answer throws.
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var dialog = form.GetType().GetField("owner", flags).GetValue(form);
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dialog)).Text = path;
            ((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(dialog)).PerformClick();
        };

        /// <summary>The texts of a window's controls; for a message box (Mono draws its text) the message first.</summary>
        private static IEnumerable<string> AllText(Control root) =>
            new[] { root.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(root) as string }
                .Concat(All(root).Select(c => c.Text)).Where(t => !string.IsNullOrWhiteSpace(t));
    }
}
