using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Common.Db;

namespace SelsaRen.Common.Editor
{
    /// <summary>Opens scripts in SQL Server Management Studio, which exists only on Windows.</summary>
    public static class Ssms
    {
        /// <summary>Gets whether scripts are to be opened in Management Studio and it is installed.</summary>
        public static bool CheckSsmsExists(EditorType editorType)
        {
            return editorType == EditorType.SSMS && FindSsms() != null;
        }

        /// <summary>Opens a script in Management Studio, connected to the session's database.</summary>
        /// <param name="owner">The window that shows an error, if Management Studio cannot be started.</param>
        /// <param name="session">The database to connect to.</param>
        /// <param name="file">The script file.</param>
        /// <param name="editorType">The editor type; only <see cref="EditorType.SSMS"/> opens Management Studio.</param>
        public static void OpenManagementStudio(IWin32Window owner, CurrentSession session, string file, EditorType editorType)
        {
            var ssms = FindSsms();
            if (editorType != EditorType.SSMS || ssms == null)
            {
                return;
            }

            var arguments = string.Format("\"{0}\" -S \"{1}\"", file, session.ServerName);
            if (!string.IsNullOrEmpty(session.DatabaseName))
            {
                arguments += string.Format(" -d \"{0}\"", session.DatabaseName);
            }

            arguments += session.TrustedConnection ? " -E" : string.Format(" -U \"{0}\"", session.Login);
            try
            {
                Process.Start(ssms, arguments);
            }
            catch (Win32Exception e)
            {
                MessageBox.Show(owner, e.Message, "SQL Server Management Studio", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Looks for Ssms.exe in the usual install folders, newest first: "Microsoft SQL Server Management
        /// Studio NN\[Release\]Common7\IDE" (18 and later), then "Microsoft SQL Server\NNN\Tools\Binn\ManagementStudio".
        /// </summary>
        /// <returns>The path, or <c>null</c> (always off Windows).</returns>
        private static string FindSsms()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return null;
            }

            var roots = new[] { Environment.SpecialFolder.ProgramFilesX86, Environment.SpecialFolder.ProgramFiles }
                .Select(folder => Environment.GetFolderPath(folder)).Where(Directory.Exists).ToList();
            var studios = roots.SelectMany(root => Directory.GetDirectories(root, "Microsoft SQL Server Management Studio *"))
                .OrderByDescending(studio => studio)
                .SelectMany(studio => new[] { Path.Combine(studio, "Common7", "IDE"), Path.Combine(studio, "Release", "Common7", "IDE") });
            var tools = roots.SelectMany(root => Directory.GetDirectories(root, "Microsoft SQL Server"))
                .SelectMany(server => Directory.GetDirectories(server))
                .OrderByDescending(version => version)
                .Select(version => Path.Combine(version, "Tools", "Binn", "ManagementStudio"));
            return studios.Concat(tools).Select(folder => Path.Combine(folder, "Ssms.exe")).FirstOrDefault(File.Exists);
        }
    }
}
