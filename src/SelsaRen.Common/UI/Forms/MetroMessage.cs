using System;
using System.Windows.Forms;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Misc;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>
    /// Modal message boxes with the product name as caption. A message asked for off the UI thread is
    /// shown on the thread of its owner window.
    /// </summary>
    public static class MetroMessage
    {
        /// <summary>Shows information with an OK button.</summary>
        public static void Info(IWin32Window owner, string message)
        {
            Message(owner, message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Shows a warning with the given buttons.</summary>
        /// <returns>The button the user chose.</returns>
        public static DialogResult Warning(IWin32Window owner, string message, MessageBoxButtons buttons)
        {
            return Message(owner, message, buttons, MessageBoxIcon.Warning);
        }

        /// <summary>Asks a question with the given buttons.</summary>
        /// <returns>The button the user chose.</returns>
        public static DialogResult Question(IWin32Window owner, string message, MessageBoxButtons buttons)
        {
            return Message(owner, message, buttons, MessageBoxIcon.Question);
        }

        /// <summary>Shows an error with an OK button, and writes it to the log.</summary>
        public static void Exception(IWin32Window owner, Exception exception)
        {
            Logger.Exception(exception);
            Message(owner, exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Shows a message with the given buttons and icon.</summary>
        /// <param name="owner">The window that owns the message; may be <c>null</c>.</param>
        /// <param name="message">The text.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <returns>The button the user chose.</returns>
        public static DialogResult Message(IWin32Window owner, string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (owner is Control control)
            {
                if (control.IsDisposed || !control.IsHandleCreated)
                {
                    owner = null;
                }
                else if (control.InvokeRequired)
                {
                    return (DialogResult)control.Invoke(new Func<DialogResult>(() => Message(owner, message, buttons, icon)));
                }
            }

            return MessageBox.Show(owner, message, ProductInfo.Instance.ProductName, buttons, icon);
        }
    }
}
