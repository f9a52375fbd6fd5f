/*
 * Holds the settings of one data pump project, either an export or an import, and writes them to
 * and reads them from an XML project file. Saving goes SaveProject, then Save, then DoSave, then
 * FillProjectDocument, which writes a login node and then an export or import node under one root
 * element. Loading goes DoLoad, then the parameterless ReadProjectDocument, then ReadLoginInfo and
 * ReadProjectInfo, which rebuild the connection, the export configuration and checked columns, or
 * the import configurations. Pre and post queries go to the export configuration when one exists
 * and otherwise to the static DataImporterFactory lists. The class also builds the list of checked
 * target databases and opens generated scripts in the chosen editor.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Generic;
using SelsaRen.Common.Misc;
using SelsaRen.Common.Scripting;
using SelsaRen.Common.Db;
using SelsaRen.Common.Editor;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Export;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Controls;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Pump.UI.Controls.Grid;

namespace SelsaRen.Pump.Core
{
    public class PumpProject : SelsaRen.Common.Misc.Project
    {
        /// <summary>
        /// Static, so every PumpProject instance reads and writes the same state through the State
        /// property.
        /// </summary>
        static ProjectState m_state;
        /// <summary>
        /// Name of the project's root XML element, built in the constructor from the product name
        /// and read by m_xmlRoot.
        /// </summary>
        private string m_rootXmlName;
        private string m_consoleOutputPath;
        /// <summary>
        /// One list object that the ExecutionList getter refills on every read, so a reference
        /// taken earlier sees the newest contents.
        /// </summary>
        private DeploymentDatabaseList m_executionList = new DeploymentDatabaseList();
        /// <summary>
        /// Backing document for both loading and saving; DoLoad replaces its contents and clears it
        /// when loading fails.
        /// </summary>
        private XmlDocument m_xmlDoc = new XmlDocument();

        public enum ExportPumpProgressActions
        {
            CreatingFile,
            ExportingTable,
            CancelOnError
        }

        public List<string> CheckedExportColumns { get; set; } = new List<string>();

        public DatabaseConnector DatabaseConnector { get; set; } = new DatabaseConnector();

        public ScriptFileList ExecuteScripts { get; set; } = new ScriptFileList();

        public bool ExportAllRows { get; set; } = true;

        public ExportFileFormat ExportFileFormat { get; set; } = ExportFileFormat.None;

        public bool IsSingleTransaction { get; set; } = true;

        public ProjectOptions Options { get; set; } = new ProjectOptions();

        public string ScriptErrors { get; set; } = string.Empty;

        public DeploymentDatabaseList SelectedDatabaseList { get; set; } = new DeploymentDatabaseList();

        public DeploymentDatabaseListSet SelectedDatabaseListSet { get; set; } = new DeploymentDatabaseListSet();

        /// <summary>
        /// Import configurations start as an empty ObservableCollection, so GetImportConfiguration
        /// can add to it while a file is read.
        /// </summary>
        public PumpProject()
        {
            ProjectConfig = new ProjectConfiguration
            {
                ImportConfig = new System.Collections.ObjectModel.ObservableCollection<ImportConfiguration>()
            };
            // Spaces are removed and the text is XML-encoded so it is a valid element name; a
            // product name "My App" gives "MyAppProject".
            m_rootXmlName = XmlConvert.EncodeName((
                ProductInfo.Instance.ProductName + "Project").Replace(" ", string.Empty));

            AppliedTables = new HashSet<string>();
            AppliedViews = new HashSet<string>();
        }

        public string ConsoleOutputPath
        {
            // Lazily picks the default folder, the working directory plus "\Export", and creates
            // the folder on every read if it is missing, so callers can write into it right away.
            get
            {
                if (string.IsNullOrEmpty(m_consoleOutputPath))
                {
                    m_consoleOutputPath = GetDefaultWorkingDirectory() + @"\Export";
                }

                if (!Directory.Exists(m_consoleOutputPath))
                {
                    Directory.CreateDirectory(m_consoleOutputPath);
                }

                return m_consoleOutputPath;
            }
            set
            {
                m_consoleOutputPath = value;
            }
        }

        // Shared props
        public long PreProcessRowCount { get; set; }

        public long PostProcessRowCount { get; set; }

        public HashSet<string> AppliedTables { get; set; }

        public HashSet<string> AppliedViews { get; set; }

        public override string CurrentExt
        {
            get { return "axpp"; }
        }

        public bool DisableConstrains { get; set; }

        public bool DisableDeleteTriggers { get; set; }

        public bool DisableInsertTriggers { get; set; }

        public bool DisableUpdateTriggers { get; set; }

        /// <summary>
        /// Each read rebuilds the list from the checked databases of SelectedDatabaseListSet, so it
        /// always matches the current check marks.
        /// </summary>
        public DeploymentDatabaseList ExecutionList
        {
            get
            {
                createExecutionList();
                return m_executionList;
            }
        }

        // Export props
        public ExportConfiguration ExportConfiguration { get; set; }

        public List<ITableInfo> ExportedTables { get; set; }

        public bool ExportFiltered { get; set; }

        public string ExportFilteredQuery { get; set; }

        public int ExportFromRow { get; set; }

        public EventHandler<ExportProgressEventArgs> ExportProgressListener { get; set; }

        public int ExportToRow { get; set; }

        public override string Filter
        {
            get { return GuiStrings.PROJECT_FILE_FILTER; }
        }

        // Import props
        public List<ITableInfo> ImportedTables { get; set; }

        /// <summary>
        /// True for any format other than ExportFileFormat.None, which is the initial value.
        /// </summary>
        public bool IsExportFileFormatSelected
        {
            get
            {
                return !ExportFileFormat.Equals(ExportFileFormat.None);
            }
        }

        /// <summary>
        /// Finds the element named m_rootXmlName as a direct child of the document. If the document
        /// already has some other root, the element is created under that root; if the document is
        /// empty, it becomes the root. Each read can therefore add the element, but only the first
        /// read after a load or a clear does so.
        /// </summary>
        private XmlElement m_xmlRoot
        {
            get
            {
                XmlElement ret = m_xmlDoc[m_rootXmlName];
                if (ret != null)
                    return ret;

                if (m_xmlDoc.DocumentElement != null)
                {
                    m_xmlDoc.DocumentElement.AppendChild(m_xmlDoc.CreateElement(m_rootXmlName));
                    return m_xmlDoc.DocumentElement[m_rootXmlName];
                }
                else
                {
                    m_xmlDoc.AppendChild(m_xmlDoc.CreateElement(m_rootXmlName));
                    return m_xmlDoc[m_rootXmlName];
                }
            }
        }

        public int MappedColumnsCount { get; set; }

        public double ProcessDuration { get; set; }

        public ProjectConfiguration ProjectConfig { get; set; }

        public string RealScriptFileName { get; set; }

        public List<ServerMessageBase> ScriptErrorMessages { get; set; }

        public ActionType SelectedActionType { get; set; }

        public ProjectState State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// ExportedTables has no initializer, so it must be assigned before this is called; the
        /// result is the sum of the column counts of all exported tables.
        /// </summary>
        public int CountExportedColumns()
        {
            var count = 0;
            foreach (var table in ExportedTables)
            {
                count += table.Columns.Count();
            }

            return count;
        }

        /// <summary>
        /// Same sum as CountExportedColumns over ImportedTables, which must also be assigned first.
        /// </summary>
        public int CountImportedColumns()
        {
            var count = 0;

            foreach (var table in ImportedTables)
            {
                count += table.Columns.Count();
            }

            return count;
        }

        /// <summary>
        /// Rows added to one table are the difference of its counts after and before processing;
        /// 1200 after and 1000 before gives 200.
        /// </summary>
        public long CountImportedRows(ITableInfo table)
        {
            return table.PostProcessRowCount - table.PreProcessRowCount;
        }

        /// <summary>
        /// Flattens all lists in the set into m_executionList, keeping only checked databases in
        /// list order. A database checked in two lists is added twice.
        /// </summary>
        public void createExecutionList()
        {
            m_executionList.Databases.Clear();
            foreach (var dbList in SelectedDatabaseListSet.Lists)
            {
                foreach (var db in dbList.Databases)
                {
                    if (db.Checked)
                    {
                        m_executionList.Databases.Add(db);
                    }
                }
            }
        }

        public void ExportProgressStep(int progress, string tableName, ExportPumpProgressActions action)
        {
            // Copying the delegate to a local first means a listener removed between the check and
            // the call cannot cause a null call.
            var progressListener = ExportProgressListener;
            if (progressListener != null)
            {
                progressListener(this, new ExportProgressEventArgs(progress, tableName, action));
            }
        }

        /// <summary>
        /// Setting InnerText to empty removes all child nodes of the root but keeps its attributes,
        /// so the Version and Application attributes set by DoSave survive the rebuild.
        /// </summary>
        public override void FillProjectDocument()
        {
            m_xmlRoot.InnerText = string.Empty;

            WriteLoginInfo(m_xmlRoot.AppendChild(m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.LOGIN_NODE)));

            // Only one project node is written, chosen by SelectedActionType: any value other than
            // Export is written as an import project.
            if (SelectedActionType.Equals(ActionType.Export))
            {
                WriteExportInfo(m_xmlRoot.AppendChild(m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.PROJECT_NODE)));
            }
            else
            {
                WriteImportInfo(m_xmlRoot.AppendChild(m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.PROJECT_NODE)));
            }

            m_xmlRoot.OwnerDocument.Normalize();
        }

        /// <summary>
        /// Builds a session from the connection string, using the databaseName argument when one is
        /// given and otherwise the initial catalog. An empty user ID is taken to mean integrated
        /// security.
        /// </summary>
        public void GenerationOutputTsqlCreate(string connectionString, string databaseName = null)
        {
            var connBuilder = new SqlConnectionStringBuilder(connectionString);
            var database = string.IsNullOrEmpty(databaseName) ? connBuilder.InitialCatalog : databaseName;
            var currentDatabase = new CurrentSession(
                    connBuilder.DataSource,
                    database,
                    string.IsNullOrEmpty(connBuilder.UserID),
                    connBuilder.UserID,
                    connBuilder.Password);

            // An external editor is started with the script file as its argument and the method
            // returns; a missing executable raises Win32Exception, which is reported as a missing
            // file.
            if (GuiOptions.Instance.CurrentEditorType == EditorType.NOTEPAD)
            {
                try
                {
                    System.Diagnostics.Process.Start(
                            GuiOptions.Instance.OtherEditorString, RealScriptFileName);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    MetroMessage.Info(MainForm.Instance,
                        string.Format("Cannot find file {0}", GuiOptions.Instance.OtherEditorString));
                }
                catch (InvalidOperationException invalidOpEx)
                {
                    MetroMessage.Info(MainForm.Instance, invalidOpEx.Message);
                }

                return;
            }
            // The built-in editor is shown; if it throws, the message is shown and the method
            // stops before the Management Studio step.
            if (GuiOptions.Instance.CurrentEditorType == EditorType.RICH)
            {
                try
                {
                    Editors.ShowEditor(MainForm.Instance, currentDatabase, "Editor", RealScriptFileName,
                            true, GuiOptions.Instance.CurrentEditorType,
                            GuiOptions.Instance.OtherEditorString + " " + GuiOptions.Instance.OtherEditorArguments);
                }
                catch (Exception ex)
                {
                    MetroMessage.Info(MainForm.Instance, ex.Message);
                    return;
                }
            }
            // Reached for the built-in editor after it was shown, and for every editor type other
            // than NOTEPAD and RICH. Management Studio is opened only if the check for it
            // succeeds.
            if (Ssms.CheckSsmsExists(GuiOptions.Instance.CurrentEditorType))
            {
                Ssms.OpenManagementStudio(MainForm.Instance, currentDatabase, RealScriptFileName, GuiOptions.Instance.CurrentEditorType);
            }
        }

        public override bool ReadProjectDocument(bool firstTime)
        {
            return false;
        }

        /// <summary>
        /// Shows a Save As dialog only when not silent and the project is new or forceSaveAs is
        /// set; a silent save of a new project keeps its current FileName. Returns false on cancel
        /// or on any error, and in both cases restores the old file name.
        /// </summary>
        public static bool SaveProject(IWin32Window owner, PumpProject project, bool forceSaveAs = false, bool silent = false)
        {
            var oldFileName = project.FileName;

            try
            {
                if (!silent && (project.IsNew | forceSaveAs))
                {
                    if (project.IsNew)
                    {
                        // A new project gets a suggested name from the options template before the
                        // dialog opens.
                        project.FileName = GuiOptions.RenderPreview(GuiOptions.Instance.ProjectFileTemplate);
                    }

                    var newFileName = DialogHelper.ShowSaveFileDialog(owner, "Save as",
                        project.Filter, project.FileName, GuiOptions.Instance.LastOpenedProjectFolder);

                    if (string.IsNullOrEmpty(newFileName))
                    {
                        project.FileName = oldFileName;
                        return false; // User canceled
                    }

                    project.FileName = newFileName;
                }

                // The extension is appended only when "axpp" appears nowhere in the name, so
                // "data.xml" becomes "data.xml.axpp" while "axpp_data.xml" is kept as it is.
                if (!project.FileName.Contains("axpp"))
                {
                    project.FileName = project.FileName + ".axpp";
                }

                project.Save(project.FileName);

                // After a successful save the file goes to the front of the recent list, which the
                // main form then shows as a button, and the options are saved with the new last
                // saved path.
                GuiOptions.Instance.AddToRecentList(project.FileName);
                MainForm.Instance.AddRecentToButton(GuiOptions.Instance.RecentProjects.First());

                GuiOptions.Instance.LastSavedPath = project.FileName;
                GuiOptions.Instance.SaveOptions();
                return true;
            }
            catch (Exception e)
            {
                project.FileName = oldFileName;

                MetroMessage.Exception(owner, e);
                return false;
            }
        }

        /// <summary>
        /// A missing file returns false without an error. Parse or read errors are logged, the
        /// document is cleared so the next m_xmlRoot read starts fresh, and false is returned.
        /// </summary>
        protected override bool DoLoad(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    return false;
                }

                // The whole file is read as text and parsed in memory, and the rest of the reading
                // works on m_xmlDoc.
                m_xmlDoc.LoadXml(File.ReadAllText(fileName));

                // Calls the private parameterless reader, not the public override that takes
                // firstTime.
                if (!ReadProjectDocument())
                {
                    return false;
                }

                FileName = FileName;
                IsNew = false;
                IsDirty = false;
                return true;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                m_xmlDoc.RemoveAll();
                return false;
            }
        }

        /// <summary>
        /// Creates the target folder if needed, stamps the root with version and product name,
        /// rebuilds the content, and then writes indented XML as UTF-16. FileName becomes the full
        /// path.
        /// </summary>
        protected override void DoSave(string fileName)
        {
            FileInfo pi = new FileInfo(fileName);
            if (!pi.Directory.Exists)
                pi.Directory.Create();

            var fileNamePath = pi.FullName;
            m_xmlRoot.SetAttribute("Version", ProductInfo.Instance.Version.ToString());
            m_xmlRoot.SetAttribute("Application", ProductInfo.Instance.ProductName);
            FillProjectDocument();
            File.WriteAllText(fileNamePath, StrUtils.GetFormattedXml(m_xmlDoc), Encoding.Unicode);
            FileName = fileNamePath;
            IsNew = false;
            IsDirty = false;
        }

        /// <summary>
        /// Uses the user's Documents folder plus "SelsaRen\SelsaRen Pump" and creates it if needed;
        /// any exception, such as an access error, falls back to the process's current directory.
        /// </summary>
        internal static string GetDefaultWorkingDirectory()
        {
            try
            {
                var appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                     @"SelsaRen\SelsaRen Pump");

                if (!Directory.Exists(appData))
                {
                    Directory.CreateDirectory(appData);
                }

                return appData;
            }
            catch (Exception)
            {
                return Environment.CurrentDirectory;
            }
        }

        /// <summary>
        /// Returns a deep copy with the target table removed, which gives the general form of a
        /// per-table configuration that is kept once per import file.
        /// </summary>
        private ImportConfiguration GeneralConfiguration(ImportConfiguration config)
        {
            var conf = config.DeepClone();
            conf.TargetTable = null;
            conf.TargetTableName = null;

            return conf;
        }

        /// <summary>
        /// Reads one saved import configuration. The file extension picks the configuration type
        /// from CoreHelper.ImportFileHelper: "orders.csv" gives "csv", and an empty file name gives
        /// "db". The matching type is created and fills itself from the node.
        /// </summary>
        private void GetImportConfiguration(XmlNode importConfiguration)
        {
            Enum.TryParse(importConfiguration.SelectSingleNode(XmlStrings.IMPORT_MODE_NODE).InnerText, out ImportMode importMode);

            var importFileNode = importConfiguration.SelectSingleNode(XmlStrings.IMPORT_FILE_NODE);
            var importFileExt = string.IsNullOrEmpty(importFileNode.InnerText) ? "db" :
                Path.GetExtension(importFileNode.InnerText)?.Replace(".", "");

            var ing = CoreHelper.ImportFileHelper[importFileExt];
            var config = Activator.CreateInstance(ing.Configuration) as ImportConfiguration;

            config.ReadXml(importConfiguration);

            // A configuration without a target table is a general one and only goes into
            // ImportConfig.
            if (string.IsNullOrEmpty(config.TargetTableName))
            {
                ProjectConfig.ImportConfig.Add(config);
                return;
            }
            else
            {
                // For a per-table configuration, a general copy is added only if no configuration
                // for the same import file exists yet, so several tables from one file give one
                // general entry.
                var conf = GeneralConfiguration(config);
                if (ProjectConfig.ImportConfig.FirstOrDefault(x => x.ImportFile.Equals(conf.ImportFile)) == null)
                {
                    ProjectConfig.ImportConfig.Add(conf);
                }
            }

            // The target table is matched by qualified name against the tables of the current
            // connector, so ReadLoginInfo must run first; with no match it stays null.
            if (config.TargetTable == null && DatabaseConnector != null)
            {
                config.TargetTable = DatabaseConnector.Tables.
                    FirstOrDefault(x => x.QualifiedName.Equals(config.TargetTableName));
            }

            // Per-table configurations make up ImportExecution, which WriteImportInfo writes
            // before the general ones.
            ProjectConfig.ImportExecution.Add(config);
        }

        /// <summary>
        /// Empty query elements are skipped. Queries go to ExportConfiguration when one is set,
        /// which ReadExportInfo does before calling this, and otherwise to the static
        /// DataImporterFactory list. Each query takes the element's name as its name.
        /// </summary>
        private void GetPostQueries(XmlNode queryNode)
        {
            if (queryNode == null) return;
            foreach (XmlNode query in queryNode.SelectNodes(XmlStrings.QUERY_NODE))
            {
                if (!string.IsNullOrEmpty(query.InnerText))
                {
                    if (ExportConfiguration != null)
                        ExportConfiguration.PostQueries.Add(new CustomQuery(query.Name, query.InnerText));
                    else
                        DataImporterFactory.AddPostQuery(new CustomQuery(query.Name, query.InnerText));
                }
            }
        }

        /// <summary>
        /// Same routing as GetPostQueries, into the pre query lists.
        /// </summary>
        private void GetPreQueries(XmlNode queryNode)
        {
            if (queryNode == null) return;
            foreach (XmlNode query in queryNode.SelectNodes(XmlStrings.QUERY_NODE))
            {
                if (!string.IsNullOrEmpty(query.InnerText))
                {
                    if (ExportConfiguration != null)
                        ExportConfiguration.PreQueries.Add(new CustomQuery(query.Name, query.InnerText));
                    else
                        DataImporterFactory.AddPreQuery(new CustomQuery(query.Name, query.InnerText));
                }
            }
        }

        /// <summary>
        /// Returns null when the login node or its connection child is missing. The user name and
        /// the password flag are read only for SQL logins, and the password is decrypted only when
        /// it was stored. bool values are parsed with the invariant culture, matching the "True"
        /// and "False" text that WriteConnectionInfo writes.
        /// </summary>
        private CurrentSession ReadConnectionInfo(XmlNode loginNode)
        {
            if (loginNode == null)
                return null;
            XmlNode connValues = null;
            connValues = loginNode.SelectSingleNode(XmlStrings.LOGIN_CONNECTION_NODE);

            if (connValues == null)
                return null;

            CurrentSession session = new CurrentSession();
            session.ServerName = connValues.Attributes[XmlStrings.LOGIN_CONNECTION_SERVER_ATTRIBUTE].Value;
            session.TrustedConnection = Convert.ToBoolean(connValues.Attributes[XmlStrings.LOGIN_CONNECTION_NTAUTHENTICATION_ATTRIBUTE].Value, System.Globalization.CultureInfo.InvariantCulture);

            if (!session.TrustedConnection)
            {
                session.StoreEncryptedPassword = Convert.ToBoolean(connValues.Attributes[XmlStrings.LOGIN_CONNECTION_STOREENCRYPTEDPASSWORD_ATTRIBUTE].Value, System.Globalization.CultureInfo.InvariantCulture);
                session.Login = connValues.Attributes[XmlStrings.LOGIN_CONNECTION_USERNAME_ATTRIBUTE].Value;

                if (session.StoreEncryptedPassword)
                {
                    session.Password = Crypto2.Decrypt(connValues.Attributes[XmlStrings.LOGIN_CONNECTION_PASSWORD_ATTRIBUTE].Value);
                }
            }
            session.DatabaseName = connValues.Attributes[XmlStrings.LOGIN_CONNECTION_DATABASE_ATTRIBUTE].Value;

            return session;
        }

        /// <summary>
        /// The Format element selects the export helper, and a new instance of the same type as the
        /// helper's ExportConfig reads the saved settings. ExportFiltered is always the opposite of
        /// ExportAllRows.
        /// </summary>
        private void ReadExportInfo(XmlNode projectNode)
        {
            var config = projectNode.SelectSingleNode(XmlStrings.EXPORT_CONFIGURATION);
            if (config != null)
            {
                var format = config.SelectSingleNode("Format")?.InnerText;
                var thisType = CoreHelper.ExportFileFormatHelper[format];
                var ecf = Activator.CreateInstance(thisType.ExportConfig.GetType()) as ExportConfiguration;
                if (ecf == null) throw new NullReferenceException("Config type cannot be null");
                ecf.ReadXml(config);
                ExportConfiguration = ecf;
                ExportAllRows = ecf.ExportAllRows;
                ExportFiltered = !ecf.ExportAllRows;
                ExportFileFormat = thisType.ExportFormat;
            }

            // The saved tables only fill CheckedExportColumns; at save time SetExportTables
            // rebuilds the export tables from the grid.
            var tables = projectNode.SelectSingleNode(XmlStrings.EXPORT_TABLES_INFO_NODE);
            if (tables != null)
                foreach (XmlNode node in tables.ChildNodes)
                {
                    ReadTableInfo(node);
                }

            GetPreQueries(projectNode.SelectSingleNode(XmlStrings.PRE_QUERIES_NODE));
            GetPostQueries(projectNode.SelectSingleNode(XmlStrings.POST_QUERIES_NODE));
        }

        private void ReadImportInfo(XmlNode projectNode)
        {
            foreach (XmlNode import in
                 projectNode.SelectNodes(XmlStrings.IMPORT_CONFIGURATION_NODE)
                )
            {
                GetImportConfiguration(import);
            }

            GetPreQueries(projectNode.SelectSingleNode(XmlStrings.PRE_QUERIES_NODE));
            GetPostQueries(projectNode.SelectSingleNode(XmlStrings.POST_QUERIES_NODE));
        }

        /// <summary>
        /// With no login node nothing changes, so the existing connector stays in place. Otherwise
        /// the active connection is replaced and a new connector is built from it.
        /// </summary>
        private void ReadLoginInfo(XmlNode loginNode)
        {
            if (loginNode == null) return;
            SettingsManager.ActiveConnection = new ConnectionSettings(ReadConnectionInfo(loginNode));
            DatabaseConnector = new DatabaseConnector(SettingsManager.ActiveConnection.ConnectionConfiguration);
        }

        /// <summary>
        /// Login is read before project info because import reading resolves target tables through
        /// DatabaseConnector. It always returns true; read errors surface as exceptions, which
        /// DoLoad catches.
        /// </summary>
        private bool ReadProjectDocument()
        {
            ReadLoginInfo(m_xmlRoot.SelectSingleNode(XmlStrings.LOGIN_NODE));
            ReadProjectInfo(m_xmlRoot.SelectSingleNode(XmlStrings.PROJECT_NODE));

            IsDirty = false;
            m_xmlRoot.OwnerDocument.Normalize();
            return true;
        }

        private void ReadProjectInfo(XmlNode projectNode)
        {
            if (projectNode == null) return;

            // The TYPE_NODE element must exist, since its text is read directly; any value other
            // than "Export" loads the project as an import.
            if (projectNode.SelectSingleNode(XmlStrings.TYPE_NODE).InnerText == ActionType.Export.ToString())
            {
                SelectedActionType = ActionType.Export;
                Options.SelectedActionType = ActionType.Export;
                ReadExportInfo(projectNode);
            }
            else
            {
                SelectedActionType = ActionType.Import;
                Options.SelectedActionType = ActionType.Import;
                ReadImportInfo(projectNode);
            }
        }

        /// <summary>
        /// Adds one "table.column" string per saved column, for example "dbo.Orders.Id" for table
        /// "dbo.Orders" and column "Id".
        /// </summary>
        private void ReadTableInfo(XmlNode tableInfo)
        {
            var tableName = tableInfo
                .SelectSingleNode(XmlStrings.TABLE_FULLNAME_INFO)?.InnerText;

            foreach (XmlNode column in
                tableInfo.SelectSingleNode(XmlStrings.COLUMNS_NODE).ChildNodes
                )
            {
                var columnName = column
                .SelectSingleNode(XmlStrings.COLUMN_NAME_INFO)?.InnerText;
                CheckedExportColumns.Add(tableName + "." + columnName);
            }
        }

        /// <summary>
        /// Rebuilds the export tables from the checked grid cells, each of which is one column with
        /// its table or view. The first cell of a table creates its TableInfo; later cells with the
        /// same FullName add columns to it, so checks on dbo.A.x, dbo.A.y and dbo.B.z give A with x
        /// and y, and B with z.
        /// </summary>
        private void SetExportTables()
        {
            ExportConfiguration.ClearExportedTables();
            foreach (var table in MainForm.Instance.MainGrid.CheckedObjInfo)
            {
                var newTable = !table.TableInfo.IsView ? new TableInfo(table.TableInfo.BaseTable, table.TableInfo.IsView) :
                    new TableInfo(table.TableInfo.BaseView, table.TableInfo.IsView);

                var existingTable = ExportConfiguration.ExportTables.FirstOrDefault(x => x.FullName.Equals(newTable.FullName));

                if (existingTable == null)
                {
                    newTable.AddColumn(table.ColumnInfo);
                    ExportConfiguration.AddExportTable(newTable);
                }
                else
                {
                    if (existingTable is TableInfo oldtable)
                        oldtable.AddColumn(table.ColumnInfo);
                }
            }
        }

        private void WriteColumnInfo(XmlNode xmlNode, IColumnInfo col)
        {
            var colName = xmlNode.OwnerDocument.CreateElement(XmlStrings.COLUMN_NAME_INFO);
            colName.InnerText = col.Name;

            xmlNode.AppendChild(colName);
        }

        /// <summary>
        /// Writes the server, the authentication mode, the timeouts and the database; the user name
        /// and the password flag only for SQL logins, and the password, encrypted, only when it is
        /// to be stored.
        /// </summary>
        private void WriteConnectionInfo(XmlNode loginNode, DeploymentDatabase info)
        {
            if (loginNode == null) return;
            if (info == null) return;

            XmlNode connValues = loginNode.AppendChild(
                                    m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.LOGIN_CONNECTION_NODE)
                                );

            connValues.Attributes.Append(m_xmlRoot.OwnerDocument.CreateAttribute(
                XmlStrings.LOGIN_CONNECTION_SERVER_ATTRIBUTE)).Value = info.ServerName;

            connValues.Attributes.Append(m_xmlRoot.OwnerDocument.CreateAttribute(
                XmlStrings.LOGIN_CONNECTION_NTAUTHENTICATION_ATTRIBUTE)).Value = info.TrustedConnection.ToString();

            if (!info.TrustedConnection)
            {
                connValues.Attributes.Append(m_xmlRoot.OwnerDocument.CreateAttribute(
                    XmlStrings.LOGIN_CONNECTION_STOREENCRYPTEDPASSWORD_ATTRIBUTE)).Value = info.StoreEncryptedPassword.ToString();

                connValues.Attributes.Append(m_xmlRoot.OwnerDocument.CreateAttribute(
                    XmlStrings.LOGIN_CONNECTION_USERNAME_ATTRIBUTE)).Value = info.Login;

                if (info.StoreEncryptedPassword)
                {
                    connValues.Attributes.Append(m_xmlRoot.OwnerDocument.CreateAttribute(
                            XmlStrings.LOGIN_CONNECTION_PASSWORD_ATTRIBUTE)).Value = Crypto2.Encrypt(info.Password);
                }
            }

            connValues.Attributes.Append(m_xmlRoot.OwnerDocument.CreateAttribute(
                    XmlStrings.LOGIN_EXECUTION_TIMEOUT_ATTRIBUTE)).Value = info.DatabaseInfo.ExecutionTimeout.ToString(System.Globalization.CultureInfo.InvariantCulture);

            connValues.Attributes.Append(m_xmlRoot.OwnerDocument.CreateAttribute(
                    XmlStrings.LOGIN_TIMEOUT_ATTRIBUTE)).Value = info.DatabaseInfo.Timeout.ToString(System.Globalization.CultureInfo.InvariantCulture);

            connValues.Attributes.Append(m_xmlRoot.OwnerDocument.CreateAttribute(
                XmlStrings.LOGIN_CONNECTION_DATABASE_ATTRIBUTE)).Value = info.DatabaseName;
        }

        /// <summary>
        /// Without an ExportConfiguration only the type element is written. Otherwise
        /// SetExportTables runs before the tables are written, so the file reflects the current
        /// grid checks and not the tables loaded earlier.
        /// </summary>
        private void WriteExportInfo(XmlNode projectNode)
        {
            if (projectNode == null) return;

            var actionType = m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.TYPE_NODE);
            actionType.InnerText = SelectedActionType.ToString();
            projectNode.AppendChild(actionType);

            if (ExportConfiguration != null)
            {
                var exportConf = m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.EXPORT_CONFIGURATION);
                ExportConfiguration.SaveXml(exportConf);
                projectNode.AppendChild(exportConf);

                SetExportTables();

                var tables = projectNode.AppendChild(
                               m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.EXPORT_TABLES_INFO_NODE));

                foreach (var table in ExportConfiguration.ExportTables)
                {
                    WriteTableInfo(tables.AppendChild(
                                            m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.TABLE_INFO_NODE)), table);
                }

                var preQueries = projectNode.AppendChild(
                            m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.PRE_QUERIES_NODE));
                foreach (var query in ExportConfiguration.PreQueries)
                {
                    WriteQueryInfo(preQueries, query);
                }

                var postQueries = projectNode.AppendChild(
                            m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.POST_QUERIES_NODE));
                foreach (var query in ExportConfiguration.PostQueries)
                {
                    WriteQueryInfo(postQueries, query);
                }
            }
        }

        /// <summary>
        /// When a dictionary is passed, the written configuration's import file is recorded once,
        /// so WriteImportInfo can skip general configurations whose file was already covered.
        /// </summary>
        private void WriteImportConfigToXml(XmlNode projectNode, ImportConfiguration importConfig, Dictionary<string, bool> savedConfigs = null)
        {
            if (importConfig != null)
            {
                var imp = projectNode.AppendChild(
                            m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.IMPORT_CONFIGURATION_NODE));
                importConfig.WriteToXml(imp);
                if (savedConfigs != null) if (!savedConfigs.ContainsKey(importConfig.ImportFile)) savedConfigs.Add(importConfig.ImportFile, true);
            }
        }

        /// <summary>
        /// Writes per-table configurations first, then only general ones whose file had no
        /// per-table entry. GetImportConfiguration rebuilds those general entries on load, so they
        /// are not written twice. Import queries come from the static DataImporterFactory lists.
        /// </summary>
        private void WriteImportInfo(XmlNode projectNode)
        {
            if (projectNode == null) return;

            var savedConfigs = new Dictionary<string, bool>();

            var actionType = m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.TYPE_NODE);
            actionType.InnerText = SelectedActionType.ToString();
            projectNode.AppendChild(actionType);

            foreach (var importConfig in ProjectConfig.ImportExecution)
            {
                WriteImportConfigToXml(projectNode, importConfig, savedConfigs);
            }

            foreach (var importConfig in ProjectConfig.ImportConfig.Where(x => !savedConfigs.ContainsKey(x.ImportFile)))
            {
                WriteImportConfigToXml(projectNode, importConfig);
            }

            WriteQueryInfo(projectNode.AppendChild(
                                m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.PRE_QUERIES_NODE)), DataImporterFactory.PreImportQueries);
            WriteQueryInfo(projectNode.AppendChild(
                                m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.POST_QUERIES_NODE)), DataImporterFactory.PostImportQueries);
        }

        /// <summary>
        /// The password flag is always set to true here, so a SQL login's password is always
        /// written, encrypted, in the project file.
        /// </summary>
        private void WriteLoginInfo(XmlNode loginNode)
        {
            var info = new DeploymentDatabase
            {
                ServerName = DatabaseConnector.CurrentServer,
                DatabaseName = DatabaseConnector.CurrentDatabase,
                TrustedConnection = SettingsManager.ActiveConnection.IntegratedSecurity,
                Login = SettingsManager.ActiveConnection.UserId,
                Password = SettingsManager.ActiveConnection.Password,
                StoreEncryptedPassword = true
            };

            WriteConnectionInfo(loginNode, info);
        }

        /// <summary>
        /// Only the query text is written; on load the element name becomes the query name.
        /// </summary>
        private void WriteQueryInfo(XmlNode xmlNode, CustomQuery query)
        {
            var node = xmlNode.OwnerDocument.CreateElement(XmlStrings.QUERY_NODE);
            node.InnerText = query.Text;

            xmlNode.AppendChild(node);
        }

        /// <summary>
        /// Writes the table's full name and one column element per column, in the layout
        /// ReadTableInfo reads back.
        /// </summary>
        private void WriteTableInfo(XmlNode xmlNode, ITableInfo table)
        {
            var tableName = xmlNode.OwnerDocument.CreateElement(XmlStrings.TABLE_FULLNAME_INFO);
            tableName.InnerText = table.FullName;

            xmlNode.AppendChild(tableName);

            var columns = xmlNode.AppendChild(
                   m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.COLUMNS_NODE));

            foreach (var col in table.Columns)
                WriteColumnInfo(
                    columns.AppendChild(
                        m_xmlRoot.OwnerDocument.CreateElement(XmlStrings.COLUMN_INFO_NODE)), col);
        }

        /// <summary>
        /// Data passed to ExportProgressListener by ExportProgressStep: the progress value, the
        /// table being handled and the current step.
        /// </summary>
        public class ExportProgressEventArgs : EventArgs
        {
            public ExportProgressEventArgs(int progress, string tableName, ExportPumpProgressActions action)
            {
                Progress = progress;
                TableName = tableName;
                CurrentAction = action;
            }

            public ExportPumpProgressActions CurrentAction { get; set; }

            public int Progress { get; set; }

            public string TableName { get; set; }
        }
    }
}
