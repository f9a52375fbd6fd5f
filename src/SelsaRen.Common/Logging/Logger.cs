using System;
using System.Globalization;
using System.IO;

namespace SelsaRen.Common.Logging
{
    /// <summary>
    /// Writes timestamped lines to the log file <see cref="LogFileName"/> in <see cref="LogFolder"/>,
    /// as far as <see cref="Level"/> allows. Logging never throws: a log that cannot be written is skipped.
    /// </summary>
    public static class Logger
    {
        private static readonly object s_sync = new object();

        /// <summary>Gets or sets how much is written.</summary>
        public static LoggingLevel Level { get; set; } = LoggingLevel.Error;

        /// <summary>Gets or sets the folder of the log file.</summary>
        public static string LogFolder { get; set; }

        /// <summary>Gets or sets the name of the log file.</summary>
        public static string LogFileName { get; set; }

        /// <summary>Writes an exception, with its stack trace, at the <see cref="LoggingLevel.Error"/> level.</summary>
        public static void Exception(Exception exception)
        {
            Write(LoggingLevel.Error, exception == null ? string.Empty : exception.ToString());
        }

        /// <summary>Writes a warning at the <see cref="LoggingLevel.Warning"/> level.</summary>
        public static void Warning(string message)
        {
            Write(LoggingLevel.Warning, message);
        }

        private static void Write(LoggingLevel level, string message)
        {
            if (level > Level || string.IsNullOrEmpty(LogFolder) || string.IsNullOrEmpty(LogFileName))
            {
                return;
            }

            var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}",
                DateTime.Now, level, message, Environment.NewLine);
            try
            {
                lock (s_sync)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, LogFileName), line);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}

namespace SelsaRen.Common.Logging.StatusBar
{
    // Named by "using SelsaRen.Common.Logging.StatusBar" in MainForm; no type of it is used.
}
