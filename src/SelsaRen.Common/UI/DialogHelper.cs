using System.IO;
using System.Windows.Forms;

namespace SelsaRen.Common.UI
{
    /// <summary>Shows the file dialogs.</summary>
    public static class DialogHelper
    {
        /// <summary>Asks for an existing file to open.</summary>
        /// <param name="owner">The window that owns the dialog.</param>
        /// <param name="title">The dialog title.</param>
        /// <param name="filter">The file types, e.g. <c>"Project (*.pjx)|*.pjx"</c>.</param>
        /// <param name="fileName">The file name shown first (a name or a full path); may be empty.</param>
        /// <param name="initialFolder">The folder shown first, unless <paramref name="fileName"/> is a full path.</param>
        /// <returns>The chosen file's full path; <c>null</c> if the user cancelled.</returns>
        public static string ShowOpenFileDialog(IWin32Window owner, string title, string filter, string fileName, string initialFolder)
        {
            using (var dialog = new OpenFileDialog { CheckFileExists = true })
            {
                return ShowFileDialog(dialog, owner, title, filter, fileName, initialFolder);
            }
        }

        /// <summary>Asks for a file to save to; an existing file is only chosen after the user agrees to replace it.</summary>
        /// <param name="owner">The window that owns the dialog.</param>
        /// <param name="title">The dialog title.</param>
        /// <param name="filter">The file types, e.g. <c>"Project (*.pjx)|*.pjx"</c>; the first type's extension is added to a name without one.</param>
        /// <param name="fileName">The file name proposed (a name or a full path); may be empty.</param>
        /// <param name="initialFolder">The folder shown first, unless <paramref name="fileName"/> is a full path.</param>
        /// <returns>The chosen file's full path; <c>null</c> if the user cancelled.</returns>
        public static string ShowSaveFileDialog(IWin32Window owner, string title, string filter, string fileName, string initialFolder)
        {
            using (var dialog = new SaveFileDialog { OverwritePrompt = true, AddExtension = true })
            {
                return ShowFileDialog(dialog, owner, title, filter, fileName, initialFolder);
            }
        }

        private static string ShowFileDialog(FileDialog dialog, IWin32Window owner, string title, string filter, string fileName,
            string initialFolder)
        {
            dialog.Title = title;
            dialog.Filter = filter ?? string.Empty;
            dialog.RestoreDirectory = true;
            if (!string.IsNullOrEmpty(fileName) && Path.IsPathRooted(fileName))
            {
                initialFolder = Path.GetDirectoryName(fileName);
                fileName = Path.GetFileName(fileName);
            }

            dialog.FileName = fileName ?? string.Empty;
            if (!string.IsNullOrEmpty(initialFolder) && Directory.Exists(initialFolder))
            {
                dialog.InitialDirectory = initialFolder;
            }

            return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.FileName : null;
        }
    }
}
