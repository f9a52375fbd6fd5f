using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Controls.Process;
using SelsaRen.Pump.UI.Options;

namespace SelsaRen.Pump.UI.Forms
{
    /// <summary>
    /// Process dialog: shows the summary and the warnings of the current project's export or import and runs it
    /// (the export asks for the folder; both show their progress with a cancel button and end in the summary results)
    /// </summary>
    public class Process : XtraForm
    {
        #region Variables
        private readonly PumpProject m_project = MainForm.Instance.Project;
        private readonly ErrorHandler m_errorHandler = new ErrorHandler(MainForm.Instance);
        private readonly TabControl tcPages = new TabControl { Name = "tcPages", Dock = DockStyle.Fill };
        private readonly TabPage tpSummary = new TabPage("Summary") { Name = "tpSummary" };
        private readonly TabPage tpWarnings = new TabPage("Warnings") { Name = "tpWarnings" };
        private readonly axSummary axSummary = new axSummary { Name = "axSummary", Dock = DockStyle.Fill };
        private readonly axWarnings axWarnings = new axWarnings { Name = "axWarnings", Dock = DockStyle.Fill };
        private readonly SimpleButton btnProcess = new SimpleButton { Name = "btnProcess", Width = 90 };
        private readonly SimpleButton btnScript = new SimpleButton { Name = "btnScript", Width = 90, Text = "Create script" };
        private readonly SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Width = 90, DialogResult = DialogResult.Cancel };
        private bool m_processing;
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes the dialog for the current project: collects the objects to export (the checked columns of
        /// the main grid), passes the output header options to the export configuration, checks for warnings and
        /// fills the summary and warnings pages
        /// </summary>
        public Process()
        {
            InitializeComponent();
            LoadProcess();
        }

        /// <summary>
        /// Builds the pages and the buttons
        /// </summary>
        private void InitializeComponent()
        {
            Size = new Size(640, 480);
            MinimumSize = new Size(560, 420);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            tpSummary.Controls.Add(axSummary);
            tpWarnings.Controls.Add(axWarnings);
            tcPages.TabPages.Add(tpSummary);
            tcPages.TabPages.Add(tpWarnings);
            axSummary.hlcAll.Click += (sender, args) => tcPages.SelectedTab = tpWarnings;

            btnCancel.Text = GuiStrings.Cancel;
            btnProcess.Click += async (sender, args) => await BtnProcess_Click(false);
            btnScript.Click += async (sender, args) => await BtnProcess_Click(true);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnProcess);
            buttons.Controls.Add(btnScript);
            AcceptButton = btnProcess;
            CancelButton = btnCancel;

            Controls.Add(tcPages);
            Controls.Add(buttons);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets whether the project exports (else it imports)
        /// </summary>
        private bool IsExport => m_project.Options.SelectedActionType == ActionType.Export;
        #endregion

        #region Functions
        /// <summary>
        /// Prepares the project's process and shows its summary and warnings
        /// </summary>
        private void LoadProcess()
        {
            string action = IsExport ? GuiStrings.Export : GuiStrings.Import;
            Text = "Process - " + action;
            btnProcess.Text = action;
            btnScript.Visible = !IsExport;

            if (IsExport)
            {
                // The objects to export are the columns checked now; earlier ones are dropped
                m_project.ExportConfiguration.ClearExportedTables();
                new ExportProcess().SetExportTables();
                OutputOptions.ApplyFileHeader(m_project.ExportConfiguration);
                m_errorHandler.CheckForWarningsExport();
            }
            else
            {
                m_errorHandler.CheckForWarningsImport();
            }

            axSummary.Load();
            axSummary.FillWarnings(m_errorHandler);
            axWarnings.OnLoad(m_errorHandler);
            tpWarnings.Text = "Warnings (" + m_errorHandler.PumpErrors.Count + ")";
        }

        /// <summary>
        /// Runs the export or the import unless a serious warning is open; closes the dialog when it has run.
        /// With <paramref name="script"/> the import writes its T-SQL to a file the user chooses instead of running it.
        /// </summary>
        private async Task BtnProcess_Click(bool script)
        {
            if (m_processing)
            {
                return;
            }
            if (m_errorHandler.PumpErrors.Any(x => x.Severity >= Severity.High))
            {
                tcPages.SelectedTab = tpWarnings;
                MetroMessage.Warning(this, GuiStrings.ResolveWarningsBeforeProceeding, MessageBoxButtons.OK);
                return;
            }
            if (script)
            {
                using (var dialog = new SaveFileDialog { Title = GuiStrings.ChooseScriptFileName, Filter = GuiStrings.SqlFilesFilter, DefaultExt = "sql" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    m_project.RealScriptFileName = dialog.FileName;
                }
            }

            m_processing = true;
            btnProcess.Enabled = btnScript.Enabled = false;
            try
            {
                if (IsExport)
                {
                    // False when no export folder was chosen: the dialog stays open
                    if (!new ExportProcess().ExportData())
                    {
                        return;
                    }
                }
                else
                {
                    await new ImportProcess().ImportData(script ? m_project.RealScriptFileName : null);
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MetroMessage.Info(this, ex.Message);
            }
            finally
            {
                m_processing = false;
                if (!IsDisposed)
                {
                    btnProcess.Enabled = btnScript.Enabled = true;
                }
            }
        }
        #endregion
    }
}
