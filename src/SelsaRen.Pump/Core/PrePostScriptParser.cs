/*
 * Checks pre- and post-processing SQL scripts by compiling them against the project's database
 * while a progress form runs, and stores the chosen scripts on an export configuration or in
 * DataImporterFactory for import. IsScriptHasErrors records the query in a field and starts the
 * progress form with Progress_StartWorkInternal as its work, which connects, compiles, copies the
 * compile text and server messages to the project and sets the error flag. The result is then read
 * from that shared state. For import, each newly added script is compiled immediately and a failed
 * check stops with a warning, while export only replaces the stored queries.
 */
using SelsaRen.Common.Db;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.Core.Helpers;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Controls.Import;
using SelsaRen.Pump.UI.Forms;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Properties;

namespace SelsaRen.Pump.Core
{
    public class PrePostScriptParser
    {
        #region Fields

        private PrePostScriptParser m_prePostScriptParser = null;
        private bool m_hasError = false;
        private CustomQuery customQuery = null;
        /// <summary>
        /// Taken from the main form once, when the parser is created, so a project opened later is
        /// not seen by this parser.
        /// </summary>
        private PumpProject Project = MainForm.Instance.Project;
        private PumpProgressForm ProgressForm = new PumpProgressForm();
        private PumpProgressInfo ProgressInfo = new PumpProgressInfo();
        private string ParsingScript = GuiStrings.ParsingScript;
        /// <summary>
        /// Text produced by the last compile; only the worker assigns it, and it is not cleared
        /// between checks.
        /// </summary>
        private string Errors;

        #endregion

        #region Ctor

        public PrePostScriptParser()
        {
            this.m_prePostScriptParser = this;
        }

        #endregion

        #region Instance property

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public PrePostScriptParser Instance
        {
            get { return m_prePostScriptParser; }
            set { m_prePostScriptParser = value; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// This property is 'true' if the pre/post queries contain errors
        /// </summary>
        public bool ScriptHasErrors { get { return m_hasError; } }

        /// <summary>
        /// Gets the current database.
        /// </summary>
        /// <value>The current database.</value>
        private Database CurrentDatabase
        {
            get
            {
                // A new Database object is built on each read of this property, with the
                // connection string taken from the project at that moment, so each check opens its
                // own connection.
                var database = new Database
                {
                    Connection = { ConnectionString = Project.DatabaseConnector.ConnectionString }
                };

                return database;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the specified query is valid or not.
        /// </summary>
        /// <param name="query">The query to compile</param>
        public bool IsScriptHasErrors(CustomQuery query)
        {
            customQuery = query;

            if (query == null)
            {
                m_hasError = false;
                return false;
            }

            try
            {
                // The worker compiles customQuery.Text, so an empty text is filled by ReadScript
                // before the progress form starts.
                if (string.IsNullOrEmpty(customQuery.Text))
                {
                    customQuery.ReadScript();
                }

                ProgressForm.StartProgressForm(true, ParsingScript, ProgressInfo, Progress_StartWorkInternal);

                // Read as soon as StartProgressForm returns: true if the worker failed or if the
                // compile produced any text at all.
                return m_hasError || !string.IsNullOrEmpty(Errors);
            }
            catch (Exception)
            {
                m_hasError = true;
                return true;
            }
        }

        /// <summary>
        /// Handles the Progress_StartWorkInternal event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Progress_StartWorkInternal(object sender, EventArgs e)
        {
            ProgressInfo.ProgressUpdate.StartStep(0);

            try
            {
                // Cleared first, so a run that fails before compiling leaves the project with no
                // script errors rather than those of an earlier run.
                Project.ScriptErrors = string.Empty;

                Database database = CurrentDatabase;
                database.Connect();

                Errors = database.CompileScript(customQuery.Text);

                // The server messages are taken before the connection is closed and are published
                // only after closing succeeds, together with the compile text.
                List<ServerMessageBase> serverMessages = database.SQLServerMessages;

                database.CloseConnection();

                Project.ScriptErrors = Errors;
                Project.ScriptErrorMessages = serverMessages;

                // The flag only reports that the run itself worked; compile problems are carried
                // by Errors.
                m_hasError = false;
            }
            catch (ThreadAbortException)
            {
                m_hasError = true;
            }
            catch (Exception)
            {
                m_hasError = true;
            }
        }

        /// <summary>
        /// Method that add pre or post query while in export action
        /// </summary>
        /// <param name="configuration">Export configuration</param>
        /// <param name="script">Pre/Post processing script</param>
        public void AddExportPrePostQuery(ExportConfiguration configuration, PrePostProcessingScript script)
        {
            // Each query list ends with at most one entry: the new script if one is given,
            // otherwise none. For example, PreQueries [A, B] with PreScript C becomes [C], and
            // with no PreScript becomes [].
            if (script.PreScript != null)
            {
                if (configuration.PreQueries.Count != 0)
                    configuration.PreQueries.Clear();

                configuration.PreQueries.Add(script.PreScript);
            }
            if (script.PreScript == null && configuration.PreQueries.Count != 0)
            {
                configuration.PreQueries.Clear();
            }

            if (script.PostScript != null)
            {
                if (configuration.PostQueries.Count != 0)
                    configuration.PostQueries.Clear();

                configuration.PostQueries.Add(script.PostScript);
            }
            if (script.PostScript == null && configuration.PostQueries.Count != 0)
            {
                configuration.PostQueries.Clear();
            }

            Project.ExportConfiguration = configuration;
        }

        /// <summary>
        /// Method that add pre or post query while in import action
        /// </summary>
        /// <param name="script">Pre/Post processing script</param>
        public void AddImportPrePostQuery(PrePostProcessingScript script)
        {
            if (script.PreScript != null)
            {
                // The script is added before it is checked, and this method does not remove it
                // when the check fails.
                DataImporterFactory.AddPreQuery(script.PreScript);

                if (IsScriptHasErrors(DataImporterFactory.PreImportQueries))
                {
                    MetroMessage.Warning(MainForm.Instance, GuiStrings.PreScriptHasErrors, MessageBoxButtons.OK);
                    // Returning here skips the post script entirely, so an existing post query is
                    // neither replaced nor removed.
                    return;
                }
            }
            if (script.PreScript == null)
            {
                DataImporterFactory.RemovePreQuery();
            }

            if (script.PostScript != null)
            {
                DataImporterFactory.AddPostQuery(script.PostScript);

                if (IsScriptHasErrors(DataImporterFactory.PostImportQueries))
                {
                    MetroMessage.Warning(MainForm.Instance, GuiStrings.PostScriptHasErrors, MessageBoxButtons.OK);
                    return;
                }
            }
            if (script.PostScript == null)
            {
                DataImporterFactory.RemovePostQuery();
            }
        }

        #endregion
    }
}
