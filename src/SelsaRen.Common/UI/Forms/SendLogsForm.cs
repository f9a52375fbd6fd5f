using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Misc;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>
    /// Shows where the log files are (<see cref="Logger.LogFolder"/>) and saves them as a zip file where the
    /// user chooses, to be sent to support by the user. Nothing is sent over the network.
    /// </summary>
    public class SendLogsForm : XtraForm
    {
        private readonly string m_logFolder;
        private readonly string[] m_logFiles;

        /// <summary>Initializes a new instance for the log files in <see cref="Logger.LogFolder"/>.</summary>
        public SendLogsForm()
        {
            m_logFolder = Logger.LogFolder ?? string.Empty;
            m_logFiles = Directory.Exists(m_logFolder) ? Directory.GetFiles(m_logFolder) : new string[0];

            Text = ProductInfo.Instance.ProductName + " - Send logs";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 290);

            var lblInfo = new Label
            {
                Bounds = new Rectangle(12, 12, 456, 34),
                Text = "The log files are in the folder below. Save them as a zip file and send it to support; " +
                    "nothing is sent from here."
            };
            var txtFolder = new TextBox { Bounds = new Rectangle(12, 50, 456, 20), ReadOnly = true, Text = m_logFolder };
            var lstFiles = new ListBox { Bounds = new Rectangle(12, 78, 456, 160), Name = "lstFiles" };
            lstFiles.Items.AddRange(m_logFiles.Select(x => (object)string.Format("{0} ({1:N0} bytes)",
                Path.GetFileName(x), new FileInfo(x).Length)).ToArray());
            if (m_logFiles.Length == 0)
            {
                lstFiles.Items.Add("There are no log files.");
            }

            var btnSave = new SimpleButton
            {
                Bounds = new Rectangle(252, 252, 120, 26),
                Enabled = m_logFiles.Length > 0,
                Name = "btnSave",
                Text = "Save as zip..."
            };
            btnSave.Click += (sender, e) => SaveLogs();
            var btnClose = new SimpleButton
            {
                Bounds = new Rectangle(380, 252, 88, 26),
                DialogResult = DialogResult.Cancel,
                Text = "Close"
            };
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { lblInfo, txtFolder, lstFiles, btnSave, btnClose });
        }

        /// <summary>Shows the log files in a modal window.</summary>
        /// <param name="owner">The window that owns the window.</param>
        public static void ShowSendLogsForm(IWin32Window owner)
        {
            using (var form = new SendLogsForm())
            {
                form.ShowDialog(owner);
            }
        }

        /// <summary>Writes the log files into a new zip file.</summary>
        /// <param name="zipFileName">The zip file; an existing file is replaced.</param>
        internal void SaveLogs(string zipFileName)
        {
            using (var zipStream = new FileStream(zipFileName, FileMode.Create))
            using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Create))
            {
                foreach (var file in m_logFiles)
                {
                    // the log may be open for writing by this very program
                    using (var source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var target = archive.CreateEntry(Path.GetFileName(file)).Open())
                    {
                        source.CopyTo(target);
                    }
                }
            }
        }

        private void SaveLogs()
        {
            var fileName = DialogHelper.ShowSaveFileDialog(this, "Save logs", "Zip files (*.zip)|*.zip",
                string.Format("{0} logs {1:yyyy-MM-dd}.zip", ProductInfo.Instance.ProductName, DateTime.Now),
                Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            try
            {
                SaveLogs(fileName);
                MetroMessage.Info(this, "The logs were saved to " + fileName);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MetroMessage.Exception(this, ex);
            }
        }
    }
}
