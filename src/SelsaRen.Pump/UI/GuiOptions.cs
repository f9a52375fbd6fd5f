/*
 * Holds the user's window and export preferences as one shared object, serialized with
 * XmlSerializer to Options.xml under the local application data folder. Instance creates the
 * object lazily: it reads the file when one exists and otherwise uses defaults. SaveOptions writes
 * the object back and notifies telemetry listeners. Many getters repair their own values on read,
 * substituting a default path or file-name template when the stored one is empty. RenderPreview
 * expands the template tokens %Date%, %Time%, %Server% and %Database%. Reading some paths creates
 * folders on disk as a side effect.
 */
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Options;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Common.Editor;
using SelsaRen.Common.Logging;
using SelsaRen.Common.ReactiveTelemetry;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using DevExpress.LookAndFeel;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SelsaRen.Pump.UI
	{
	[Serializable]
	[Obfuscation(Exclude = true, ApplyToMembers = false)] // exclude all members by default
    public class GuiOptions : IThemeOptions, IUpdaterOptions, IEditorOptions, ITelemetryOptions
        {
        #region Constants

        [NonSerialized]
        private const string AUTOMATION_SCRIPT = "AutomationScript_%Date%_%Time%";
        private const int CURRENT_VERSION = 1;
        [NonSerialized]
        private const string PUMP_PROJECT_TEMPLATE = "Pump_project_%Date%_%Time%";
        [NonSerialized]
        private const string PUMP_SCRIPT_TEMPLATE = "Pump_script_%Date%_%Time%";

        #endregion

        #region Static fields

        /// <summary>
        /// Built during type initialization from LocalAppDataPath, so the first use of any static
        /// member of this class creates the app data folder.
        /// </summary>
        private static string OPTIONS_SAVE_FILENAME = LocalAppDataPath + "\\Options.xml";
        /// <summary>
        /// Read by the startup logger setup before any options object exists.
        /// </summary>
        public static string LogFolder = Path.Combine(LocalAppDataPath, "Log");
        [NonSerialized]
        private static GuiOptions s_instance;
        /// <summary>
        /// Per-user documents subfolder used as the default save location; the DefaultSaveLocation
        /// getter creates it on demand.
        /// </summary>
        private static string m_defaultSaveLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\ApexSQL\SelsaRen Pump";

        #endregion

        #region Fields

        /// <summary>
        /// The field initializers below run at construction, before the constructor body and before
        /// any values are filled in from a file. They therefore act as defaults for values the file
        /// does not contain.
        /// </summary>
        private string m_lastOpenedProjectFolder;
        private int m_maxRecentFiles;
        private string m_otherEditorArguments;
        private string m_otherEditorString;
        private RecentFileList m_recentProjects;
        private EditorType m_scriptEditor;
        private bool m_showPatches;
        private int m_versionFormat;
        private bool m_checkForUpdatesAtStartUp = true;
        /// <summary>
        /// The built-in export path. InitialExportFolder always returns it, while
        /// DefaultExportFolder uses it only when the user's path is empty.
        /// </summary>
        private string m_defaultExportPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SelsaRen\SelsaRen Pump\Export");
        private string m_defaultTemplate = string.Empty;
        private DeploymentDatabaseListSet m_deploymentDatabaseListSet = new DeploymentDatabaseListSet();
        /// <summary>
        /// Stores a code page number rather than an Encoding object, 65001 for UTF-8 by default, so
        /// it serializes as a plain integer.
        /// </summary>
        private int m_encoding = Encoding.UTF8.CodePage;
        private string m_exportFolder = string.Empty;
        private string m_exportPath = string.Empty;
        private string m_pathToOptionalScripts = PumpProject.GetDefaultWorkingDirectory();
        private string m_powerShellFileName = AUTOMATION_SCRIPT;
        private string m_projectFileTemplate = PUMP_PROJECT_TEMPLATE;
        private string m_pumpScriptTemplate = PUMP_SCRIPT_TEMPLATE;
        private ServerList m_serverList = new ServerList();
        /// <summary>
        /// Takes its default from Theming; SetDefaults applies a fixed name only if this value is
        /// empty.
        /// </summary>
        private string m_theme = Theming.GetDefaultTheme();
        private string m_lastSavedPath;
        #endregion

        #region Properties

        public string AuthorText { get; set; } = string.Empty;

        public bool IsDefaultPromptActionContinue { get; set; } = true;

        public bool IsPromptUserForAnAction { get; set; } = true;

        public bool IsShowNewProject { get; set; } = true;

        public bool IsSingleTransaction { get; set; } = true;

        public string LastFileNameTemplate { get; set; } = string.Empty;

        public string LastOutputType { get; set; } = string.Empty;

        public string LastSavedPath
            {
            get { return m_lastSavedPath; }
            set { m_lastSavedPath = value; }
            }

        public string LegalText { get; set; } = string.Empty;

        public string OutputType { get; set; } = GuiStrings.PUMP_SCRIPT;

        public bool TelemetryOn { get; set; } = true;

        public string InternetCheckAddress { get; set; } = "127.0.0.1";

        #endregion

        #region Constructors

        /// <summary>
        /// s_instance is assigned before SetDefaults because SetDefaults reads Instance.Theme.
        /// Without this order, Instance would find no object and start creating a second one.
        /// </summary>
        private GuiOptions()
            {
            s_instance = this;

            SetDefaults();
            }

        #endregion

        #region Properties

        public bool Author { get; set; }

        /// <summary>
        /// A null or empty name is replaced with the timestamp template on read, and the
        /// replacement is stored.
        /// </summary>
        public string AutomationScriptFileName
            {
            get
                {
                if (String.IsNullOrEmpty(m_powerShellFileName))
                    {
                    m_powerShellFileName = AUTOMATION_SCRIPT;
                    }

                return m_powerShellFileName;
                }

            set { m_powerShellFileName = value; }
            }

        public bool CheckForUpdatesAtStartup
            {
            get { return m_checkForUpdatesAtStartUp; }
            set { m_checkForUpdatesAtStartUp = value; }
            }

        public bool DateTime { get; set; }

        public string DefaultExportFolder
            {
            get
                {
                // An empty path is replaced by the built-in export path and stored, so after the
                // first read it is no longer empty.
                if (String.IsNullOrEmpty(m_exportPath))
                    {
                    m_exportPath = m_defaultExportPath;
                    }

                return m_exportPath;
                }

            set { m_exportPath = value; }
            }

        public string InitialExportFolder
            {
            get { return m_defaultExportPath; }
            }

        /// <summary>
        /// Creates the folder on every read. If creation throws, the error is logged and the
        /// current working directory is returned without changing the stored value.
        /// </summary>
        public string DefaultSaveLocation
            {
            get
                {
                string path = m_defaultSaveLocation;

                if (string.IsNullOrEmpty(path))
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\ApexSQL\SelsaRen Pump";
                try
                    {
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                    }
                catch (Exception e)
                    {
                    Logger.Exception(e);
                    path =Environment.CurrentDirectory;
                    }

                return path;
                }
            set { m_defaultSaveLocation = value; }
            }

        /// <summary>
        /// Unlike ProjectFileTemplate, this fallback is returned but not stored, so the field stays
        /// empty.
        /// </summary>
        public string DefaultTemplate
            {
            get
                {
                if (String.IsNullOrEmpty(m_defaultTemplate))
                    {
                    return "%Server%_%Database%";
                    }

                return m_defaultTemplate;
                }

            set { m_defaultTemplate = value; }
            }

        internal DeploymentDatabaseListSet DeploymentDatabaseListSet
            {
            get { return m_deploymentDatabaseListSet; }
            set { m_deploymentDatabaseListSet = value; }
            }

        public bool DisableConstrains { get; set; }

        public bool DisableDeleteTriggers { get; set; }

        public bool DisableInsertTriggers { get; set; }

        public bool DisableUpdateTriggers { get; set; }

        /// <summary>
        /// Falls back to the project's default working directory on every read while the stored
        /// value is empty.
        /// </summary>
        public string ExportFolder
            {
            get
                {
                if (String.IsNullOrEmpty(m_exportFolder))
                    {
                    return PumpProject.GetDefaultWorkingDirectory();
                    }

                return m_exportFolder;
                }

            set { m_exportFolder = value; }
            }

        public bool Header { get; set; }

        /// <summary>
        /// Created on first read: loaded from OPTIONS_SAVE_FILENAME when that file exists,
        /// otherwise built with defaults. CreateFromFile also falls back to defaults when reading
        /// fails.
        /// </summary>
        public static GuiOptions Instance
            {
            get
                {
                if (s_instance != null)
                    {
                    return s_instance;
                    }

                s_instance = !File.Exists(OPTIONS_SAVE_FILENAME) ? new GuiOptions() : CreateFromFile(OPTIONS_SAVE_FILENAME);

                return s_instance;
                }
            }

        public bool IsAbortOnFirstError { get; set; }

        public bool IsDefaultPromptActionAbort { get; set; }

        public bool IsIgnoreAllErrors { get; set; }

        public bool IsOpenProjectNone { get; set; }

        public bool IsShowLastOpenedProject { get; set; }

        /// <summary>
        /// A null value takes DefaultSaveLocation and keeps it, so a fallback to the current
        /// directory can become the remembered folder.
        /// </summary>
        public string LastOpenedProjectFolder
            {
            get
                {
                if (m_lastOpenedProjectFolder == null)
                    {
                    m_lastOpenedProjectFolder = DefaultSaveLocation;
                    }

                return m_lastOpenedProjectFolder;
                }

            set { m_lastOpenedProjectFolder = value; }
            }

        public string LastProject { get; set; }

        public bool Legal { get; set; }

        public int MaxRecentFiles
            {
            get { return m_maxRecentFiles; }
            set { m_maxRecentFiles = value; }
            }

        public string PathToOptionalScripts
            {
            get { return m_pathToOptionalScripts; }
            set { m_pathToOptionalScripts = value; }
            }

        public string DefaultProjTempalte
            {
            get { return PUMP_PROJECT_TEMPLATE; }
            }

        /// <summary>
        /// Only null triggers the fallback; an empty string is returned as is.
        /// </summary>
        public string ProjectFileTemplate
            {
            get
                {
                if (m_projectFileTemplate == null)
                    {
                    m_projectFileTemplate = PUMP_PROJECT_TEMPLATE;
                    }

                return m_projectFileTemplate;
                }

            set { m_projectFileTemplate = value; }
            }

        public int PumpEncoding
            {
            get { return m_encoding; }
            set { m_encoding = value; }
            }

        /// <summary>
        /// Same rule as ProjectFileTemplate: only null is replaced by the default template.
        /// </summary>
        public string PumpScriptTemplate
            {
            get
                {
                if (m_pumpScriptTemplate == null)
                    {
                    m_pumpScriptTemplate = PUMP_SCRIPT_TEMPLATE;
                    }

                return m_pumpScriptTemplate;
                }

            set { m_pumpScriptTemplate = value; }
            }

        /// <summary>
        /// Every read prunes entries whose files no longer exist, so each access checks the file
        /// system.
        /// </summary>
        public RecentFileList RecentProjects
            {
            get
                {
                if (m_recentProjects == null)
                    {
                    m_recentProjects = new RecentFileList();
                    }
                else
                    {
                    CheckRecentProjects(m_recentProjects);
                    }

                return m_recentProjects;
                }

            set { m_recentProjects = value; }
            }

        internal ServerList ServerList
            {
            get { return m_serverList; }
            set { m_serverList = value; }
            }

        public bool ShowPatches
            {
            get { return m_showPatches; }
            set { m_showPatches = value; }
            }

        public StartType StartType { get; set; }

        /// <summary>
        /// Creates the folder on every read if it is missing, so callers get an existing path or an
        /// exception from the directory creation.
        /// </summary>
        internal static string LocalAppDataPath
            {
            get
                {
                // Get special folder
                string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

                // SelsaRen appdata folder
                path = Path.Combine(path, "SelsaRen", "SelsaRen Pump");

                if (!Directory.Exists(path))
                    {
                    Directory.CreateDirectory(path);
                    }

                return path;
                }
            }

        public int VersionFormat
            {
            get { return m_versionFormat; }
            set { m_versionFormat = value; }
            }

        public EditorType CurrentEditorType
            {
            get { return m_scriptEditor; }
            set { m_scriptEditor = value; }
            }

        public string OtherEditorArguments
            {
            get { return m_otherEditorArguments; }
            set { m_otherEditorArguments = value; }
            }

        public string OtherEditorString
            {
            get { return m_otherEditorString; }
            set { m_otherEditorString = value; }
            }

        /// <summary>
        /// Raised only by SaveOptions, after serialization succeeds.
        /// </summary>
        public event Action TelemetryOptionsChanged;

        public string Theme
            {
            get { return m_theme; }
            set { m_theme = value; }
            }

        public bool DontShowRenewal { get; set; }

        #endregion

        #region Public methods

        public void SaveUpdaterOptions()
            {
            }

        /// <summary>
        /// Adds the file through RecentProjects, which prunes missing files first, then removes at
        /// most one entry. For example, with MaxRecentFiles at 7 and 8 entries after the add, the
        /// entry at index 7, the last one, is removed.
        /// </summary>
        public void AddToRecentList(string fileName)
            {
            // Save latest used file in settings
            LastProject = fileName;
            RecentProjects.Add(LastProject);

            if (m_recentProjects.Count > m_maxRecentFiles)
                {
                string removeFileName = m_recentProjects[m_recentProjects.Count - 1].FilePath;
                m_recentProjects.Remove(removeFileName);
                }
            }

        /// <summary>
        /// Builds a new handler owned by the main form from these options. Only
        /// IsDefaultPromptActionContinue decides the default prompt action;
        /// IsDefaultPromptActionAbort is not consulted here.
        /// </summary>
        public IErrorHandler CreateErrorHandler()
            {
            return new ErrorHandler(MainForm.Instance)
                   {
                   IgnoreAnyError = IsIgnoreAllErrors,
                   AbortOnFirstError = IsAbortOnFirstError,
                   PromptUserAction = IsDefaultPromptActionContinue ? ErrorAction.Continue : ErrorAction.Abort
                   };
            }

        /// <summary>
        /// Resets only the project file-name template; every other option keeps its value.
        /// </summary>
        public void DefaultGuiOptions()
            {
            m_projectFileTemplate = PUMP_PROJECT_TEMPLATE;
            }

        /// <summary>
        /// Reading Instance here may itself load or create the object from OPTIONS_SAVE_FILENAME.
        /// PumpCommon then deserializes its own options file into that same object. Nothing happens
        /// when that file is missing.
        /// </summary>
        public void Load()
            {
            if (File.Exists(PumpCommon.Instance.OptionsFilename))
                {
                PumpCommon.Instance.DeserializeObject(Instance, PumpCommon.Instance.OptionsFilename);
                }
            }

        /// <summary>
        /// Expands the four tokens in a template for display. %Date% becomes today's date as eight
        /// digits of year, month and day, and %Time% becomes the current time with dashes, so
        /// 21:05:07 turns into 21-05-07. Without an open project or connector, the server and
        /// database tokens become &lt;Server&gt; and &lt;Database&gt;.
        /// </summary>
        public static string RenderPreview(string text)
            {
            StringBuilder sb = new StringBuilder();

            sb.Append(text);

            sb.Replace("%Date%", System.DateTime.Today.ToString("yyyyMMdd"))
                .Replace("%Time%", System.DateTime.Now.ToString("HH-mm-ss"))
                .Replace("%Database%", MainForm.Instance.Project?.DatabaseConnector?.CurrentDatabase ?? "<Database>")
                .Replace("%Server%", MainForm.Instance.Project?.DatabaseConnector?.CurrentServer ?? "<Server>");

            return sb.ToString();
            }

        /// <summary>
        /// Ensures ProductInfo's app data folder exists, but the file itself is written to
        /// OPTIONS_SAVE_FILENAME. The writer is opened outside the try, so a failure to open the
        /// file propagates. Serialization errors are logged and skip the change notification.
        /// </summary>
        public void SaveOptions()
            {
            var folder = SelsaRen.Common.Misc.ProductInfo.Instance.ApplicationAppDataFolder;
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            using (StreamWriter streamWriter = new StreamWriter(OPTIONS_SAVE_FILENAME))
                {
                try
                    {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(GuiOptions));
                    xmlSerializer.Serialize(streamWriter, this);

                    TelemetryOptionsChanged?.Invoke();
                    }
                catch (Exception ex)
                    {
                    Logger.Exception(ex);
                    }
                }
            }

        /// <summary>
        /// Called from the constructor. It resets the start type, the recent-file limit of 7, patch
        /// display and the startup update check.
        /// </summary>
        public void SetDefaults()
            {
            // project
            StartType = StartType.NewProject;

            // Maximum recent project files
            m_maxRecentFiles = 7;

            // Set default optional path
            string strPath = Application.StartupPath;

            ShowPatches = false;

            CheckForUpdatesAtStartup = true;

            // Sets a fixed theme name only when none is set, then applies the theme to the
            // DevExpress default look and feel used by the controls.
            if (string.IsNullOrEmpty(Instance.Theme))
                {
                Instance.Theme = "Visual Studio 2013 Dark";
                }

            UserLookAndFeel.Default.SetSkinStyle(Instance.Theme);
            }

        #endregion

        #region Private methods

        /// <summary>
        /// Removes every recent entry whose file path no longer exists on disk.
        /// </summary>
        private static void CheckRecentProjects(RecentFileList recentProjects)
            {
            foreach (RecentFile item in recentProjects.GetArraySortedByPin())
                {
                if (!File.Exists(item.FilePath))
                    {
                    recentProjects.Remove(item.FilePath);
                    }
                }
            }

        /// <summary>
        /// Any read or XML error is logged and replaced by a fresh default object; the file on disk
        /// stays as it is until the next save.
        /// </summary>
        private static GuiOptions CreateFromFile(string fileName)
            {
            try
                {
                using (StreamReader streamReader = new StreamReader(fileName))
                    {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(GuiOptions));
                    return xmlSerializer.Deserialize(streamReader) as GuiOptions;
                    }
                }
            catch (Exception ex)
                {
                Logger.Exception(ex);
                return new GuiOptions();
                }
            }

        #endregion
        }
	}
