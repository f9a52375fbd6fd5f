using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SelsaRen.Common.Misc
{
    /// <summary>
    /// Console mode of a GUI executable run from the command line. On Windows a GUI process has no
    /// console, so it attaches to the console of the parent process (the shell) for its output;
    /// elsewhere the process keeps the terminal it was started from and nothing needs to be done.
    /// </summary>
    public static class ComConsole
    {
        private const int ATTACH_PARENT_PROCESS = -1;

        private static bool s_attached;

        /// <summary>Attaches to the parent's console when the process got command-line arguments.</summary>
        public static void InitializeConsoleMode(string[] args)
        {
            if (args == null || args.Length == 0 || s_attached || !IsWindows)
            {
                return;
            }

            if (AttachConsole(ATTACH_PARENT_PROCESS))
            {
                s_attached = true;
                System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
                System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
                System.Console.WriteLine();
            }
        }

        /// <summary>Flushes the output and detaches from the console attached by <see cref="InitializeConsoleMode"/>.</summary>
        public static void UninitializeConsoleMode()
        {
            System.Console.Out.Flush();
            if (s_attached)
            {
                FreeConsole();
                s_attached = false;
            }
        }

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool AttachConsole(int processId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeConsole();
    }
}
