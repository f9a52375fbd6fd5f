namespace SelsaRen.Pump.Core {
    /// <summary>
    /// Handles refreshing the current project
    /// </summary>
    public class RefreshProject {
        /// <summary>
        /// Common progress form
        /// </summary>
        SelsaRen.Common.UI.Forms.ProgressForm m_commonForm;
        /// <summary>
        /// Pump progress info
        /// </summary>
        SelsaRen.Pump.UI.Classes.PumpProgressInfo m_progressForm;
        /// <summary>
        /// Current project
        /// </summary>
        private PumpProject m_project;
        
        /// <summary>
        /// Refreshes the current project
        /// </summary>
        /// <param name="project">Project to be refreshed</param>
        public void Refresh(PumpProject project) {
            // Refresh keeps the project in a field because RefreshCurrentProject runs later from
            // the progress form's StartWorkInternal event and takes no arguments.
            m_project = project;
            
            // This creates a new single step progress bar for showing percentage of completion for refreshing specified project.
            m_progressForm = new SelsaRen.Pump.UI.Classes.PumpProgressInfo() {
                Steps = (new System.Collections.Generic.List<string>() {
                            "Refreshing current project..."
                        })};
            m_progressForm.StartWorkInternal += new System.EventHandler((sender, args) => RefreshCurrentProject());
            // The form is 200 pixels wider than the single step's text as measured in 11.25pt
            // Tahoma, so the label is not clipped.
            m_commonForm = new SelsaRen.Common.UI.Forms.ProgressForm(m_progressForm, true) {
                    Width = 200 + System.Windows.Forms.TextRenderer.MeasureText(m_progressForm.Steps[0], new System.Drawing.Font("Tahoma", 11.25f)).Width
                };
            // Modal and owned by the main form, so Refresh returns only after the dialog closes.
            m_commonForm.ShowDialog(SelsaRen.Pump.UI.Forms.MainForm.Instance);
        }
        
        /// <summary>
        /// Refreshes the current project
        /// </summary>
        private void RefreshCurrentProject() {
            // Step 0 is the only step in the list.
            m_progressForm.StartStep(0);
            m_progressForm.ProgressUpdate.SetProgress(0);
            //recreate the database connector from the active connection configuration and repopulate the grid
            SelsaRen.Pump.UI.Forms.MainForm.Instance.Project.DatabaseConnector = m_project.DatabaseConnector.RecreateDatabaseConnector(SettingsManager.ActiveConnection.ConnectionConfiguration);
            // the schema is read here, the grid is filled on its own thread
            var tables = SelsaRen.Pump.UI.Forms.MainForm.Instance.Project.DatabaseConnector.Tables;
            // The schema is read before this call, off the UI thread. Invoke runs PopulateSource
            // on the thread that owns the main form and waits for it to finish.
            SelsaRen.Pump.UI.Forms.MainForm.Instance.Invoke(new System.Action(() => SelsaRen.Pump.UI.Forms.MainForm.Instance.MainGrid.PopulateSource(tables, SelsaRen.Pump.UI.Forms.MainForm.Instance.Project.Options.SelectedActionType, true)));
        }
    }
}
