using System;
using System.Windows.Forms;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Common.UI.Classes
{
    /// <summary>Handles errors that nothing else caught.</summary>
    public static class ErrorHandlingSupport
    {
        /// <summary>Exit code of the application when it ends after a crash.</summary>
        private const int CRASH_EXIT_CODE = 1;

        /// <summary>Shows an error that nothing else caught and, if asked to, ends the application.</summary>
        /// <param name="owner">The window that owns the message; may be <c>null</c>.</param>
        /// <param name="exception">The error.</param>
        /// <param name="exitApplication"><c>true</c> to end the application after the message is closed.</param>
        public static void HandleCrash(IWin32Window owner, Exception exception, bool exitApplication)
        {
            var message = "An unexpected error occurred: " + exception?.Message;
            if (exitApplication)
            {
                message += Environment.NewLine + Environment.NewLine + "The application will now close.";
            }

            MetroMessage.Message(owner, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (exitApplication)
            {
                Environment.Exit(CRASH_EXIT_CODE);
            }
        }
    }
}
