using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Telemetry.Sensors;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Objects;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Controls.Export;
using SelsaRen.Common.UI.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SelsaRen.Pump.UI.Forms
{
    /// <summary>
    /// Manage export form
    /// </summary>
    public partial class ManageExport : XtraForm
    {
        /// <summary>
        /// Current project of the main form
        /// </summary>
        private PumpProject Project = MainForm.Instance.Project;

        /// <summary>
        /// Instance of <see cref="PrePostScriptParser"/>
        /// </summary>
        private PrePostScriptParser scriptParser = new PrePostScriptParser();

        /// <summary>
        /// Form help button instance
        /// </summary>
        private FormHelpButton m_formHelpButton;

        /// <summary>
        /// Telemetry key constant for file type
        /// </summary>
        const string FILE_TYPE = "FileType";

        /// <summary>
        /// Represents form manage export telemetry form
        /// </summary>
        private TelemetryFormSensor m_manageExport;

        /// <summary>
        /// Instance of <see cref="UI.Controls.Import.PrePostProcessingScript"/>
        /// </summary>
        private SelsaRen.Pump.UI.Controls.Import.PrePostProcessingScript script;

        /// <summary>
        /// Initialize an instance of Manage export form
        /// </summary>
        public ManageExport()
        {
            InitializeComponent();
            InitializeEvent();

            //Help button
            m_formHelpButton = new FormHelpButton(this);

            //Set default
            acMain.AllowItemSelection = true;
            acMain.SelectedElement = aceFormats;
            nfMain.SelectedPage = npFormats;
            script = prePostProcessingScript1;
            script.PreScript = Project.ExportConfiguration?.PreQueries.FirstOrDefault();
            script.PostScript = Project.ExportConfiguration?.PostQueries.FirstOrDefault();

            #region Telemetry

            //Manage export telemetry form
            m_manageExport = new TelemetryFormSensor(this, new List<string>());
            m_manageExport.UpdateTelemetryValues += UpdateValues;

            UpdateValues();

            #endregion
        }

        /// <summary>
        /// Update telemetry values
        /// </summary>
        private void UpdateValues()
        {
            //Add or change telemetry value: File type
            m_manageExport.AddOrChangeInfo(FILE_TYPE, Project.ExportFileFormat.GetDescription());
        }

        /// <summary>
        /// Occurs when the OK button is clicked
        /// </summary>
        private void BtnOk_Clicked()
        {
            //Check if the server and database are set before allowing the form to close
            if(Project.ExportFileFormat == ExportFileFormat.Database)
            {
                object configuration = Project.ExportConfiguration;

                if (configuration.GetType().GetProperty("ServerName").GetValue(configuration) == null)
                {
                    MetroMessage.Warning(MainForm.Instance, GuiStrings.EXPORT_NO_SERVER_SELECTED, MessageBoxButtons.OK);

                    return;
                }

                if (string.IsNullOrEmpty(configuration.GetType().GetProperty("Database").GetValue(configuration)?.ToString()))
                {
                    MetroMessage.Warning(MainForm.Instance, GuiStrings.EXPORT_NO_DATABASE_SELECTED, MessageBoxButtons.OK);

                    return;
                }
            }            
            
            //Check it the date options are set properly before allowing the form to close
            if (!rowSelectionControl1.SetProjectOptions())
                return;

            //Check if the post or pre scripts are valid
            if (scriptParser.IsScriptHasErrors(script.PreScript) || scriptParser.IsScriptHasErrors(script.PostScript))
            {
                MetroMessage.Info(this, GuiStrings.InvalidScriptOrScriptPath);
                return;
            }
            else
                scriptParser.AddExportPrePostQuery(Project.ExportConfiguration, script);

            //Set header to the xlsx format
            if (Project.ExportFileFormat == ExportFileFormat.Excel)
            {
                ExcelExportConfiguration configuration = (ExcelExportConfiguration)Project.ExportConfiguration;

                configuration.IncludeFileHeader = GuiOptions.Instance.Header;
                configuration.SetFileHeaderOptions(GuiOptions.Instance.Header, GuiOptions.Instance.Author, GuiOptions.Instance.AuthorText,
                    GuiOptions.Instance.Legal, GuiOptions.Instance.LegalText, GuiOptions.Instance.DateTime);

                Project.ExportConfiguration = configuration;
            }

            //Set header to the ODS format
            if (Project.ExportFileFormat == ExportFileFormat.Ods)
            {
                OdsExportConfiguration configuration = (OdsExportConfiguration)Project.ExportConfiguration;

                configuration.IncludeFileHeader = GuiOptions.Instance.Header;
                configuration.SetFileHeaderOptions(GuiOptions.Instance.Header, GuiOptions.Instance.Author, GuiOptions.Instance.AuthorText,
                    GuiOptions.Instance.Legal, GuiOptions.Instance.LegalText, GuiOptions.Instance.DateTime);

                Project.ExportConfiguration = configuration;
            }
            
            //Set header to the SQL format
            if (Project.ExportFileFormat == ExportFileFormat.Sql)
            {
                SqlExportConfiguration configuration = (SqlExportConfiguration)Project.ExportConfiguration;

                configuration.IncludeFileHeader = GuiOptions.Instance.Header;
                configuration.SetFileHeaderOptions(GuiOptions.Instance.Header, GuiOptions.Instance.Author, GuiOptions.Instance.AuthorText,
                    GuiOptions.Instance.Legal, GuiOptions.Instance.LegalText, GuiOptions.Instance.DateTime);
                
                MainForm.Instance.Project.ExportConfiguration = configuration;
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Initialize manage export events
        /// </summary>
        private void InitializeEvent()
        {
            this.aceFormats.Click += (sender, args) =>
            {
                nfMain.SelectedPage = npFormats;
            };

            this.aceRows.Click += (sender, args) =>
            {
                nfMain.SelectedPage = npRows;
            };

            this.aceScripts.Click += (sender, args) =>
            {
                nfMain.SelectedPage = npAdditionalScripts;
            };

            this.CancelButton = btnCancel;

            this.btnOK.Click += (sender, args) =>
            {
                BtnOk_Clicked();
            };
        }
    }
}
