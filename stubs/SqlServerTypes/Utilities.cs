// A stand-in for the SqlServerTypes loader class which older Microsoft.SqlServer.Types NuGet packages added as source,
// written for this project.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SqlServerTypes
{
    /// <summary>
    /// Loads the native SQL Server spatial library that Microsoft.SqlServer.Types needs on Windows
    /// </summary>
    public static class Utilities
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        /// <summary>
        /// Loads SqlServerSpatial*.dll from the x86 or x64 subfolder of the application folder
        /// (or of its SqlServerTypes folder); does nothing outside Windows or when the library is absent
        /// </summary>
        /// <param name="rootApplicationPath">Application folder</param>
        public static void LoadNativeAssemblies(string rootApplicationPath)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || string.IsNullOrEmpty(rootApplicationPath))
            {
                return;
            }

            var platform = Environment.Is64BitProcess ? "x64" : "x86";
            foreach (var folder in new[] { Path.Combine(rootApplicationPath, platform), Path.Combine(rootApplicationPath, "SqlServerTypes", platform) })
            {
                if (!Directory.Exists(folder))
                {
                    continue;
                }

                var libraries = Directory.GetFiles(folder, "SqlServerSpatial*.dll");
                foreach (var library in libraries)
                {
                    if (LoadLibrary(library) == IntPtr.Zero)
                    {
                        throw new DllNotFoundException($"Error loading {library} (error code {Marshal.GetLastWin32Error()}).");
                    }
                }

                if (libraries.Length > 0)
                {
                    return;
                }
            }
        }
    }
}
