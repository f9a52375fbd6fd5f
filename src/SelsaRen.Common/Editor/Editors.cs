using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelsaRen.Common.Db;

namespace SelsaRen.Common.Editor
{
    /// <summary>Opens a script file in the editor the user chose.</summary>
    public static class Editors
    {
        /// <summary>
        /// Opens a file: <see cref="EditorType.RICH"/> shows its text in a window of the application;
        /// any other type starts an external editor: <paramref name="otherEditorCmd"/> if it names one,
        /// else the system's (Notepad on Windows, <c>xdg-open</c> elsewhere).
        /// </summary>
        /// <param name="owner">The window that owns the editor window.</param>
        /// <param name="session">The database the script is for (shown in the window title); may be <c>null</c>.</param>
        /// <param name="title">The window title.</param>
        /// <param name="file">The file to open.</param>
        /// <param name="modal"><c>true</c> to wait until the editor window is closed.</param>
        /// <param name="editorType">The editor.</param>
        /// <param name="otherEditorCmd">The external editor's program, optionally followed by its arguments.</param>
        /// <exception cref="System.ComponentModel.Win32Exception">The external editor cannot be started.</exception>
        public static void ShowEditor(IWin32Window owner, CurrentSession session, string title, string file,
            bool modal, EditorType editorType, string otherEditorCmd)
        {
            if (editorType == EditorType.RICH)
            {
                ShowTextWindow(owner, session, title, file, modal);
                return;
            }

            var command = (otherEditorCmd ?? string.Empty).Trim();
            if (command.Length == 0)
            {
                command = Environment.OSVersion.Platform == PlatformID.Win32NT ? "notepad.exe" : "xdg-open";
            }

            var program = SplitProgram(command, out var arguments);
            Process.Start(new ProcessStartInfo(program, (arguments + " \"" + file + "\"").Trim()) { UseShellExecute = false });
        }

        /// <summary>Splits a command into its program (quoted or up to the first space) and its arguments.</summary>
        private static string SplitProgram(string command, out string arguments)
        {
            var end = command.StartsWith("\"") ? command.IndexOf('"', 1) : command.IndexOf(' ');
            if (end < 0)
            {
                arguments = string.Empty;
                return command.Trim('"');
            }

            arguments = command.Substring(end + 1).Trim();
            return command.Substring(0, end).Trim('"');
        }

        private static void ShowTextWindow(IWin32Window owner, CurrentSession session, string title, string file, bool modal)
        {
            var form = new Form
            {
                Text = session == null ? title : string.Format("{0} - {1}.{2}", title, session.ServerName, session.DatabaseName),
                Size = new Size(800, 600),
                StartPosition = FormStartPosition.CenterParent,
                ShowInTaskbar = false
            };
            form.Controls.Add(new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 10f),
                Text = File.ReadAllText(file)
            });

            if (modal)
            {
                using (form)
                {
                    form.ShowDialog(owner);
                }
            }
            else
            {
                form.Show(owner);
            }
        }
    }
}
