using System.Windows.Forms;
using SelsaRen.Pump.Engine;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraBars.Ribbon;
using System.Collections.Generic;

namespace SelsaRen.Pump.UI
    {
    /// <summary>
    /// Shows each distinct warning text at most once per handler instance, as a warning box with an
    /// OK button over the main ribbon form.
    /// </summary>
    internal sealed class WarningHandler : IWarningHandler
        {
        private readonly RibbonForm m_mainForm;
        private readonly HashSet<string> m_shownMessages = new HashSet<string>();

        public WarningHandler(RibbonForm mainForm)
            {
            m_mainForm = mainForm;
            }

        public void
            ShowWarning(string message)
            {
                // The default string comparison is exact and case-sensitive, so texts that differ
                // only in case or spacing are each shown.
                if (m_shownMessages.Contains(message))
                {
                return;
                }

            MetroMessage.Warning(m_mainForm, message, MessageBoxButtons.OK);
            m_shownMessages.Add(message);
            }
        }
    }
