using System.Diagnostics;

namespace SelsaRen.Pump.Engine
{
    /// <summary>
    /// Writes the engine's errors to the trace listeners of the application.
    /// </summary>
    internal static class LogWriter
    {
        /// <summary>Writes an error message.</summary>
        public static void LogError(string message)
        {
            Trace.TraceError(message);
        }

        /// <summary>Writes a formatted error message.</summary>
        public static void LogError(string format, object argument)
        {
            Trace.TraceError(format, argument);
        }
    }
}
