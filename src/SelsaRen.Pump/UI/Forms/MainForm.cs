/*
 * Hosts the application's ribbon window, where the user creates, opens, saves and runs a project
 * that either exports database tables or imports data into them. Each way of loading a project
 * (the new-project dialog, an opened file, the startup choice or a refresh) ends the same way. It
 * fills mainGrid1, switches the dock panel and ribbon groups to the export or import layout, and
 * then shows and fills the status bar. The Project property is the shared state: the status bar,
 * the Manage and Process handlers and the grid selection handler all read its action type, and
 * SetStatusBar also needs its DatabaseConnector. The constructor records itself in a static field,
 * builds the designer controls, wires the events, and hides the project-specific UI until a
 * project exists.
 */
using SelsaRen.Activation;
using SelsaRen.Common.Logging.StatusBar;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Classes;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Common.UI.Controls;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using SelsaRen.Pump.Core.Activation;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Helpers;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.Core.Telemetry.Sensors;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Controls;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Controls.Export;
using SelsaRen.Common.UI.Forms;
using DevExpress.Data.Extensions;
using SelsaRen.Pump.UI.Controls.Import;
using Process = SelsaRen.Pump.UI.Forms.Process;

namespace SelsaRen.Pump.UI.Forms
{
    /// <summary>
    /// Main form.
    /// </summary>
    public class MainForm : RibbonForm
    {
        /// <summary>
        /// Current task type.
        /// </summary>
        public TaskType TaskTypes { get; set; } = TaskType.None;

        /// <summary>
        /// Used to realize singleton pattern
        /// </summary>
        private static MainForm m_instance;

        /// <summary>
        /// Home product page url.
        /// </summary>
        private const string m_productPage = "https://www.vendor.example/sql-tools-pump.aspx";

        /// <summary>
        /// The resources ribbon tab.
        /// </summary>
        private ResourcesTab m_resourcesTab;

        /// <summary>
        /// The form help button.
        /// </summary>
        private FormHelpButton m_formHelpButton;

        private ExportConfiguration m_exportConfiguration;

        /// <summary>
        /// Built in the constructor with ShowProgress as its handler; a Progress&lt;int&gt; posts
        /// its reports to the synchronization context captured when it is created, which here is
        /// the UI thread.
        /// </summary>
        private readonly System.Progress<int> m_progress;

        /// <summary>
        /// Shows the progress.
        /// </summary>
        /// <param name="progress">The progress.</param>
        public void ShowProgress(int progress)
        {
        }

        private MainGrid m_mainGrind;

        /// <summary>
        /// Holds the sensor built by SendConnectionDatase; each new project from the dialog
        /// replaces it.
        /// </summary>
        private ConnectionSensor m_connectionSensor;

        /// <summary>
        /// Exposes the designer-created grid to other code; ManageClicked also reaches the grid
        /// through this property.
        /// </summary>
        public MainGrid MainGrid
        {
            get { return mainGrid1; }
        }

        /// <summary>
        /// Forwards to the grid, so the value is only meaningful once a project has populated it.
        /// </summary>
        public int MappedColumns
        {
            get { return mainGrid1.MappedColumns; }
        }

        public int MappedTables
        {
            get { return mainGrid1.MappedTables; }
        }

        /// <summary>
        /// Makes the ribbon form draw its frame with the painter from EmptyIconHelper instead of
        /// the default painter, using this form's look and feel.
        /// </summary>
        protected override DevExpress.Skins.XtraForm.FormPainter CreateFormBorderPainter()
        {
            return new EmptyIconHelper.RibbonFormPainterEx(this, this.LookAndFeel);
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        internal static MainForm Instance => m_instance ?? new MainForm();

        /// <summary>
        /// Gets or sets the project.
        /// </summary>
        /// <value>The project.</value>
        internal PumpProject Project { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm()
        {
            // Set first, so that code running from here on finds this form through Instance; the
            // Instance getter builds a new form only while this field is still null.
            m_instance = this;
            // Project must exist before InitializeComponent and StartupPage run, because
            // ToggleMenuItems and SetIconsAndTooltips read Project.SelectedActionType and
            // Project.Options and would throw on a null project.
            Project = new PumpProject();
            m_formHelpButton = new FormHelpButton(this);
            // Creates every designer control; all later constructor steps touch those controls, so
            // this call has to come before StartupPage and InitializeEvents.
            InitializeComponent();
            // Starts with the View tab, the Actions, Results and Display groups, the grid layout
            // and the Save button hidden, because no project is loaded yet.
            StartupPage();
            InitializeEvents();
            // Applies the theme stored in GuiOptions to every DevExpress control that uses the
            // default look and feel.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(GuiOptions.Instance.Theme);
            SetIconsAndTooltips();
            // Built after InitializeComponent because it adds a tab to the existing ribbon; it
            // receives the knowledge base link and the m_productPage constant for its links.
            m_resourcesTab = new ResourcesTab(ribbon, this, FormHelpButton.KnowledgeBase, m_productPage);
            m_resourcesTab.GenerateResourcesTab(false);
            // The resources tab only raises events; this form decides what About, Send logs and
            // Activate do.
            m_resourcesTab.AboutClicked += () => ActivationUI.ShowAbout(this, PumpActivator.GetActivationManager());
            m_resourcesTab.SendLogsClicked += SendLogs;
            m_resourcesTab.ActivateClicked += ActivateClicked;
            // Both dock-panel children and the panel itself start hidden; ToggleExportItems or
            // ToggleImportItems later decides which child becomes visible.
            tablePreview1.Visible = false;
            importTableOptions1.Visible = false;
            dockPanel1.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // The status bar labels stay hidden until the first project is shown; later code
            // treats lblServer still being Never as the sign that no project has been displayed
            // yet.
            StatusBarVisibility(BarItemVisibility.Never);
            // Starts in "show all" mode with the preview button pressed, matching the initial grid
            // filter and the dock panel's default state.
            btnAll.Down = true;
            btnPreview.Down = true;
            // Lets the form see key events before the focused control does.
            KeyPreview = true;
            // Assigned here rather than at its declaration because the field is readonly and its
            // handler is an instance method.
            m_progress = new System.Progress<int>(ShowProgress);
        }

        /// <summary>
        /// Shows or hides the status bar items
        /// </summary>
        public void StatusBarVisibility(BarItemVisibility status)
        {
            // A chained assignment that sets both checked-count labels to the same visibility.
            lblCheckedTables.Visibility = lblCheckedViews.Visibility = status;
            lblDatabase.Visibility = status;
            lblServer.Visibility = status;
            lblAction.Visibility = status;
        }

        /// <summary>
        /// Opens activation window or informs that the product is already activated
        /// </summary>
        private void ActivateClicked()
        {
            // Queries the activation manager's state; a product that is already activated only
            // gets an info message, and the activation window is not opened.
            if (PumpActivator.GetActivationManager().State == ActivationState.Activated)
            {
                MetroMessage.Info(this, GuiStrings.ProductIsActivated);
                return;
            }

            ActivationUI.ShowActivation(this, PumpActivator.GetActivationManager(), false);
        }

        /// <summary>
        /// Opens new project window
        /// </summary>
        private void CreateNewProject()
        {
            // The dialog is disposed at the end of this block, so every value taken from it
            // (connection settings, Session and SelectedActionType) is read inside the block.
            using (NewProjectForm newProjectForm = new NewProjectForm())
            {
                if (newProjectForm.ShowDialog() == DialogResult.OK)
                {
                    // The old project is replaced only after the dialog returns OK, so cancelling
                    // the dialog leaves the current project untouched.
                    this.Project = new PumpProject();
                    // SQL and invalid-operation errors while connecting are shown in a message box
                    // and not rethrown, so the steps after this try block still run.
                    try
                    {
                        this.Project.DatabaseConnector = new DatabaseConnector(newProjectForm.CurrentConnectionSettings.ConnectionConfiguration);
                        SettingsManager.ActiveConnection = newProjectForm.CurrentConnectionSettings;
                    }
                    catch (SqlException e)
                    {
                        MessageBoxHelper.ShowError(this, e.Message);
                    }
                    catch (InvalidOperationException e)
                    {
                        MessageBoxHelper.ShowError(this, e.Message);
                    }

                    // Reports the dialog's session through a connection sensor before the grid is
                    // filled.
                    this.SendConnectionDatase(newProjectForm.Session);
                    // The action type is stored twice, in Options.SelectedActionType and in
                    // SelectedActionType. The grid, status bar and ribbon handlers read the
                    // Options copy, while ToggleMenuItems reads the project-level copy, so both
                    // must be set.
                    this.Project.Options.SelectedActionType = newProjectForm.SelectedActionType;
                    // The grid is first given the connector's tables and the action type, and only
                    // then loaded; LoadMainGrid comes after PopulateSource in every load path.
                    this.mainGrid1.PopulateSource(this.Project.DatabaseConnector.Tables,
                        this.Project.Options.SelectedActionType, true);
                    this.mainGrid1.LoadMainGrid();
                    this.Project.SelectedActionType = newProjectForm.SelectedActionType;

                    // An export project starts with the text file format and an empty
                    // TextExportConfiguration; an import project instead hands the project to the
                    // import options panel.
                    if (newProjectForm.SelectedActionType == ActionType.Export)
                    {
                        ToggleExportItems();
                        this.Project.ExportFileFormat = ExportFileFormat.Text;
                        this.Project.ExportConfiguration = new TextExportConfiguration();
                    }
                    else if (newProjectForm.SelectedActionType == ActionType.Import)
                    {
                        ToggleImportItems();
                        this.importTableOptions1.CreateDataSource(Project);
                    }

                    // This tail (show the dock panel, show the ribbon groups, switch the status
                    // bar on once, fill it) is repeated in OpenProject and
                    // UpdateProjectAndControls.
                    this.dockPanel1.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                    ToggleMenuItems(true);
                    // Switches the status bar on only the first time; on later projects the labels
                    // are already Always.
                    if (lblServer.Visibility == BarItemVisibility.Never) StatusBarVisibility(BarItemVisibility.Always);
                    // Reads the server and database from Project.DatabaseConnector, so it depends
                    // on the connector created above.
                    SetStatusBar();
                }
            }
        }

        private void SendConnectionDatase(SelsaRen.Common.Db.Database session)
        {
             // Wraps the session together with a category and a database-type label, and sends it
             // at once; the sensor is kept in m_connectionSensor.
             m_connectionSensor = new ConnectionSensor(session, "Database", "Microsoft SQL Server");
            this.m_connectionSensor.SendData();
        }

        /// <summary>
        /// Opens options menu
        /// </summary>
        private void BtnOptions_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the options dialog modally, owned by this form.
            OptionsForm optionsForm = new OptionsForm();
            optionsForm.ShowDialog(this);
        }

        /// <summary>
        /// Check for accessabilty to the internet
        /// </summary>
        private bool CheckForInternetConnection()
        {
            try
            {
                // Sends one ICMP echo to the address configured in GuiOptions; only an
                // IPStatus.Success reply counts as connected.
                Ping AmsPing = new Ping();
                PingReply PingReply = AmsPing.Send(GuiOptions.Instance.InternetCheckAddress);

                return PingReply.Status == IPStatus.Success;
            }
            catch
            {
                // Any exception, for example an address that cannot be resolved, is reported as no
                // connection.
                return false;
            }
        }

        /// <summary>
        /// Initializes events needed for this form.
        /// </summary>
        private void InitializeEvents()
        {
            // Each ribbon button is wired here with a lambda that forwards to a method of this
            // form or of mainGrid1; btnOptions alone is wired in InitializeComponent.
            btnProcess.ItemClick += (sender, args) =>
            {
                ProcessClicked();
            };

            btnManage.ItemClick += (sender, args) =>
            {
                ManageClicked();
            };

            btnAll.ItemClick += (sender, args) =>
            {
                ShowAll();
            };

            btnChecked.ItemClick += (sender, args) =>
            {
                ShowChecked();
            };

            btnSelectAll.ItemClick += (sender, args) =>
            {
                mainGrid1.SelectAll();
            };

            bbiCheckAll.ItemClick += (sender,args) =>
            {
                // The extra true argument marks the check-all and uncheck-all actions; the
                // "selected" buttons below call SetCheckState with the state only.
                mainGrid1.SetCheckState(true,true);
            };

            bbiUncheckAll.ItemClick += (sender, args) =>
            {
                mainGrid1.SetCheckState(false,true);
            };

            bbiCheckSelected.ItemClick += (sender, args) =>
            {
                mainGrid1.SetCheckState(true);
            };

            bbiUncheckSelected.ItemClick += (sender, args) =>
            {
                mainGrid1.SetCheckState(false);
            };

            btnExpand.ItemClick += (s, a) =>
            {
                mainGrid1.ExpandAll();
            };

            btnCollapse.ItemClick += (s, a) =>
            {
                mainGrid1.CollapseAll();
            };

            btnAutoSize.ItemClick += (s, a) =>
            {
                // True requests auto-sizing of the columns, and false (Fit to screen) requests
                // fitting them to the grid's width.
                mainGrid1.GridColumnSizing(true);
            };

            btnFitToScreen.ItemClick += (s, a) =>
            {
                mainGrid1.GridColumnSizing(false);
            };

            // Grid selection drives the dock panel: in export mode it updates the preview, and in
            // import mode the import options.
            mainGrid1.SelectionChanged += MainGridSelectionChanged;

            btnFind.ItemClick += (sender, args) =>
            {
                ButtonFind();
            };

            btnPreview.ItemClick += (s, a) =>
            {
                TooglePreview();
            };

            btnNewProject.ItemClick += (s, a) =>
            {
                CreateNewProject();
            };

            btnSaveProject.ItemClick += (s, a) =>
            {
                SaveProjectFile(false);
            };

            btnSaveAs.ItemClick += (s, a) =>
            {
                SaveProjectFile(true);
            };

            btnOpenProject.ItemClick += (s, a) =>
            {
                OpenProject_ButtonClicked();
            };

            btnRefresh.ItemClick += (s, a) =>
            {
                // Refresh rebuilds the current project in place through StartProcessing, with no
                // project file involved.
                StartProcessing();
            };

            btnSaveAsBatch.ItemClick += (s, a) =>
            {
                btnSaveAsBatch_ItemClick();
            };

            // The startup choice runs on Shown rather than in the constructor, so a dialog it
            // opens appears after the main window is visible.
            Shown += (sender, args) =>
            {
                SetStartupType();
            };

            // Keeps the checked-tables and checked-views captions in step with every check change
            // in the grid.
            mainGrid1.CheckChanged += (sender, args) =>
            {
                SetCheckStatusBar();
            };

            // The recent-project list is built on Load, after GuiOptions has been read in the
            // constructor.
            Load += (sender, args) =>
            {
                InitializeRecentProjects();
            };

            importTableOptions1.ImportConfigChanged += (sender,args) =>
            {
                ImportConfigChanged();
            };
        }

        /// <summary>
        /// Loads the recent projects to the dropdown
        /// </summary>
        private void InitializeRecentProjects()
        {
            // The dropdown is rebuilt from scratch each time, so calling this again does not
            // duplicate entries.
            pmRecentProject.ClearLinks();

            // With no recent projects a single placeholder item is shown; AddRecentToButton
            // recognises it by its caption and removes it before adding a real entry.
            if (GuiOptions.Instance.RecentProjects.Count == 0)
            {
                var noProjects = new BarButtonItem
                {
                    Caption = GuiStrings.THERE_ARE_NO_PROJECTS,
                    Glyph = Icons._344.Small()
                };
                pmRecentProject.AddItem(noProjects);
                return;
            }

            // Counts the entries added and stops at MaxRecentFiles: with 12 recent files and a
            // limit of 10, the first 10 in list order are shown. Because the check runs after each
            // add, a limit of 0 still shows one entry.
            int i = 0;
            foreach (var f in GuiOptions.Instance.RecentProjects)
            {
                AddRecentToButton(f);
                ++i;
                if (i >= GuiOptions.Instance.MaxRecentFiles)
                    break;
            }
        }

        public void AddRecentToButton(RecentFile rf)
        {
            // The dropdown is checked for the placeholder only when it has exactly one link; a
            // single real project link fails the caption test and is kept.
            if (pmRecentProject.ItemLinks.Count == 1)
            {
                var startPage = pmRecentProject.ItemLinks.FirstOrDefault(x => x.Caption.Equals(GuiStrings.THERE_ARE_NO_PROJECTS));
                if (startPage != null)
                    pmRecentProject.ItemLinks.Clear();
            }

            // The caption holds the full file path, and OnRecentProjectClick opens the project by
            // reading the caption back, so the caption must stay the exact path.
            var btnRecentFile = new BarButtonItem
            {
                Caption = rf.FilePath,
                Glyph = Icons._346.Small()
            };
            btnRecentFile.ItemClick += (sender, args) =>
            {
                OnRecentProjectClick(args);
            };

            pmRecentProject.AddItem(btnRecentFile);
        }
        /// <summary>
        /// Opens a recent clicked project
        /// </summary>
        private void OnRecentProjectClick(ItemClickEventArgs args)
        {
            // The clicked item's caption is used as the file path; see AddRecentToButton.
            this.OpenProject(args.Item.Caption);
        }

        private void btnSaveAsBatch_ItemClick()
        {
            // Shows the batch-script form modally and disposes it when it closes.
            using (SaveAsBatch batchForm = new SaveAsBatch())
            {
                batchForm.ShowDialog();
            }
        }
        /// <summary>
        /// Starts processing without project file needed 
        /// </summary>
        public void StartProcessing(PumpProject project = null)
        {
            // Without an argument, the current Project is refreshed.
            if (project == null)
                project = Project;
            
            // Both dock-panel children are hidden before the refresh; UpdateProjectAndControls
            // makes the right one visible again for the project's action type.
            RemoveProjectControls();

            new RefreshProject().Refresh(project);

            // Applies the refreshed project's options and action type to the form and reloads the
            // grid.
            UpdateProjectAndControls(project);           
        }

        /// <summary>
        /// Toggles export menu items
        /// </summary>
        private void ToggleExportItems()
        {
            // Export layout: the preview panel, the Select all and Check/Uncheck buttons and the
            // grid checkboxes are shown, and the file-mapping column is hidden.
            importTableOptions1.Visible = false;
            tablePreview1.Visible = true;
            btnSelectAll.Visibility = BarItemVisibility.Always;
            this.btnCheckUncheck.Visibility = BarItemVisibility.Always;
            this.dockPanel1.Text = "Preview";
            mainGrid1.SetCheckboxVisibility(true);
            mainGrid1.ShowFileMapping(false);
        }

        /// <summary>
        /// Toggles import menu items
        /// </summary>
        private void ToggleImportItems()
        {
            // Import layout: the settings panel replaces the preview, the Display group and the
            // check buttons are hidden, and the grid shows file mapping instead of checkboxes.
            this.tablePreview1.Visible = false;
            this.importTableOptions1.Visible = true;
            this.rpgDisplay.Visible = false;
            this.btnSelectAll.Visibility = BarItemVisibility.Never;
            this.btnCheckUncheck.Visibility = BarItemVisibility.Never;
            this.dockPanel1.Text = "Settings";
            mainGrid1.SetCheckboxVisibility(false);
            mainGrid1.ShowFileMapping(true);
        }

        /// <summary>
        /// Updates current opened project and controls like mainGrid 
        /// </summary>
        private void UpdateProjectAndControls(PumpProject project)
        {
            // Only Options and the action type are copied into this.Project; the rest of
            // this.Project, including its connector, stays as it was.
            this.Project.Options = project.Options;
            // The grid is rebound with SetDataSource rather than PopulateSource, so no new table
            // list is passed in on this path.
            mainGrid1.SetDataSource();
            mainGrid1.LoadMainGrid();
            this.Project.SelectedActionType = project.SelectedActionType;

            if (this.Project.SelectedActionType == ActionType.Export)
            {
                ToggleExportItems();
            }
            else if (this.Project.SelectedActionType == ActionType.Import)
            {
                ToggleImportItems();
            }

            // The same tail as in CreateNewProject, so the layout after a refresh matches the
            // layout after opening a project.
            this.dockPanel1.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
            ToggleMenuItems(true);
            if (lblServer.Visibility == BarItemVisibility.Never) StatusBarVisibility(BarItemVisibility.Always);
            SetStatusBar();
        }

        /// <summary>
        /// Hides tablePreview and importTableOption controls
        /// </summary>
        private void RemoveProjectControls()
        {
            tablePreview1.Visible = false;
            importTableOptions1.Visible = false;
        }

        /// <summary>
        /// Browse and Open project file event
        /// </summary>
        private void OpenProject_ButtonClicked()
        {
            // An empty result means the dialog was cancelled; only a chosen file updates the
            // remembered folder.
            string fileName = DialogHelper.ShowOpenFileDialog(this, "Open session", GuiStrings.PROJECT_FILE_FILTER, string.Empty, GuiOptions.Instance.LastOpenedProjectFolder);
            if (string.IsNullOrEmpty(fileName))
                return;

            // The folder of the chosen file becomes the starting folder for the next open dialog.
            GuiOptions.Instance.LastOpenedProjectFolder = Path.GetDirectoryName(fileName);

            OpenProject(fileName);
        }

        /// <summary>
        /// Open Project
        /// </summary>
        private void OpenProject(string fileName)
        {
            // The file is loaded into a separate instance first, so a file that fails to load
            // leaves the current Project untouched.
            PumpProject pumpProject = new PumpProject();
            if (!pumpProject.LoadFromFile(fileName))
            {
                MetroMessage.Warning(this, GuiStrings.PROJECT_COULD_NOT_BE_LOADED, MessageBoxButtons.OK);
                return;
            }

            Project = pumpProject;

            // The connector is always rebuilt from SettingsManager.ActiveConnection, which
            // CreateNewProject sets, and replaces any connector the loaded project held.
            Project.DatabaseConnector = new DatabaseConnector(SettingsManager.ActiveConnection.ConnectionConfiguration);
            // The grid is filled using Options.SelectedActionType, while the branch below tests
            // the project-level SelectedActionType.
            mainGrid1.PopulateSource(Project.DatabaseConnector.Tables, Project.Options.SelectedActionType, true);
            mainGrid1.LoadMainGrid();
            if (Project.SelectedActionType == ActionType.Export)
            {
                ToggleExportItems();
                // Restores the project's checked export objects, which only works once
                // LoadMainGrid has built the rows.
                mainGrid1.OpenProject_CheckExportObjects();
            }
            else if (Project.SelectedActionType == ActionType.Import)
            {
                ToggleImportItems();
                // Gives the import options panel the loaded project so that it can list the
                // project's import settings.
                importTableOptions1.CreateDataSource(Project);
            }
            this.dockPanel1.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
            ToggleMenuItems(true);
            if (lblServer.Visibility == BarItemVisibility.Never) StatusBarVisibility(BarItemVisibility.Always);
            SetStatusBar();
        }

        /// <summary>
        /// Gets the import table options
        /// </summary>
        public ImportTableOptions ImportTableOptions => this.importTableOptions1;

        /// <summary>
        /// Save Project
        /// </summary>
        private void SaveProjectFile(bool forceSaveAs)
        {
            // Nothing is saved when there is no project.
            if (Project == null) return;
            
            // forceSaveAs is true only for the Save as button and false for Save.
            PumpProject.SaveProject(ParentForm, Project, forceSaveAs);
        }

        /// <summary>
        /// Click event on startup page buttons
        /// </summary>
        private void SetStartupType()
        {
            // Acts on the startup choice stored in GuiOptions once the window is shown.
            switch (GuiOptions.Instance.StartType)
            {
                case StartType.NewProject:
                    CreateNewProject();
                    break;
                // If the remembered path no longer exists, it is cleared and the options are
                // saved, so later starts do not try the missing file again.
                case StartType.LastProject:
                    //When the last used file was deleted, moved or renamed,
                    //the remembered path is cleared
                    //and the project is not loaded.
                    if (!File.Exists(GuiOptions.Instance.LastSavedPath))
                    {
                        GuiOptions.Instance.LastSavedPath = string.Empty;
                        GuiOptions.Instance.SaveOptions();
                        return;
                    }
                    OpenProject(GuiOptions.Instance.LastSavedPath);
                    break;
                case StartType.None:
                    break;
                default:
                    // An unknown start type is reset to None in memory only; SaveOptions is not
                    // called on this path.
                    GuiOptions.Instance.StartType = StartType.None;
                    break;
            }
        }
        private void ImportConfigChanged()
        {
            // After the import settings change, the grid rebuilds the choices in its combo boxes.
            mainGrid1.UpdateComboBoxSource();
        }

        /// <summary>
        /// The table currently shown in the preview panel, or null if none is shown.
        /// </summary>
        public ITableInfo SelectedTable => this.tablePreview1.SelectedTable;

        /// <summary>
        /// An async void event handler: the form waits for the preview refresh without blocking the
        /// UI thread. The handler does nothing until a project exists.
        /// </summary>
        private async void MainGridSelectionChanged(object sender, ITableInfo e)
        {
            if (Project == null) return;
            if (Project.Options.SelectedActionType == ActionType.Export)
            {
                // Reloads only when the selection actually changes, so repeated events for the
                // same table do not trigger another reload.
                if (this.tablePreview1.SelectedTable != e)
                {
                    this.tablePreview1.SelectedTable = e;
                    await this.tablePreview1.RefreshTable();
                }
            }
            else if (Project.Options.SelectedActionType == ActionType.Import)
            {
                if (this.importTableOptions1.SelectedTable != e)
                {
                    // In import mode, selecting a table only retargets the settings panel; no data
                    // is loaded here.
                    this.importTableOptions1.SelectedTable = e;
                }
            }
        }

        /// <summary>
        /// Find visibility
        /// </summary>
        private void ButtonFind()
        {
            // The grid's find panel is toggled first, and the tooltip then follows btnFind.Down: a
            // pressed button gets the hide text, a released one the show text. A new SuperToolTip
            // is built on every click.
            mainGrid1.ToggleFind();
            ToolTipItem tipFind = new ToolTipItem();
            SuperToolTip superFind = new SuperToolTip();
            if (btnFind.Down)
            {
                tipFind.Text = Tooltips.HIDE_FIND;
                superFind.Items.Add(tipFind);
                btnFind.SuperTip = superFind;
            }
            else
            {
                tipFind.Text = Tooltips.SHOW_FIND;
                superFind.Items.Add(tipFind);
                btnFind.SuperTip = superFind;
            }
        }

        /// <summary>
        /// Toggles All/Checked menu items
        /// </summary>
        private void ShowAll()
        {
            // Sets both check-style buttons explicitly so that exactly one of Show all and Show
            // checked is pressed.
            btnAll.Down = true;
            btnChecked.Down = false;
            mainGrid1.ShowAll();
        }

        /// <summary>
        /// Toggles All/Checked menu items
        /// </summary>
        private void ShowChecked()
        {
            btnAll.Down = false;
            btnChecked.Down = true;
            mainGrid1.ShowChecked();
        }

        /// <summary>
        /// Sow or hide preview window
        /// </summary>
        public void TooglePreview(bool? show = null)
        {
            // With no argument the panel follows btnPreview's own pressed state, as on a ribbon
            // click; an explicit value also updates the button, so the button and the panel stay
            // in step.
            if (!show.HasValue) show = btnPreview.Down; 

            if(show == true)
            {
                btnPreview.Down = true;
                dockPanel1.Show();
            }
            else
            {
                btnPreview.Down = false;
                dockPanel1.Hide();
            }
        }

        /// <summary>
        /// Opens export or import management
        /// </summary>
        private void ManageClicked()
        {
            // Any action type other than Export or Import throws ArgumentOutOfRangeException.
            switch (Project.Options.SelectedActionType)
            {
                case ActionType.Export:
                    using (ManageExport manageExport = new ManageExport())
                    {
                        manageExport.ShowDialog();
                    }
                    break;
                case ActionType.Import:
                    // The dialog works on the project's import configuration list. On OK its
                    // results are applied in order: additions, then updates, then removals.
                    using (var manageImport = new ManageImport(Project.ProjectConfig.ImportConfig))
                    {
                        if (manageImport.ShowDialog() == DialogResult.OK)
                        {
                            foreach (var item in manageImport.AddedConfigurations)
                            {
                                Project.ProjectConfig.ImportConfig.Add(item);
                            }
                            foreach (var item in manageImport.UpdateConfigurations)
                            {

                                // Because && binds before ||, a config matches when it is non-null
                                // with the same ImportFile, or when it is a
                                // DatabaseImportConfiguration whose CreditsAreaEqual(item) returns
                                // true. FindIndex returns -1 when nothing matches, and then the
                                // item is skipped.
                                var index = Project.ProjectConfig.ImportConfig.FindIndex(x => x != null && (x.ImportFile == item?.ImportFile) || (x as DatabaseImportConfiguration)?.CreditsAreaEqual(item) == true);
                                if (index > -1)
                                {
                                    // Only the first matching configuration is updated, but every
                                    // matching entry in ImportExecution is updated by the loop
                                    // below.
                                    Project.ProjectConfig.ImportConfig[index].Update(item);
                                    foreach (var itemToChange in Project.ProjectConfig.ImportExecution.Where(x => x != null && (x.ImportFile == item?.ImportFile) || (x as DatabaseImportConfiguration)?.CreditsAreaEqual(item) == true))
                                    {
                                        itemToChange.Update(item);
                                    }
                                    // The mapping source is removed and then added again, so the
                                    // grid picks up the updated configuration.
                                    MainGrid.RemoveMappingSource(item);
                                    MainGrid.AddMappingSource(item);
                                }
                            }

                            foreach (var item in manageImport.RemoveConfigurations)
                            {
                                Project.ProjectConfig.ImportConfig.Remove(item);
                            }
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Check project if incompleted
        /// </summary>
        private void ProcessClicked()
        {
            switch (Project.Options.SelectedActionType)
            {
                case ActionType.Export:
                    // An export needs a chosen file format before anything else is checked.
                    if (!Project.IsExportFileFormatSelected)
                    {
                        MetroMessage.Message(this, GuiStrings.ExportFileNotSelected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    }
                    // The export is blocked only when both counts are zero; for example, 0 checked
                    // columns and 2 checked views still proceeds.
                    if (mainGrid1.CheckedColumns == 0 && mainGrid1.CheckedViews == 0)
                    {
                        MetroMessage.Message(this, GuiStrings.NoColumnsSelectedForExport, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    }
                    // Process here is the form aliased from this namespace, not
                    // System.Diagnostics.Process; it is shown modally.
                    Process exportProcess = new Process();
                    exportProcess.ShowDialog();
                    break;
                case ActionType.Import:
                    // Import runs without the format and selection checks that export has.
                    Process importProcess = new Process();
                    importProcess.ShowDialog();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Number of all tables in current main grid
        /// </summary>
        public int NumberOfAllTables => mainGrid1.GetNumberOfTables();

        /// <summary>
        /// Number of all checked columns from tables and views
        /// </summary>
        public int CheckedColumnsCount => mainGrid1.CheckedColumns + mainGrid1.CheckedViews;

        /// <summary>
        /// Number of all tables and views
        /// </summary>
        public int NoOfColumns => mainGrid1.NoTables + mainGrid1.NoViews;

        /// <summary>
        /// Rotattes bitmap image by 180 (Work.png)
        /// </summary>
        /// <param name="input"></param>
        /// <returns>input picture rotated by 180</returns>
        private Bitmap RotateImageBy180(Bitmap input)
        {
            // RotateFlip changes the bitmap passed in and returns that same instance.
            // Rotate180FlipX amounts to a top-to-bottom mirror of the image.
            input.RotateFlip(RotateFlipType.Rotate180FlipX);
            return input;
        }

        #region Help and about
        /// <summary>
        /// Opens dialog for sending logs event
        /// </summary>
        private void SendLogs()
        {
            // The log dialog is opened only when the ping check succeeds; any exception it throws
            // is shown as an info message instead of propagating.
            if (CheckForInternetConnection())
            {
                try
                {
                    SendLogsForm.ShowSendLogsForm(this);
                }
                catch (Exception e)
                {
                    MetroMessage.Info(this, e.Message);
                }
            }
            else
                MetroMessage.Info(this, GuiStrings.NoInternet);
        }
        #endregion

        /// <summary>
        /// Sets icons and tooltips of menu items
        /// </summary>
        private void SetIconsAndTooltips()
        { 
            // Tab Home

            btnNewProject.ImageOptions.LargeImage = Icons._531.Large();
            btnOpenProject.ImageOptions.LargeImage = Icons._371.Large();
            btnSaveProject.ImageOptions.LargeImage = Icons._571.Large();
            btnManage.ImageOptions.LargeImage = Icons._226.Ribbon();
            btnProcess.ImageOptions.LargeImage = Icons._570.Ribbon();
            btnRefresh.ImageOptions.LargeImage = Icons._542.Ribbon();
            btnAll.ImageOptions.LargeImage = Icons._677.Large();
            // The Show checked button reuses the Show all icon with a small checkmark overlay in
            // the lower right corner.
            btnChecked.ImageOptions.LargeImage = Icons._677.Large(Overlays.checkmark, OverlayDock.LowerRight, OverlaySize.Small);
            btnOptions.ImageOptions.LargeImage = Icons._482.Large();

            // Result
            btnSelectAll.ImageOptions.Image = Icons._600.Small();
            btnCheckUncheck.ImageOptions.Image = Icons._734.Small(Overlays.uncheckAll, OverlayDock.LowerRight, OverlaySize.Small);
            bbiCheckAll.ImageOptions.Image = Icons._118.Small();
            bbiUncheckAll.ImageOptions.Image = Icons._733.Small();
            bbiCheckSelected.ImageOptions.Image = Icons._124.Small();
            bbiUncheckSelected.ImageOptions.Image = Icons._735.Small();               
            btnSaveAs.ImageOptions.Image = Icons._571.Small();
            btnSaveAsBatch.ImageOptions.Image = Icons._134.Small();

            // Tab View

            //rpgColumns
            btnAutoSize.ImageOptions.Image = Icons._072.RibbonSmall();
            btnFitToScreen.ImageOptions.Image = Icons._365.RibbonSmall();
            //rpgGrouping
            btnExpand.ImageOptions.Image = Icons._335.RibbonSmall();
            btnCollapse.ImageOptions.Image = Icons._142.RibbonSmall();
            //rpgPanels
            btnPreview.ImageOptions.LargeImage = RotateImageBy180(Icons._709.Ribbon());
            btnFind.ImageOptions.LargeImage = Icons._359.Ribbon();

            #region tooltips
            btnNewProject.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.NEW_PROJECT);
            btnOpenProject.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.OPEN_PROJECT);
            btnSaveProject.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.SAVE_PROJECT);
            btnManage.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.MANAGE);
            btnProcess.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.PROCESS);
            btnAll.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.SHOW_ALL);
            btnChecked.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.SHOW_CHECKED);
            btnSelectAll.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.SELECT_ALL);
            btnCheckUncheck.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.CHECK_UNCHECK);
            btnOptions.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.OPTIONS);
            btnExpand.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.EXPAND);
            btnCollapse.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.COLLAPSE);
            btnAutoSize.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.AUTO_SIZE);
            btnFitToScreen.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.FIT_COLUMNS);
            btnPreview.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.PREVIEW);
            btnFind.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.FIND);
            // These two assignments replace the EXPAND and COLLAPSE tooltips set a few lines
            // earlier, so the view-specific texts are the ones shown.
            btnExpand.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.EXPAND_VIEW);
            btnCollapse.SuperTip = TooltipProvider.CreateSuperTooltip(Tooltips.COLLAPSE_VIEW);
            #endregion

            //StatusBar

            lblServer.ImageOptions.Image = Icons._606.Small();
            lblDatabase.ImageOptions.Image = Icons._176.Small();
            lblCheckedTables.ImageOptions.Image = Icons._677.Small();
            // Runs from the constructor, so the action icon depends on the action type that a new
            // PumpProject starts with.
            if (Project.Options.SelectedActionType == ActionType.Export)
                lblAction.ImageOptions.Image = Icons._176.Small(Overlays.outbox, OverlayDock.UpperLeft, OverlaySize.Small);
            if (Project.Options.SelectedActionType == ActionType.Import)
                lblAction.ImageOptions.Image = Icons._176.Small(Overlays.outbox, OverlayDock.UpperLeft, OverlaySize.Small);
        }
        /// <summary>
        /// Sets StatusBar options
        /// </summary>
        private void SetStatusBar()
        {
            // Reads the server and database from the project's connector, so it must only run
            // after a connector has been assigned.
            lblServer.Caption = string.Format(GuiStrings.MainForm_SetStatusBar_Server, Project.DatabaseConnector.CurrentServer);
            lblDatabase.Caption = string.Format(GuiStrings.MainForm_SetStatusBar_Database, Project.DatabaseConnector.CurrentDatabase);
            // Export shows the checked counts and returns early; every other action type falls
            // through and hides both count labels.
            if (Project.Options.SelectedActionType == ActionType.Export)
            {
                lblAction.Caption = GuiStrings.Action + GuiStrings.Export;
                SetCheckStatusBar();
                return;
            }
            if (Project.Options.SelectedActionType == ActionType.Import)
            {
                lblAction.Caption = GuiStrings.Action + GuiStrings.Import;
            }
            lblCheckedTables.Visibility = BarItemVisibility.Never;
            lblCheckedViews.Visibility = BarItemVisibility.Never;
        }
        /// <summary>
        /// Sets check status bar options
        /// </summary>
        private void SetCheckStatusBar()
        {
            lblCheckedTables.Visibility = BarItemVisibility.Always;
            lblCheckedViews.Visibility = BarItemVisibility.Always;
            // Each label receives the checked count and the total count as format arguments, taken
            // from the grid at the moment of the call.
            lblCheckedTables.Caption = string.Format(GuiStrings.MainForm_SetStatusBar_Checked_tables, mainGrid1.CheckedTables, mainGrid1.TableCount);
            lblCheckedViews.Caption = string.Format(GuiStrings.MainForm_SetStatusBar_Checked_views, mainGrid1.CheckedView, mainGrid1.ViewCount);
        }

        /// <summary>
        /// Sets startup page and its start options
        /// </summary>
        private void StartupPage()
        {
            // The startup page only hides the project menus; the startup choice itself is acted on
            // in SetStartupType once the window is shown.
            ToggleMenuItems(false);
        }

        private void ToggleMenuItems(bool isShown)
        {
            // The View tab, Results and Actions groups, grid layout and Save button follow
            // isShown, while the Display group appears only for export projects.
            rbnView.Visible = isShown;

            // Reads the project-level SelectedActionType, so callers set it before calling this
            // method.
            if (Project.SelectedActionType == ActionType.Export)
            {
                rpgDisplay.Visible = isShown;
            }
            else
            {
                rpgDisplay.Visible = false;
            }

            rpgResults.Visible = isShown;
            rpgActions.Visible = isShown;
            this.layoutControl1.Visible = isShown;
            btnSaveProject.Visibility = isShown ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the container that holds the components created with it in
            // InitializeComponent, then lets the base form dispose the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the ribbon with its Home and View pages, the status bar, the grid inside
        /// layoutControl1, and a right-docked panel holding both importTableOptions1 and
        /// tablePreview1; runtime code only switches their visibility and captions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.btnNewProject = new DevExpress.XtraBars.BarButtonItem();
            this.btnOpenProject = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveProject = new DevExpress.XtraBars.BarButtonItem();
            this.pmSave = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnSaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.btnSaveAsBatch = new DevExpress.XtraBars.BarButtonItem();
            this.btnManage = new DevExpress.XtraBars.BarButtonItem();
            this.btnProcess = new DevExpress.XtraBars.BarButtonItem();
            this.btnAll = new DevExpress.XtraBars.BarButtonItem();
            this.btnOptions = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCheckAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbiUncheckAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCheckSelected = new DevExpress.XtraBars.BarButtonItem();
            this.bbiUncheckSelected = new DevExpress.XtraBars.BarButtonItem();
            this.btnChecked = new DevExpress.XtraBars.BarButtonItem();
            this.btnSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.btnCheckUncheck = new DevExpress.XtraBars.BarButtonItem();
            this.pmCheckUncheck = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnExpand = new DevExpress.XtraBars.BarButtonItem();
            this.btnCollapse = new DevExpress.XtraBars.BarButtonItem();
            this.btnAutoSize = new DevExpress.XtraBars.BarButtonItem();
            this.btnFitToScreen = new DevExpress.XtraBars.BarButtonItem();
            this.btnPreview = new DevExpress.XtraBars.BarButtonItem();
            this.btnFind = new DevExpress.XtraBars.BarButtonItem();
            this.lblAction = new DevExpress.XtraBars.BarStaticItem();
            this.lblServer = new DevExpress.XtraBars.BarStaticItem();
            this.lblDatabase = new DevExpress.XtraBars.BarStaticItem();
            this.lblCheckedTables = new DevExpress.XtraBars.BarStaticItem();
            this.lblCheckedViews = new DevExpress.XtraBars.BarStaticItem();
            this.btnRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.rbnHome = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgProjects = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgActions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgDisplay = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgResults = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgTools = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbnView = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgGrouping = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgColumns = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgPanels = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.mainGrid1 = new SelsaRen.Pump.UI.Controls.MainGrid();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockPanel1 = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.importTableOptions1 = new SelsaRen.Pump.UI.Controls.Import.ImportTableOptions();
            this.tablePreview1 = new SelsaRen.Pump.UI.Controls.Export.TablePreview();
            this.pmRecentProject = new DevExpress.XtraBars.PopupMenu();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmCheckUncheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmRecentProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.dockPanel1.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.Controller = this.barAndDockingController1;
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.ribbon.SearchEditItem,
            this.btnNewProject,
            this.btnOpenProject,
            this.btnSaveProject,
            this.btnManage,
            this.btnProcess,
            this.btnAll,
            this.btnOptions,
            this.bbiCheckAll,
            this.bbiUncheckAll,
            this.bbiCheckSelected,
            this.bbiUncheckSelected,
            this.btnSaveAs,
            this.btnSaveAsBatch,
            this.btnChecked,
            this.btnSelectAll,
            this.btnCheckUncheck,
            this.btnExpand,
            this.btnCollapse,
            this.btnAutoSize,
            this.btnFitToScreen,
            this.btnPreview,
            this.btnFind,
            this.lblAction,
            this.lblServer,
            this.lblDatabase,
            this.lblCheckedTables,
            this.lblCheckedViews,
            this.btnRefresh});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 32;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rbnHome,
            this.rbnView});
            this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.Size = new System.Drawing.Size(1266, 143);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.ScaleIcons = false;
            // 
            // btnNewProject
            // 
            this.btnNewProject.Caption = "New";
            this.btnNewProject.Id = 1;
            this.btnNewProject.Name = "btnNewProject";
            // 
            // btnOpenProject
            // 
            this.btnOpenProject.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnOpenProject.Caption = "Open";
            this.btnOpenProject.Id = 2;
            this.btnOpenProject.Name = "btnOpenProject";
            this.btnOpenProject.DropDownControl = this.pmRecentProject;
            // 
            // pmRecentProject
            // 
            this.pmRecentProject.Name = "pmRecentProject";
            this.pmRecentProject.Ribbon = this.ribbon;
            // 
            // btnSaveProject
            // 
            this.btnSaveProject.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnSaveProject.Caption = "Save";
            this.btnSaveProject.DropDownControl = this.pmSave;
            this.btnSaveProject.Id = 3;
            this.btnSaveProject.Name = "btnSaveProject";
            // 
            // pmSave
            // 
            this.pmSave.ItemLinks.Add(this.btnSaveAs);
            this.pmSave.ItemLinks.Add(this.btnSaveAsBatch);
            this.pmSave.Name = "pmSave";
            this.pmSave.Ribbon = this.ribbon;
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Caption = "Save as";
            this.btnSaveAs.Id = 4;
            this.btnSaveAs.Name = "btnSaveAs";
            // 
            // btnSaveAsBatch
            // 
            this.btnSaveAsBatch.Caption = "Save as automation script";
            this.btnSaveAsBatch.Id = 44;
            this.btnSaveAsBatch.Name = "btnSaveAsBatch";
            // 
            // btnManage
            // 
            this.btnManage.Caption = "Manage";
            this.btnManage.Id = 4;
            this.btnManage.Name = "btnManage";
            // 
            // btnProcess
            // 
            this.btnProcess.Caption = "Process";
            this.btnProcess.Id = 5;
            this.btnProcess.Name = "btnProcess";
            // 
            // btnAll
            // 
            this.btnAll.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnAll.Caption = "Show all";
            this.btnAll.Id = 6;
            this.btnAll.Name = "btnAll";
            // 
            // btnOptions
            // 
            this.btnOptions.Caption = "Options";
            this.btnOptions.Id = 7;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnOptions_ItemClick);
            // 
            // bbiCheckAll
            // 
            this.bbiCheckAll.Caption = "Check all";
            this.bbiCheckAll.Id = 5;
            this.bbiCheckAll.Name = "bbiCheckAll";
            // 
            // bbiUncheckAll
            // 
            this.bbiUncheckAll.Caption = "Uncheck all";
            this.bbiUncheckAll.Id = 6;
            this.bbiUncheckAll.Name = "bbiUncheckAll";
            // 
            // bbiCheckSelected
            // 
            this.bbiCheckSelected.Caption = "Check selected";
            this.bbiCheckSelected.Id = 7;
            this.bbiCheckSelected.Name = "bbiCheckSelected";
            // 
            // bbiUncheckSelected
            // 
            this.bbiUncheckSelected.Caption = "Uncheck selected";
            this.bbiUncheckSelected.Id = 8;
            this.bbiUncheckSelected.Name = "bbiUncheckSelected";
            // 
            // btnChecked
            // 
            this.btnChecked.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnChecked.Caption = "Show checked";
            this.btnChecked.Id = 17;
            this.btnChecked.Name = "btnChecked";
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Caption = "Select all";
            this.btnSelectAll.Id = 18;
            this.btnSelectAll.Name = "btnSelectAll";
            // 
            // btnCheckUncheck
            // 
            this.btnCheckUncheck.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.btnCheckUncheck.Caption = "Check/Uncheck";
            this.btnCheckUncheck.DropDownControl = this.pmCheckUncheck;
            this.btnCheckUncheck.Id = 19;
            this.btnCheckUncheck.Name = "btnCheckUncheck";
            // 
            // pmCheckUncheck
            // 
            this.pmCheckUncheck.ItemLinks.Add(this.bbiCheckAll);
            this.pmCheckUncheck.ItemLinks.Add(this.bbiUncheckAll);
            this.pmCheckUncheck.ItemLinks.Add(this.bbiCheckSelected);
            this.pmCheckUncheck.ItemLinks.Add(this.bbiUncheckSelected);
            this.pmCheckUncheck.Name = "pmCheckUncheck";
            this.pmCheckUncheck.Ribbon = this.ribbon;
            // 
            // btnExpand
            // 
            this.btnExpand.Caption = "Expand";
            this.btnExpand.Id = 20;
            this.btnExpand.Name = "btnExpand";
            // 
            // btnCollapse
            // 
            this.btnCollapse.Caption = "Collapse";
            this.btnCollapse.Id = 21;
            this.btnCollapse.Name = "btnCollapse";
            // 
            // btnAutoSize
            // 
            this.btnAutoSize.Caption = "Auto size";
            this.btnAutoSize.Id = 22;
            this.btnAutoSize.Name = "btnAutoSize";
            // 
            // btnFitToScreen
            // 
            this.btnFitToScreen.Caption = "Fit to screen";
            this.btnFitToScreen.Id = 23;
            this.btnFitToScreen.Name = "btnFitToScreen";
            // 
            // btnPreview
            // 
            this.btnPreview.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnPreview.Caption = "Preview";
            this.btnPreview.Id = 24;
            this.btnPreview.Name = "btnPreview";
            // 
            // btnFind
            // 
            this.btnFind.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.btnFind.Caption = "Find";
            this.btnFind.Id = 25;
            this.btnFind.Name = "btnFind";
            // 
            // lblServer
            // 
            this.lblServer.Caption = "barStaticItem1";
            this.lblServer.Id = 26;
            this.lblServer.Name = "lblServer";
            // 
            // lblDatabase
            // 
            this.lblDatabase.Caption = "barStaticItem1";
            this.lblDatabase.Id = 27;
            this.lblDatabase.Name = "lblDatabase";
            // 
            // lblCheckedTables
            // 
            this.lblCheckedTables.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.lblCheckedTables.Caption = "barStaticItem1";
            this.lblCheckedTables.Id = 28;
            this.lblCheckedTables.Name = "lblCheckedTables";
            // 
            // lblCheckedViews
            // 
            this.lblCheckedViews.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.lblCheckedViews.Caption = "barStaticItem1";
            this.lblCheckedViews.Id = 29;
            this.lblCheckedViews.Name = "lblCheckedViews";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Caption = "Rerfresh";
            this.btnRefresh.Id = 31;
            this.btnRefresh.Name = "btnRefresh";
            // 
            // lblAction
            // 
            this.lblAction.Caption = "barStaticItem1";
            this.lblAction.Id = 32;
            this.lblAction.Name = "lblAction";
            // 
            // rbnHome
            // 
            this.rbnHome.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgProjects,
            this.rpgActions,
            this.rpgDisplay,
            this.rpgResults,
            this.rpgTools});
            this.rbnHome.Name = "rbnHome";
            this.rbnHome.Text = "Home";
            // 
            // rpgProjects
            // 
            this.rpgProjects.ItemLinks.Add(this.btnNewProject);
            this.rpgProjects.ItemLinks.Add(this.btnOpenProject);
            this.rpgProjects.ItemLinks.Add(this.btnSaveProject);
            this.rpgProjects.ItemsLayout = DevExpress.XtraBars.Ribbon.RibbonPageGroupItemsLayout.TwoRows;
            this.rpgProjects.Name = "rpgProjects";
            this.rpgProjects.ShowCaptionButton = false;
            this.rpgProjects.Text = "Projects";
            // 
            // rpgActions
            // 
            this.rpgActions.ItemLinks.Add(this.btnManage);
            this.rpgActions.ItemLinks.Add(this.btnProcess);
            this.rpgActions.ItemsLayout = DevExpress.XtraBars.Ribbon.RibbonPageGroupItemsLayout.TwoRows;
            this.rpgActions.Name = "rpgActions";
            this.rpgActions.ShowCaptionButton = false;
            this.rpgActions.Text = "Actions";
            // 
            // rpgDisplay
            // 
            this.rpgDisplay.ItemLinks.Add(this.btnAll);
            this.rpgDisplay.ItemLinks.Add(this.btnChecked);
            this.rpgDisplay.Name = "rpgDisplay";
            this.rpgDisplay.ShowCaptionButton = false;
            this.rpgDisplay.Text = "Display";
            // 
            // rpgResults
            // 
            this.rpgResults.ItemLinks.Add(this.btnRefresh);
            this.rpgResults.ItemLinks.Add(this.btnSelectAll, true);
            this.rpgResults.ItemLinks.Add(this.btnCheckUncheck);
            this.rpgResults.ItemsLayout = DevExpress.XtraBars.Ribbon.RibbonPageGroupItemsLayout.ThreeRows;
            this.rpgResults.Name = "rpgResults";
            this.rpgResults.ShowCaptionButton = false;
            this.rpgResults.Text = "Results";
            // 
            // rpgTools
            // 
            this.rpgTools.ItemLinks.Add(this.btnOptions);
            this.rpgTools.Name = "rpgTools";
            this.rpgTools.ShowCaptionButton = false;
            this.rpgTools.Text = "Tools";
            // 
            // rbnView
            // 
            this.rbnView.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgGrouping,
            this.rpgColumns,
            this.rpgPanels});
            this.rbnView.Name = "rbnView";
            this.rbnView.Text = "View";
            // 
            // rpgGrouping
            // 
            this.rpgGrouping.ItemLinks.Add(this.btnExpand);
            this.rpgGrouping.ItemLinks.Add(this.btnCollapse);
            this.rpgGrouping.Name = "rpgGrouping";
            this.rpgGrouping.ShowCaptionButton = false;
            this.rpgGrouping.Text = "Grouping";
            // 
            // rpgColumns
            // 
            this.rpgColumns.ItemLinks.Add(this.btnAutoSize);
            this.rpgColumns.ItemLinks.Add(this.btnFitToScreen);
            this.rpgColumns.Name = "rpgColumns";
            this.rpgColumns.ShowCaptionButton = false;
            this.rpgColumns.Text = "Columns";
            // 
            // rpgPanels
            // 
            this.rpgPanels.ItemLinks.Add(this.btnPreview);
            this.rpgPanels.ItemLinks.Add(this.btnFind);
            this.rpgPanels.Name = "rpgPanels";
            this.rpgPanels.ShowCaptionButton = false;
            this.rpgPanels.Text = "Panels";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.lblServer);
            this.ribbonStatusBar.ItemLinks.Add(this.lblDatabase);
            this.ribbonStatusBar.ItemLinks.Add(this.lblAction);
            this.ribbonStatusBar.ItemLinks.Add(this.lblCheckedTables);
            this.ribbonStatusBar.ItemLinks.Add(this.lblCheckedViews);
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 757);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(1266, 31);
            // 
            // mainGrid1
            // 
            this.mainGrid1.Location = new System.Drawing.Point(2, 2);
            this.mainGrid1.MinimumSize = new System.Drawing.Size(700, 400);
            this.mainGrid1.Name = "mainGrid1";
            this.mainGrid1.Size = new System.Drawing.Size(885, 610);
            this.mainGrid1.TabIndex = 0;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.mainGrid1);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 143);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(889, 614);
            this.layoutControl1.TabIndex = 5;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.Root.Size = new System.Drawing.Size(889, 614);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.mainGrid1;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(889, 614);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // dockManager1
            // 
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.Form = this;
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanel1});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane",
            "DevExpress.XtraBars.TabFormControl",
            "DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl",
            "DevExpress.XtraBars.ToolbarForm.ToolbarFormControl"});
            // 
            // dockPanel1
            // 
            this.dockPanel1.Controls.Add(this.dockPanel1_Container);
            this.dockPanel1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanel1.ID = new System.Guid("587c3d71-1633-41da-bb54-dc3bddcff72f");
            this.dockPanel1.Location = new System.Drawing.Point(889, 143);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.OriginalSize = new System.Drawing.Size(377, 200);
            this.dockPanel1.Size = new System.Drawing.Size(377, 614);
            this.dockPanel1.Text = "Preview";
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.importTableOptions1);
            this.dockPanel1_Container.Controls.Add(this.tablePreview1);
            this.dockPanel1_Container.Location = new System.Drawing.Point(5, 23);
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.dockPanel1_Container.Size = new System.Drawing.Size(368, 587);
            this.dockPanel1_Container.TabIndex = 0;
            // 
            // importTableOptions1
            // 
            this.importTableOptions1.Location = new System.Drawing.Point(3, 3);
            this.importTableOptions1.Name = "importTableOptions1";
            this.importTableOptions1.SelectedTable = null;
            this.importTableOptions1.Size = new System.Drawing.Size(302, 321);
            this.importTableOptions1.TabIndex = 1;
            // 
            // tablePreview1
            // 
            this.tablePreview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePreview1.Location = new System.Drawing.Point(0, 0);
            this.tablePreview1.Name = "tablePreview1";
            this.tablePreview1.SelectedTable = null;
            this.tablePreview1.Size = new System.Drawing.Size(368, 587);
            this.tablePreview1.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1266, 788);
            this.Controls.Add(this.layoutControl1);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(830, 700);
            this.Name = "MainForm";
            this.Ribbon = this.ribbon;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "SelsaRen Pump";
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmCheckUncheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pmRecentProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.dockPanel1.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Collects the components constructed with it in InitializeComponent, which Dispose
        /// releases.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RibbonControl ribbon;
        private RibbonPage rbnHome;
        private RibbonPageGroup rpgProjects;
        private RibbonStatusBar ribbonStatusBar;
        private BarButtonItem btnNewProject;
        private RibbonPageGroup rpgActions;
        private RibbonPageGroup rpgDisplay;
        private RibbonPageGroup rpgTools;
        private BarButtonItem btnOpenProject;
        private BarButtonItem btnSaveProject;
        private BarButtonItem btnManage;
        private BarButtonItem btnProcess;
        private BarButtonItem btnAll;
        private BarButtonItem btnOptions;
        private BarButtonItem btnChecked;
        private BarButtonItem btnSelectAll;
        private BarButtonItem btnCheckUncheck;
        private RibbonPageGroup rpgResults;
        private BarButtonItem bbiCheckAll;
        private BarButtonItem bbiUncheckAll;
        private BarButtonItem bbiCheckSelected;
        private BarButtonItem bbiUncheckSelected;
        private PopupMenu pmCheckUncheck;
        private PopupMenu pmSave;
        private BarButtonItem btnSaveAs;
        private BarButtonItem btnSaveAsBatch;
        private BarButtonItem btnExpand;
        private BarButtonItem btnCollapse;
        private BarButtonItem btnAutoSize;
        private BarButtonItem btnFitToScreen;
        private BarButtonItem btnPreview;
        private BarButtonItem btnFind;
        private RibbonPage rbnView;
        private RibbonPageGroup rpgGrouping;
        private RibbonPageGroup rpgColumns;
        private RibbonPageGroup rpgPanels;
        /// <summary>
        /// The central grid that every project path fills and that the checked counts and selection
        /// events come from.
        /// </summary>
        private SelsaRen.Pump.UI.Controls.MainGrid mainGrid1;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        /// <summary>
        /// One dock panel shared by the export preview and the import settings; its caption is
        /// switched between Preview and Settings.
        /// </summary>
        private DevExpress.XtraBars.Docking.DockPanel dockPanel1;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        private TablePreview tablePreview1;
        private BarStaticItem lblAction;
        private BarStaticItem lblServer;
        private BarStaticItem lblDatabase;
        private BarStaticItem lblCheckedTables;
        private BarStaticItem lblCheckedViews;
        private BarButtonItem btnRefresh;
        /// <summary>
        /// The Open button's dropdown, rebuilt by InitializeRecentProjects and extended by
        /// AddRecentToButton.
        /// </summary>
        private PopupMenu pmRecentProject;
        private ImportTableOptions importTableOptions1;
    }
}
