/*
 * Lets the user build a list of import sources, either files or database connections. For each
 * source it shows a settings control and a preview grid of the source's rows, and it records which
 * import configurations were added, changed or removed. InitializeConfigs loads existing
 * configurations as predefined sources; after that, the Add and Remove buttons, grid selection and
 * each settings control's SettingsChanged event drive the rest. Selecting a source docks its
 * control into the options panel, reads its data through that control's data reader into the
 * preview, and stores the row count on matching tracked configurations. AddedConfigs,
 * UpdateConfigs and RemovedConfigs hold the outcome: user-added sources go to AddedConfigs, edits
 * to predefined ones go to UpdateConfigs, and removals of sources not added in this session go to
 * RemovedConfigs.
 */
namespace SelsaRen.Pump.UI.Controls.Import
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using SelsaRen.Common.UI;
    using SelsaRen.Common.UI.Controls;
    using SelsaRen.Common.UI.Forms;
    using DevExpress.Utils;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.ViewInfo;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using Core;
    using Core.DataReader;
    using Core.ImportType;
    using Engine.Configuration;
    using SelsaRen.Pump;
    using Properties;
    using UI.Classes;
    using UI.Forms;

    /// <summary>
    /// Describes <see cref="ImportFormats"/>
    /// </summary>
    /// <seealso cref="DevExpress.XtraEditors.XtraUserControl" />
    public class ImportFormats : XtraUserControl
    {
        #region fields
 
        /// <summary>
        /// The data source
        /// </summary>
        private List<ImportSourceInformation> m_dataSource;

        /// <summary>
        /// The images
        /// </summary>
        private ImageCollection m_images;

        /// <summary>
        /// The import data m_import data
        /// </summary>
        private ImportData m_importData;

        /// <summary>
        /// The import data data grid view
        /// </summary>
        private DataTable m_importDataDataGridView;

        /// <summary>
        /// The last selected m_last selected
        /// </summary>
        private ImportSourceInformation m_lastSelected;

        /// <summary>
        /// The theme manager
        /// </summary>
        private ThemeManager m_themeManager;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public ImportFormats()
        {
            // InitializeComponent must run first because every following call uses the
            // designer-created controls; the grid's context menus use the theme manager's bar
            // manager.
            InitializeComponent();
            m_themeManager = new ThemeManager(this);
            gcMain.MenuManager = m_themeManager.BarManager;

            // Button images and event handlers are set up here, but the extension image collection
            // and the flat button style are only applied when Load fires.
            SetIcons();
            InitializeEvents();

            // The three tracking lists start empty and are filled by AddConfiguration,
            // UpdateConfiguration and RemoveConfiguration as the user works.
            AddedConfigs = new List<Engine.Configuration.ImportConfiguration>();
            RemovedConfigs = new List<Engine.Configuration.ImportConfiguration>();
            UpdateConfigs = new List<Engine.Configuration.ImportConfiguration>();

            // Backing list for the source grid; InitDataSource rebinds it after every change.
            m_dataSource = new List<ImportSourceInformation>();
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the added configs.
        /// </summary>
        public List<Engine.Configuration.ImportConfiguration> AddedConfigs { get; private set; }

        /// <summary>
        /// Gets the removed configs.
        /// </summary>
        public List<Engine.Configuration.ImportConfiguration> RemovedConfigs { get; }

        /// <summary>
        /// Gets the update configs.
        /// </summary>
        public List<Engine.Configuration.ImportConfiguration> UpdateConfigs { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// Initializes the configs.
        /// </summary>
        /// <param name="configs">The configs.</param>
        public void InitializeConfigs(IEnumerable<Engine.Configuration.ImportConfiguration> configs)
        {
            // Each configuration becomes a predefined source. Database ones are rebuilt from their
            // connection fields and all others from their ImportFile path, and the original object
            // is passed along, so later edits go to UpdateConfigs rather than AddedConfigs.
            foreach (var config in configs)
            {
                ImportSourceInformation source;
                if (config is DatabaseImportConfiguration dbConfig)
                {
                    source = AddLiveSource(
                        dbConfig.ServerName,
                        dbConfig.Database,
                        dbConfig.Username,
                        dbConfig.Password,
                        dbConfig.ConnectionString,
                        dbConfig);
                }
                else
                {
                    source = AddFileSource(config.ImportFile, config);
                }
                m_dataSource.Add(source);
            }

            // The grid is rebound once after the whole batch rather than once per item.
            InitDataSource();
        }

        /// <summary>
        /// Adds the column in panel.
        /// </summary>
        /// <param name="sourceInfo">The source information.</param>
        private void AddColumnInPanel(ImportSourceInformation sourceInfo)
        {
            // Only one settings control is shown at a time, so the previous source's control is
            // removed before the new one is docked.
            pnlOptions.Controls.Clear();
            //add dynamic settings menu
            try
            {
                // The options pane takes the control's height, capped at 60 percent of the
                // container. The integer division rounds first, so for a height of 604 the cap is
                // 604 / 100 * 60 = 360: a 500 pixel control gets 360 and a 200 pixel one gets 200.
                scContainer.SplitterPosition = sourceInfo.Control.Height > (scContainer.Height / 100 * 60)
                    ? (scContainer.Height / 100 * 60)
                    : sourceInfo.Control.Height;
                sourceInfo.Control.Dock = DockStyle.Fill;
                pnlOptions.Controls.Add(sourceInfo.Control);
            }
            catch (Exception)
            {
                // Any failure here, such as a source whose control is null, is reported as an
                // unsupported file format instead of being thrown.
                MetroMessage.Info(this, GuiStrings.UNSUPPORTED_IMPORT_FILE_FORMAT);
            }
        }

        /// <summary>
        /// Adds the configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        private void AddConfiguration(Engine.Configuration.ImportConfiguration configuration)
        {
            // A null configuration is ignored.
            if (configuration == null)
                return;

            if (AddedConfigs == null)
                AddedConfigs = new List<Engine.Configuration.ImportConfiguration>();

            // An existing entry matches when it has the same non-null ImportFile, or when it has
            // no ImportFile, is a database configuration and CreditsAreaEqual reports it equal to
            // the new one.
            var match = AddedConfigs.FirstOrDefault(x => 
            {
                var predicate = (x?.ImportFile != null && x.ImportFile.Equals(configuration?.ImportFile)) ||
                                x?.ImportFile == null && (x as DatabaseImportConfiguration)
                                    ?.CreditsAreaEqual(configuration) == true;
                return predicate;
            });

            // A matched entry is removed and the new object appended, so the source stays listed
            // once with its latest configuration, now at the end of the list.
            if (match == null)
            {
                AddedConfigs.Add(configuration);
            }
            else
            {
                AddedConfigs.Remove(match);
                AddedConfigs.Add(configuration);
            }
        }

        /// <summary>
        /// Adds the file source.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="config">The config.</param>
        /// <returns>ImportSourceInformation.</returns>
        private ImportSourceInformation AddFileSource(string path, Engine.Configuration.ImportConfiguration config = null)
        {
            // The extension without its dot is the lookup key, so orders.csv gives csv; the same
            // key later picks the row icon in GvMain_CustomDrawCell.
            var fileExt = Path.GetExtension(path)?.Replace(".","");
            // The helper supplies the configuration type and the control type for this extension.
            var helper = CoreHelper.ImportFileHelper[fileExt];

            // A given configuration is reused and marks the source as predefined; otherwise a new
            // instance of the helper's configuration type is created. The control is constructed
            // with the path as its argument, while the grid shows only the file name.
            var model = new ImportSourceInformation
            {
                Configuration = config ?? Activator.CreateInstance(helper.Configuration) as Engine.Configuration.ImportConfiguration,
                Control = Activator.CreateInstance(helper.ControlType, path) as ImportControl,
                DisplayString = Path.GetFileName(path),
                FilePath = path,
                Extension = fileExt,
                Predefined = config != null 
            };

            //pass settings from loaded xml
            if (model.Configuration != null)
            {
                // The path is written into the configuration and the configuration handed to the
                // control, so the control starts from the loaded settings and the configuration
                // names this file.
                model.Configuration.ImportFile = path;
                model.Control.Configuration = model.Configuration;
            }

            // Every settings change in the control calls ControlOnSettingsChanged, which rebuilds
            // the preview and records the configuration.
            model.Control.SettingsChanged += ControlOnSettingsChanged;

            return model;
        }

        /// <summary>
        /// Adds the live source.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="config">The config.</param>
        /// <returns>ImportSourceInformation.</returns>
        private ImportSourceInformation AddLiveSource(string serverName, string databaseName, string userName, string password,
            string connectionString, DatabaseImportConfiguration config = null)
        {
            // Database sources share the db helper entry, and db is also their icon key.
            var helper = CoreHelper.ImportFileHelper["db"];

            // The control gets an empty path, and the display string joins server and database
            // with a backslash, such as SRV01\Sales; AddPreviewData matches configurations against
            // this same form. Without a given configuration, a new database configuration is built
            // from the connection parameters.
            var solution = new ImportSourceInformation
            {
                Control = Activator.CreateInstance(helper.ControlType, string.Empty) as ImportControl,
                DisplayString = serverName + "\\" + databaseName,
                FilePath = string.Empty,
                Extension = "db",
                Configuration = config ??
                                new DatabaseImportConfiguration
                                {
                                    ServerName = serverName,
                                    Database = databaseName,
                                    Username = userName,
                                    Password = password,
                                    ConnectionString = connectionString
                                },
                Predefined = config != null
            };

            //pass settings from loaded xml
            if (solution.Configuration != null)
            {
                // The control receives the configuration so its fields start from the stored
                // connection settings.
                solution.Control.Configuration = solution.Configuration;
            }

            solution.Control.SettingsChanged += ControlOnSettingsChanged;

            return solution;
        }

        /// <summary>
        /// Adds the preview data.
        /// </summary>
        /// <param name="model">The model.</param>
        private void AddPreviewData(ImportSourceInformation model)
        {
            // The reader comes from the source's settings control, so it reads with the control's
            // current settings.
            var dataReader = model.Control.CreateDataReader();

            // The asynchronous read runs on a thread-pool thread while the caller blocks on Wait,
            // so the UI thread waits until all data is read. Task.Run keeps the read's
            // continuations off the blocked UI thread, and a failed read surfaces from Wait as an
            // AggregateException. The result replaces the shared m_importData that ShowPreview
            // reads next.
            Task.Run(async () =>
            {
                var result = await dataReader.ReadAsync();
                return m_importData = result;
            }).Wait();

            // The row count just read is stored on every configuration in AddedConfigs, and then
            // in UpdateConfigs, that belongs to this source.
            if (AddedConfigs != null)
            {
                // An empty FilePath means a database source. Configurations are matched by reading
                // their ServerName and Database properties through reflection and comparing
                // server\database with the display string.
                if (string.IsNullOrEmpty(model.FilePath))
                {
                    foreach (var item in AddedConfigs)
                    {
                        // For a configuration lacking these properties, the null-conditional
                        // yields null, so the joined string is a lone backslash; it matches only a
                        // source whose server and database names are both empty.
                        var serverName = item.GetType().GetProperty("ServerName")?.GetValue(item).ToString();
                        var databaseName = item.GetType().GetProperty("Database")?.GetValue(item).ToString();
                        if ((serverName + "\\" + databaseName).Equals(model.DisplayString))
                        {
                            item.RowCount = m_importData.DataRows.Count;
                        }
                    }
                }
                else
                {
                    // File sources are matched by exact equality of ImportFile and the path.
                    foreach (var item in AddedConfigs)
                        if (item.ImportFile != null && item.ImportFile.Equals(model.FilePath))
                        {
                            item.RowCount = m_importData.DataRows.Count;
                        }
                }
            }

            if (UpdateConfigs != null)
            {
                if (string.IsNullOrEmpty(model.FilePath))
                {
                    foreach (var item in UpdateConfigs)
                    {
                        var serverName = item.GetType().GetProperty("ServerName")?.GetValue(item).ToString();
                        var databaseName = item.GetType().GetProperty("Database")?.GetValue(item).ToString();
                        if ((serverName + "\\" + databaseName).Equals(model.DisplayString))
                        {
                            item.RowCount = m_importData.DataRows.Count;
                        }
                    }
                }
                else
                {
                    foreach (var item in UpdateConfigs)
                        if (item.ImportFile != null && item.ImportFile.Equals(model.FilePath))
                        {
                            item.RowCount = m_importData.DataRows.Count;
                        }
                }
            }
        }
        
        /// <summary>
        /// Adds the source.
        /// </summary>
        private void AddSource()
        {
            // The dialog is disposed when this block ends, and any result other than OK leaves the
            // list unchanged.
            using (var addForm = new AddImportSource())
            {
                if (addForm.ShowDialog() != DialogResult.OK)
                    return;

                ImportSourceInformation solution = null;
                // The dialog's result decides the source kind: a file path or database connection
                // details.
                switch (addForm.ImportInfo)
                {
                    case ImportFileType file:

                        // Duplicates are detected by file name alone, so two files named
                        // orders.csv in different folders count as the same source.
                        if (m_dataSource.Any(x => x.DisplayString.Equals(Path.GetFileName(file.ImportFilePath))))
                        {
                            MetroMessage.Message(this, GuiStrings.INPUT_SOURCE_ALREADY_IN_THE_LIST, MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            return;
                        }

                        var path = file.ImportFilePath;
                        solution = AddFileSource(path);

                        break;
                    case ImportLiveType db:

                        if (m_dataSource.Any(x => x.DisplayString.Equals(Path.GetFileName(db.ServerName + "\\" + db.DatabaseName))))
                        {
                            MetroMessage.Message(this, GuiStrings.INPUT_SOURCE_ALREADY_IN_THE_LIST, MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            return;
                        }

                        solution = AddLiveSource(db.ServerName, db.DatabaseName, db.Username, db.Password, db.ConnectionString);

                        break;
                }
                m_dataSource.Add(solution);

                // A new source is never predefined, so its configuration goes into AddedConfigs
                // right away, before any settings change.
                if(solution?.Configuration != null) 
                    AddConfiguration(solution.Configuration);

                InitDataSource();
            }
        }

        /// <summary>
        /// Clears the preview data.
        /// </summary>
        private void ClearPreviewData()
        {
            // Both the data source and the generated columns are cleared, so the next table's
            // columns are created fresh instead of mixing with the previous source's.
            gcPreview.DataSource = null;
            gvPreview.Columns.Clear();
        }

        /// <summary>
        /// Controls the on settings changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ControlOnSettingsChanged(object sender, EventArgs e)
        {
            // The source is read from the first selected grid row rather than from the sender; the
            // control in the options panel is the one AddColumnInPanel docked for that selection.
            var currentSelectedRows = gvMain.GetSelectedRows();
            if (currentSelectedRows.Length < 1)
                return;

            if (!(gvMain.GetRow(currentSelectedRows[0]) is ImportSourceInformation solution))
                return;

            if (solution?.Control == null)
                return;

            // The control's current configuration is copied back to the source before the preview
            // is rebuilt from it.
            solution.Configuration = solution.Control.Configuration;

            ShowPreview(solution);

            // Predefined sources, loaded through InitializeConfigs, record the change in
            // UpdateConfigs; sources added by the user replace their entry in AddedConfigs.
            if (solution.Predefined)
            {
                UpdateConfiguration(solution.Configuration);
            }
            else
            {
                AddConfiguration(solution.Configuration);
            }
        }

        /// <summary>
        /// Gvs the main custom draw cell.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RowCellCustomDrawEventArgs"/> instance containing the event data.</param>
        private void GvMain_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Only the display-string column gets an icon.
            if (e.Column.Name.Equals(colFileName.Name))
            {
                if (e.Cell is GridCellInfo info)
                {
                    if (info.ViewInfo is TextEditViewInfo teView)
                    {
                        var row = gvMain.GetRow(e.RowHandle) as ImportSourceInformation;
                        if (row != null)
                        {
                            // The key is the source's extension, such as csv or db, matching the
                            // keys InitializeImages adds from the import helper table; m_images is
                            // only filled once Load has run InitializeImages.
                            var img = m_images.Images[row.Extension];
                            teView.ContextImage = img;
                        }
                        // The view info is recalculated so the text leaves room for the new image
                        // before the cell is drawn.
                        teView.CalcViewInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Gvs the main selection changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.Data.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void GvMain_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // Multi-select is on, so only the first selected row drives the options panel and the
            // preview.
            var currentSelectedRows = gvMain.GetSelectedRows();
            if (currentSelectedRows.Length < 1)
                return;

            if (!(gvMain.GetRow(currentSelectedRows[0]) is ImportSourceInformation model))
                return;

            // The settings control is shown, then the data read through it fills the preview, and
            // the row is kept in m_lastSelected.
            AddColumnInPanel(model);
            ShowPreview(model);
            m_lastSelected = model;
        }

        /// <summary>
        /// Initializes the data source.
        /// </summary>
        private void InitDataSource()
        {
            // Clearing the source first makes the grid rebind to the list's current contents,
            // since the same list instance is assigned again.
            gcMain.DataSource = null;
            gcMain.DataSource = m_dataSource;
        }

        /// <summary>
        /// Initializes the events.
        /// </summary>
        private void InitializeEvents()
        {
            // Handlers are attached once, from the constructor; image setup waits for Load.
            btnAdd.Click += (sender, args) => AddSource();
            btnRemove.Click += (sender, args) => RemoveSource();
            gvMain.SelectionChanged += GvMain_SelectionChanged;
            gvMain.CustomDrawCell += GvMain_CustomDrawCell;

            Load += (sender, args) => LoadedControl();
        }

        /// <summary>
        /// Initializes the images.
        /// </summary>
        private void InitializeImages()
        {
            // The image size follows the small table icon, and each import helper's icon is stored
            // under its extension key, the same key AddFileSource and AddLiveSource put in
            // Extension.
            m_images = new ImageCollection();
            m_images.Clear();
            var image = Icons.Table.Small();
            m_images.ImageSize = new Size(image.Width, image.Height);

            foreach (var data in CoreHelper.ImportFileHelper)
            {
                var key = data.Key;
                m_images.AddImage(data.Value.Icon, key);
            }
        }

        /// <summary>
        /// Loadeds the control.
        /// </summary>
        private void LoadedControl()
        {
            StartupPage();
            InitializeImages();
        }

        /// <summary>
        /// Removes the configuration.
        /// </summary>
        /// <param name="rowData">The row data.</param>
        private void RemoveConfiguration(ImportSourceInformation rowData)
        {
            // Database configurations are matched with Equals against database entries in
            // AddedConfigs; file configurations are matched by equal ImportFile.
            Engine.Configuration.ImportConfiguration match = null;
            var conf = rowData.Configuration;
            if (conf is DatabaseImportConfiguration dbImport)
            {
                match = AddedConfigs.FirstOrDefault(x => (x as DatabaseImportConfiguration)?.Equals(dbImport) == true);
            }
            else
            {
                match = AddedConfigs.FirstOrDefault(x => x.ImportFile != null && x.ImportFile.Equals(rowData.Configuration.ImportFile));
            }

            // A source added in this session is simply dropped from AddedConfigs, so adding and
            // then removing leaves no trace. Any other source, such as one loaded by
            // InitializeConfigs, is queued in RemovedConfigs.
            if (match == null)
            {
                RemovedConfigs.Add(rowData.Configuration);
            }
            else
            {
                AddedConfigs.Remove(match);
            }
        }

        /// <summary>
        /// Removes the source.
        /// </summary>
        private void RemoveSource()
        {
            // With nothing selected, the user is told and nothing changes.
            var selectedRow = gvMain.GetSelectedRows();
            if (selectedRow.Length == 0)
            {
                MetroMessage.Message(this, GuiStrings.NO_ITEMS_SELECTED_TO_REMOVE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // All selected handles are resolved to row objects with ToList before any source is
            // removed from the backing list.
            foreach (var row in selectedRow.Select(h => gvMain.GetRow(h)).ToList())
                if (row is ImportSourceInformation model)
                {
                    RemoveConfiguration(model);
                    // The preview and the options panel are cleared for each removed source, so
                    // nothing from a deleted row stays on screen.
                    ClearPreviewData();
                    pnlOptions.Controls.Clear();
                    m_dataSource.Remove(model);
                }

            // One rebind after all removals refreshes the grid.
            InitDataSource();
        }

        /// <summary>
        /// Sets the icons.
        /// </summary>
        private void SetIcons()
        {
            btnAdd.Image = Icons.Library.Large();
            btnRemove.Image = Icons.Delete.Large();
        }
        


        /// <summary>
        /// Shows the preview.
        /// </summary>
        /// <param name="model">The model.</param>
        private void ShowPreview(ImportSourceInformation model)
        {
            // Ensures m_importData is non-null; AddPreviewData then replaces it with the read
            // result.
            if (m_importData == null)
            {
                m_importData = new ImportData();
            }

            // A new table is built for every preview and bound only after it is filled.
            m_importDataDataGridView = new DataTable();
            ClearPreviewData();
            AddPreviewData(model);

            // Without headers no columns can be made, so the preview stays empty.
            if (m_importDataDataGridView.Columns.Count != 0 || m_importData.Headers.Count == 0)
                return;
            foreach (var s in m_importData.Headers)
            {
                // A null header stops the preview with a message and leaves the grid cleared.
                if (s == null)
                {
                    MetroMessage.Info(this, GuiStrings.InvalidHeaderSettings);
                    return;
                }

                // Repeated header names create only one column, so headers Id, Name, Id give two
                // columns.
                if (!m_importDataDataGridView.Columns.Contains(s))
                {
                    m_importDataDataGridView.Columns.Add(s);
                }
            }

            foreach (var item in m_importData.DataRows)
            {
                // Rows with more values than columns are dropped: with the two columns above, a
                // three-value row is skipped, while a shorter row is added with its remaining
                // cells at their default.
                if (item.ToArray().Length <= m_importDataDataGridView.Columns.Count)
                    m_importDataDataGridView.Rows.Add(item.ToArray());
            }

            // Columns are cleared and the source reset so the grid generates its columns from this
            // table's headers.
            gvPreview.Columns.Clear();
            gcPreview.DataSource = null;
            gcPreview.DataSource = m_importDataDataGridView;
        }

        /// <summary>
        /// Startups the page.
        /// </summary>
        private void StartupPage()
        {
            // The flat button style is applied when Load fires, not in the constructor.
            btnAdd.ButtonStyle = BorderStyles.UltraFlat;
            btnRemove.ButtonStyle = BorderStyles.UltraFlat;
        }

        /// <summary>
        /// Updates the configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        private void UpdateConfiguration(Engine.Configuration.ImportConfiguration configuration)
        {
            if (UpdateConfigs == null)
                UpdateConfigs = new List<Engine.Configuration.ImportConfiguration>();

            // An entry matches only when both share a non-null ImportFile. An entry whose
            // ImportFile is null never matches, so such configurations are appended rather than
            // replaced.
            var match = UpdateConfigs.FirstOrDefault(x => x != null && x.ImportFile?.Equals(configuration?.ImportFile) == true);

            // A matching entry is replaced by the new object, which goes to the end of the list.
            if (match == null) 
            {
                UpdateConfigs.Add(configuration);
            }
            else
            {
                UpdateConfigs.Remove(match);
                UpdateConfigs.Add(configuration);
            }
        }

    #endregion
    
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer component container is disposed here; the base call disposes the
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lciMain = new DevExpress.XtraLayout.LayoutControl();
            this.groupTitle1 = new SelsaRen.Common.UI.Controls.GroupTitle();
            this.pcMain = new DevExpress.XtraEditors.PanelControl();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.gcMain = new DevExpress.XtraGrid.GridControl();
            this.gvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFileName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.scContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.pnlOptions = new DevExpress.XtraEditors.XtraScrollableControl();
            this.gcPreview = new DevExpress.XtraGrid.GridControl();
            this.gvPreview = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciNavFrame = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciGrid = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.riCellValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMain)).BeginInit();
            this.lciMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcMain)).BeginInit();
            this.pcMain.SuspendLayout();
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scContainer)).BeginInit();
            this.scContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNavFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riCellValue)).BeginInit();
            this.SuspendLayout();
            // 
            // lciMain
            // 
            this.lciMain.Controls.Add(this.groupTitle1);
            this.lciMain.Controls.Add(this.pcMain);
            this.lciMain.Controls.Add(this.scContainer);
            this.lciMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lciMain.Location = new System.Drawing.Point(0, 0);
            this.lciMain.Name = "lciMain";
            this.lciMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1241, 355, 650, 400);
            this.lciMain.Root = this.Root;
            this.lciMain.Size = new System.Drawing.Size(960, 647);
            this.lciMain.TabIndex = 0;
            this.lciMain.Text = "layoutControl1";
            // 
            // groupTitle1
            // 
            this.groupTitle1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupTitle1.BottomSpacing = true;
            this.groupTitle1.Image = null;
            this.groupTitle1.Location = new System.Drawing.Point(2, 2);
            this.groupTitle1.Name = "groupTitle1";
            this.groupTitle1.Size = new System.Drawing.Size(956, 33);
            this.groupTitle1.TabIndex = 8;
            this.groupTitle1.Title = "Input source";
            this.groupTitle1.TopSpacing = false;
            // 
            // pcMain
            // 
            this.pcMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pcMain.Controls.Add(this.tlpMain);
            this.pcMain.Location = new System.Drawing.Point(2, 37);
            this.pcMain.Margin = new System.Windows.Forms.Padding(0);
            this.pcMain.Name = "pcMain";
            this.pcMain.Size = new System.Drawing.Size(296, 606);
            this.pcMain.TabIndex = 7;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.btnAdd, 0, 0);
            this.tlpMain.Controls.Add(this.gcMain, 0, 1);
            this.tlpMain.Controls.Add(this.btnRemove, 1, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Size = new System.Drawing.Size(296, 606);
            this.tlpMain.TabIndex = 6;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(0, 0);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(40, 36);
            this.btnAdd.TabIndex = 4;
            // 
            // gcMain
            // 
            this.tlpMain.SetColumnSpan(this.gcMain, 3);
            this.gcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcMain.Location = new System.Drawing.Point(0, 44);
            this.gcMain.MainView = this.gvMain;
            this.gcMain.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.gcMain.Name = "gcMain";
            this.gcMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riCellValue});
            this.gcMain.Size = new System.Drawing.Size(296, 562);
            this.gcMain.TabIndex = 1;
            this.gcMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMain});
            // 
            // gvMain
            // 
            this.gvMain.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFileName});
            this.gvMain.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gvMain.GridControl = this.gcMain;
            this.gvMain.GroupFormat = "{1}";
            this.gvMain.Name = "gvMain";
            this.gvMain.OptionsCustomization.AllowColumnMoving = false;
            this.gvMain.OptionsFind.ShowCloseButton = false;
            this.gvMain.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gvMain.OptionsSelection.CheckBoxSelectorColumnWidth = 25;
            this.gvMain.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvMain.OptionsSelection.MultiSelect = true;
            this.gvMain.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DevExpress.Utils.DefaultBoolean.True;
            this.gvMain.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DevExpress.Utils.DefaultBoolean.True;
            this.gvMain.OptionsView.BestFitMode = DevExpress.XtraGrid.Views.Grid.GridBestFitMode.Full;
            this.gvMain.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gvMain.OptionsView.ShowColumnHeaders = false;
            this.gvMain.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gvMain.OptionsView.ShowGroupPanel = false;
            this.gvMain.OptionsView.ShowIndicator = false;
            // 
            // colFileName
            // 
            this.colFileName.Caption = "DisplayString";
            this.colFileName.ColumnEdit = this.riCellValue;
            this.colFileName.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colFileName.FieldName = "DisplayString";
            this.colFileName.MinWidth = 75;
            this.colFileName.Name = "colFileName";
            this.colFileName.OptionsColumn.AllowEdit = false;
            this.colFileName.Visible = true;
            this.colFileName.VisibleIndex = 0;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(46, 0);
            this.btnRemove.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(40, 36);
            this.btnRemove.TabIndex = 5;
            // 
            // scContainer
            // 
            this.scContainer.Horizontal = false;
            this.scContainer.Location = new System.Drawing.Point(302, 39);
            this.scContainer.Margin = new System.Windows.Forms.Padding(0);
            this.scContainer.Name = "scContainer";
            // 
            // scContainer.Panel1
            // 
            this.scContainer.Panel1.AutoScroll = true;
            this.scContainer.Panel1.Controls.Add(this.pnlOptions);
            this.scContainer.Panel1.Text = "Panel1";
            // 
            // scContainer.Panel2
            // 
            this.scContainer.Panel2.AutoScroll = true;
            this.scContainer.Panel2.Controls.Add(this.gcPreview);
            this.scContainer.Panel2.MinSize = 100;
            this.scContainer.Panel2.Text = "Panel2";
            this.scContainer.Size = new System.Drawing.Size(658, 604);
            this.scContainer.SplitterPosition = 362;
            this.scContainer.TabIndex = 6;
            // 
            // pnlOptions
            // 
            this.pnlOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOptions.Location = new System.Drawing.Point(0, 0);
            this.pnlOptions.Margin = new System.Windows.Forms.Padding(0);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new System.Drawing.Size(658, 362);
            this.pnlOptions.TabIndex = 0;
            // 
            // gcPreview
            // 
            this.gcPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcPreview.Location = new System.Drawing.Point(0, 0);
            this.gcPreview.MainView = this.gvPreview;
            this.gcPreview.Margin = new System.Windows.Forms.Padding(0);
            this.gcPreview.Name = "gcPreview";
            this.gcPreview.Size = new System.Drawing.Size(658, 237);
            this.gcPreview.TabIndex = 0;
            this.gcPreview.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvPreview});
            // 
            // gvPreview
            // 
            this.gvPreview.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gvPreview.GridControl = this.gcPreview;
            this.gvPreview.Name = "gvPreview";
            this.gvPreview.OptionsBehavior.Editable = false;
            this.gvPreview.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.EditFormInplaceHideCurrentRow;
            this.gvPreview.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvPreview.OptionsSelection.UseIndicatorForSelection = false;
            this.gvPreview.OptionsView.ColumnAutoWidth = false;
            this.gvPreview.OptionsView.ShowGroupPanel = false;
            this.gvPreview.OptionsView.ShowIndicator = false;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciNavFrame,
            this.lciGrid,
            this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 2);
            this.Root.Size = new System.Drawing.Size(960, 647);
            this.Root.TextVisible = false;
            // 
            // lciNavFrame
            // 
            this.lciNavFrame.Control = this.scContainer;
            this.lciNavFrame.Location = new System.Drawing.Point(300, 37);
            this.lciNavFrame.Name = "lciNavFrame";
            this.lciNavFrame.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 0, 2, 2);
            this.lciNavFrame.Size = new System.Drawing.Size(660, 608);
            this.lciNavFrame.TextSize = new System.Drawing.Size(0, 0);
            this.lciNavFrame.TextVisible = false;
            // 
            // lciGrid
            // 
            this.lciGrid.Control = this.pcMain;
            this.lciGrid.Location = new System.Drawing.Point(0, 37);
            this.lciGrid.MinSize = new System.Drawing.Size(5, 5);
            this.lciGrid.Name = "lciGrid";
            this.lciGrid.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 0, 2);
            this.lciGrid.Size = new System.Drawing.Size(300, 608);
            this.lciGrid.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lciGrid.TextSize = new System.Drawing.Size(0, 0);
            this.lciGrid.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.groupTitle1;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(960, 37);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // riCellValue
            // 
            this.riCellValue.AutoHeight = false;
            this.riCellValue.Name = "riCellValue";
            // 
            // ImportFormats
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lciMain);
            this.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
            this.Name = "ImportFormats";
            this.Size = new System.Drawing.Size(960, 647);
            ((System.ComponentModel.ISupportInitialize)(this.lciMain)).EndInit();
            this.lciMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcMain)).EndInit();
            this.pcMain.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scContainer)).EndInit();
            this.scContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNavFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riCellValue)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl lciMain;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        /// <summary>
        /// Source list grid bound to m_dataSource; its single column shows DisplayString with an
        /// extension icon.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gcMain;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMain;
        private DevExpress.XtraEditors.SimpleButton btnRemove;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SplitContainerControl scContainer;
        private DevExpress.XtraLayout.LayoutControlItem lciNavFrame;
        /// <summary>
        /// Preview grid bound to the DataTable that ShowPreview builds.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gcPreview;
        private DevExpress.XtraGrid.Views.Grid.GridView gvPreview;
        private DevExpress.XtraEditors.PanelControl pcMain;
        private DevExpress.XtraLayout.LayoutControlItem lciGrid;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        /// <summary>
        /// Host for the selected source's settings control, which AddColumnInPanel replaces on each
        /// selection.
        /// </summary>
        private DevExpress.XtraEditors.XtraScrollableControl pnlOptions;
        private SelsaRen.Common.UI.Controls.GroupTitle groupTitle1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraGrid.Columns.GridColumn colFileName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit riCellValue;
    }
}
