using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.Misc;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>
    /// A modal window that runs the work of an <see cref="IProgressInfo"/> off the UI thread, lists its
    /// steps (the current one highlighted) with a progress bar, and closes when the work has ended:
    /// with <see cref="DialogResult.OK"/> if it completed, <see cref="DialogResult.Cancel"/> if it was
    /// cancelled or failed (a failure is shown first).
    /// </summary>
    public class ProgressForm : XtraForm, IProgressUpdate
    {
        private const int MARGIN = 12;
        private const int STEP_HEIGHT = 26;

        private static readonly Font s_stepFont = new Font("Tahoma", 11.25f);

        private readonly IProgressInfo m_progressInfo;
        private readonly List<Label> m_stepLabels = new List<Label>();
        private readonly ProgressBar m_progressBar;
        private readonly SimpleButton m_btnCancel;
        private int m_currentStep = -1;
        private bool m_running;

        /// <summary>Initializes a new instance for the given work.</summary>
        /// <param name="progressInfo">The work; its <see cref="IProgressInfo.ProgressUpdate"/> is set to this window.</param>
        /// <param name="canCancel"><c>true</c> to offer a Cancel button.</param>
        public ProgressForm(IProgressInfo progressInfo, bool canCancel)
        {
            m_progressInfo = progressInfo;
            m_progressInfo.ProgressUpdate = this;

            Text = ProductInfo.Instance.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;

            var width = 360;
            var y = MARGIN;
            foreach (var step in progressInfo.InitializeSteps() ?? new List<string>())
            {
                var label = new Label
                {
                    AutoSize = true,
                    Font = s_stepFont,
                    ForeColor = SystemColors.GrayText,
                    Location = new Point(MARGIN, y),
                    Text = step
                };
                m_stepLabels.Add(label);
                width = Math.Max(width, label.PreferredWidth + 2 * MARGIN);
                y += STEP_HEIGHT;
            }

            ClientSize = new Size(width, y + (canCancel ? 70 : 36));
            m_progressBar = new ProgressBar
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Bounds = new Rectangle(MARGIN, y + 6, width - 2 * MARGIN, 18),
                Style = ProgressBarStyle.Marquee
            };
            m_btnCancel = new SimpleButton
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Bounds = new Rectangle(width - MARGIN - 90, y + 34, 90, 26),
                Text = "Cancel",
                Visible = canCancel
            };
            m_btnCancel.Click += btnCancel_Click;
            if (canCancel)
            {
                CancelButton = m_btnCancel;
            }

            Controls.AddRange(m_stepLabels.ToArray());
            Controls.Add(m_progressBar);
            Controls.Add(m_btnCancel);
        }

        /// <summary>Runs work in a progress window and waits until it has ended.</summary>
        /// <param name="owner">The window that owns the progress window.</param>
        /// <param name="progressInfo">The work.</param>
        /// <param name="canCancel"><c>true</c> to offer a Cancel button.</param>
        /// <param name="caption">The window caption; <c>null</c> for the product name.</param>
        /// <param name="icon">The window icon; <c>null</c> for the default.</param>
        /// <returns><see cref="DialogResult.OK"/> if the work completed, otherwise <see cref="DialogResult.Cancel"/>.</returns>
        public static DialogResult ShowProgress(IWin32Window owner, IProgressInfo progressInfo, bool canCancel, string caption, Icon icon)
        {
            using (var form = new ProgressForm(progressInfo, canCancel))
            {
                form.Text = caption ?? form.Text;
                form.Icon = icon ?? form.Icon;
                return form.ShowDialog(owner);
            }
        }

        /// <inheritdoc/>
        public void StartStep(int maxSteps)
        {
            RunOnUiThread(() =>
            {
                if (m_currentStep >= 0)
                {
                    m_stepLabels[m_currentStep].ForeColor = SystemColors.ControlText;
                }

                if (m_currentStep < m_stepLabels.Count - 1)
                {
                    m_currentStep++;
                }

                if (m_currentStep >= 0)
                {
                    m_stepLabels[m_currentStep].ForeColor = SystemColors.Highlight;
                }

                // a step of unknown length shows a moving bar
                m_progressBar.Style = maxSteps > 0 ? ProgressBarStyle.Continuous : ProgressBarStyle.Marquee;
                m_progressBar.Maximum = Math.Max(maxSteps, 1);
                m_progressBar.Value = 0;
            });
        }

        /// <inheritdoc/>
        public void SetProgress(int progress)
        {
            RunOnUiThread(() => m_progressBar.Value = Math.Max(0, Math.Min(progress, m_progressBar.Maximum)));
        }

        /// <summary>Starts the work once the window is shown.</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_running = true;
            new Thread(RunWork) { IsBackground = true, Name = "ProgressForm" }.Start();
        }

        /// <summary>Keeps the window open while the work runs; closing it then asks to cancel the work.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (m_running)
            {
                e.Cancel = true;
                if (m_btnCancel.Visible && m_btnCancel.Enabled)
                {
                    btnCancel_Click(this, EventArgs.Empty);
                }
            }

            base.OnFormClosing(e);
        }

        private void RunWork()
        {
            var completed = false;
            Exception error = null;
            try
            {
                completed = m_progressInfo.StartWork();
            }
            catch (Exception ex)
            {
                error = ex;
            }

            BeginInvoke(new Action(() => EndWork(completed && !m_progressInfo.IsStopped, error)));
        }

        private void EndWork(bool completed, Exception error)
        {
            m_running = false;
            if (error != null)
            {
                MetroMessage.Exception(this, error);
            }

            DialogResult = completed && error == null ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_btnCancel.Enabled = false;
            m_progressInfo.CancelWork();
        }

        private void RunOnUiThread(Action action)
        {
            if (IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
