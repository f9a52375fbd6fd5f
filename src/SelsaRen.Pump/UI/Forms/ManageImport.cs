/*
 * Hosts a dialog that switches between an import-format editor and a pre/post import script editor
 * through accordion items. The constructor wires events, selects the Formats page and fills the
 * script editor from the importer factory's query lists. Configurations passed in reach the format
 * editor only when the form loads. OK saves the scripts only if both parse without errors. A
 * telemetry sensor gathers file-type statistics from the project's import files, adjusted by the
 * pending additions and removals.
 */
using SelsaRen.Pump.Core.Telemetry.Sensors;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Controls.Import;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace SelsaRen.Pump.UI.Forms
{
    public partial class ManageImport : XtraForm
    {
        #region Members

        private const string DIFFERENT_FILE_TYPES = "DifferentFileTypes";
        private const string MOST_USED_FILE_TYPE = "MostUsedFileType";

        private readonly Core.PumpProject Project = MainForm.Instance.Project;
        private readonly Core.PrePostScriptParser scriptParser = new Core.PrePostScriptParser();
        private FormHelpButton m_formHelpButton;
        private IEnumerable<ImportConfiguration> m_configs;
        private TelemetryFormSensor m_manageImport;

        private PrePostProcessingScript script;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configs"></param>
        public ManageImport(IEnumerable<ImportConfiguration> configs = null)
        {
            InitializeComponent();
            InitializeEvents();
            m_formHelpButton = new FormHelpButton(this);
            m_configs = configs;
            // Runs after InitializeComponent so that it overrides the designer's initial page,
            // which is Scripts.
            Startup();
            script = prePostProcessingScript1;
            script.PreScript = Engine.Import.DataImporterFactory.PreImportQueries;
            script.PostScript = Engine.Import.DataImporterFactory.PostImportQueries;
            m_manageImport = new TelemetryFormSensor(this, new List<string>() { DIFFERENT_FILE_TYPES, 
                MOST_USED_FILE_TYPE });
            // UpdateValues fills exactly the two keys registered in the list above.
            m_manageImport.UpdateTelemetryValues += UpdateValues;
        }
        #endregion

        #region Public methods
        public List<ImportConfiguration> AddedConfigurations => importFormats1.AddedConfigs;
        public List<ImportConfiguration> RemoveConfigurations => importFormats1.RemovedConfigs;
        public List<ImportConfiguration> UpdateConfigurations => importFormats1.UpdateConfigs;
        #endregion

        #region Private methods
        private void BtnOk_Clicked()
        {
            // If either script has errors, nothing is saved and the dialog stays open without a
            // DialogResult.
            if (scriptParser.IsScriptHasErrors(script.PreScript)||
                scriptParser.IsScriptHasErrors(script.PostScript))
            {
                SelsaRen.Common.UI.Forms.MetroMessage.Info(this, GuiStrings.InvalidScriptOrScriptPath);
                return;
            }
            scriptParser.AddImportPrePostQuery(script);
            DialogResult = DialogResult.OK;
        }

        private void InitializeEvents()
        {
            acFormat.Click += (sender, args) => { navFrame.SelectedPage = npFormats; } ;
            acAdditionalScript.Click += (sender, args) => { navFrame.SelectedPage = npScripts; };
            btnOK.Click +=  (sender, args) => { BtnOk_Clicked(); };
            CancelButton = btnCancel;
            Load += (sender, args) => { LoadedForm(); };
        }

        private void LoadedForm()
        {
            if (m_configs!=null)
            {
                // Deferred to Load so the format editor receives configurations once its form is
                // shown; a null list leaves the editor untouched.
                importFormats1.InitializeConfigs(m_configs);
            }
        }

        private void Startup()
        {
            acNav.SelectedElement = acFormat;
            navFrame.SelectedPage = npFormats;
        }

        private void UpdateValues()
        {
            var files = MainForm.Instance.Project.ProjectConfig.ImportConfig.Select(x=>x.ImportFile).ToList();
            // Removal runs before appending, so a file that was removed and then added again still
            // counts.
            files.RemoveAll(x=>importFormats1.RemovedConfigs.Select(y=>y.ImportFile).Contains(x));
            files.AddRange(importFormats1.AddedConfigs.Select(y=>y.ImportFile));
            // The anonymous type compares by value, so Distinct and GroupBy act on the extension
            // string; for a.csv, b.csv and c.xml this gives 2 types with ".csv" most used.
            var filesExtensions = files
                .Select(q=>new { path = System.IO.Path.GetExtension(q) }).ToList();
            var differentFileTypes = filesExtensions.Distinct().Count();
            // An empty list gives 0 types and an empty string; on a tie, the extension seen first
            // wins because the ordering is stable.
            var mostUsedFileType = filesExtensions.Count > 0
                ? filesExtensions.GroupBy(s => s).OrderByDescending(s => s.Count()).First().Key.path
                : string.Empty;

            m_manageImport.AddOrChangeInfo(DIFFERENT_FILE_TYPES, differentFileTypes .ToString());
            m_manageImport.AddOrChangeInfo(MOST_USED_FILE_TYPE, mostUsedFileType);
        }
        #endregion
    }
}
