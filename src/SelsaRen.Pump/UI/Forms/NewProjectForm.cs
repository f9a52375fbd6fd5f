using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.Core.Telemetry;
using SelsaRen.Pump.Core.Telemetry.Sensors;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Controls;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelsaRen.Pump.UI.Forms
{
    /// <summary>
    /// Represents <see cref="NewProjectForm"/> class that displays form for creating new project.
    /// Creating new project can be performed via selecting <see cref="ActionType">copy or move</see> and
    /// opening <see cref="ConnectionSettings">connection dialog</see> to configure source database which will
    /// add all the objects from database to new project.
    /// </summary>
    public partial class NewProjectForm : DevExpress.XtraEditors.XtraForm
    {
        #region Constants
        private const string AZURE = "Azure";
        private const string PROJECT_TYPE = "ProjectType";
        #endregion

        #region Fields
        /// <summary>
        /// Represents database object for handling source database
        /// </summary>
        DatabaseConnector m_databaseConnector = new DatabaseConnector();

        /// <summary>
        /// Represents telemetry sensor for telemetry features
        /// </summary>
        TelemetryFormSensor m_newProjectForm;
        #endregion

        #region Fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        #endregion
        #region Properties

        /// <summary>
        /// Gets current source database connection settings
        /// </summary>
        public ConnectionSettings CurrentConnectionSettings => axDataSource.ConnectionConfigurationSettings();

        /// <summary>
        /// Gets selected action type
        /// </summary>
        public ActionType SelectedActionType => m_axActionTypeControl.SelectedActionType;

        /// <summary>
        /// Gets current source database connection
        /// </summary>
        public SelsaRen.Common.Db.Database Session => axDataSource.Db;

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes new instance of <see cref="NewProjectForm">new project</see>
        /// form for handling new project creation via select action (move or copy) and
        /// opening and connecting to source database to retrieve objects from it
        /// </summary>
        public NewProjectForm()
        {
            InitializeComponent();
            InitializeEvents();

            // btnNext shows the selected element's Tag, so every selectable element needs a
            // non-null Tag. Tags are set before Startup selects the first element.
            aceSource.Tag = "Next";
            aceAction.Tag = "OK";

            // The key list should hold the same keys that UpdateTelemetryValues passes to
            // AddOrChangeInfo.
            m_newProjectForm = new TelemetryFormSensor(this, new System.Collections.Generic.List<string>() { AZURE, PROJECT_TYPE });
            m_newProjectForm.UpdateTelemetryValues += UpdateTelemetryValues;

            // This must stay after the Tag assignments, because selecting aceSource fires
            // SelectedElementChanged, which reads the Tag.
            Startup();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Changes working page based on the selected one
        /// </summary>
        void ChangePage()
        {
            if (acNavigation.SelectedElement == aceSource)
            {
                if (!axDataSource.ValidateServerName())
                {
                    MetroMessage.Info(this, GuiStrings.NO_SERVER_FOUND);
                    return;
                }

                if (!axDataSource.ValidateDatabaseName())
                {
                    MetroMessage.Info(this, GuiStrings.NO_DATABASE_FOUND);
                    return;
                }

                if (!axDataSource.CheckConnection(out string message))
                {
                    MetroMessage.Info(this, message);
                    return;
                }

                // Setting SelectedElement also relabels btnNext to the aceAction Tag, "OK".
                nfMain.SelectedPage = npAction;
                acNavigation.SelectedElement = aceAction;
            }
            else if (acNavigation.SelectedElement == aceAction)
            {
                // The accordion lets the user select Action directly, so the names are checked
                // again here. The connection test is not repeated.
                if (!axDataSource.ValidateServerName())
                {
                    MetroMessage.Info(this, GuiStrings.NO_SERVER_FOUND);
                    return;
                }

                if (!axDataSource.ValidateDatabaseName())
                {
                    MetroMessage.Info(this, GuiStrings.NO_DATABASE_FOUND);
                    return;
                }

                if (!axDataSource.SourceHasTables())
                {
                    MetroMessage.Info(this, GuiStrings.DatabaseNoViewsTables);
                    return;
                }

                // This runs before DialogResult is set, because setting it closes a modal form.
                UpdateTelemetryValues();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Initializes events for <see cref="NewProjectForm">new project form</see>
        /// </summary>
        void InitializeEvents()
        {
            aceSource.Click += (sender, args) =>
            {
                nfMain.SelectedPage = npDataSource;
            };

            aceAction.Click += (sender, args) =>
            {
                nfMain.SelectedPage = npAction;
            };

            acNavigation.SelectedElementChanged += (sender, args) =>
            {
                // A null Tag throws here.
                btnNext.Text = args.Element.Tag.ToString();
            };

            btnNext.MouseClick += (sender, args) =>
            {
                ChangePage();
            };

            // Escape presses btnCancel.
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Starts up <see cref="NewProjectForm">new project form</see>
        /// </summary>
        void Startup()
        {
            acNavigation.SelectedElement = aceSource;
        }

        void UpdateTelemetryValues()
        {
            // Session is dereferenced, so this expects axDataSource.Db to be set. The sensor's
            // event can also call it.
            m_newProjectForm.AddOrChangeInfo(AZURE, $"{Session.IsSQLAzure}");
            // A missing description is sent as an empty string.
            m_newProjectForm.AddOrChangeInfo(PROJECT_TYPE, SelectedActionType.GetDescription() ?? "");
        }



        #endregion
    }
}
