/*
 * Runs one import from a source reader into a target table, with derived classes supplying the
 * configuration and the reader. ImportAsync validates the configuration, runs the shared
 * pre-import script, moves the data, then runs the post-import script. Data goes either through a
 * bulk writer in one call or through a record writer one row at a time, the latter also whenever a
 * script file is requested. BeginImportTableDataAsync optionally creates the new table and builds
 * the writer, EndImportTableData finishes it on success, and ReleaseImportTableDataResources
 * disposes it in every case. Per-record errors go to the caller's error handler, and a rethrown
 * one is remembered so ImportAsync does not report it twice.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    #region DataImporter
    /// <summary>
    /// DataImporter(import data implement)
    /// </summary>
    internal abstract class DataImporter : IDataImporter
    {
        #region Constructors

        public DataImporter(DatabaseConnector databaseConnector)
        {
            m_databaseConnector = databaseConnector;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Rows written by the last ImportAsync call; reset to zero when table import begins.
        /// </summary>
        public long ImportedRowCount { get; private set; } = 0;

        public async Task ImportAsync(IProgress<int> progress, IErrorHandler errorHandler, string scriptFileName = null)
        {
            if (progress == null)
                throw new ArgumentNullException(@"progress");

            if (errorHandler == null)
                throw new ArgumentNullException(@"errorHandler");

            m_progressReporter = new ProgressReporter(progress);
            m_errorHandler = errorHandler;

            // Runs outside the try, so configuration errors throw to the caller instead of going
            // to the error handler, and no script runs.
            CheckConfiguration();

            try
            {
                await ExecutePreScriptAsync().ConfigureAwait(false);

                await ImportTableDataAsync(scriptFileName).ConfigureAwait(false);

                await ExecutePostScriptAsync().ConfigureAwait(false);
            }
            catch (Exception e) when (ReferenceEquals(e, m_lastHandledException))
            {
                // The exception had been handled.
            }
            catch (Exception e) when (!ReferenceEquals(e, m_lastHandledException))
            {
                // Any other failure, such as one from a script, table creation or the bulk writer,
                // is logged and passed to the handler; its return value is not used, as nothing
                // runs after this point.
                var message = GetImportErrorMessage(e);

                LogWriter.LogError(message);

                errorHandler.ContinueOnError(message);
            }
        }

        #endregion

        private async Task ImportTableDataAsync(string scriptFileName = null)
        {
            try
            {
                // Stored before BeginImportTableDataAsync, which reads it to choose the writer.
                m_scriptFileName = scriptFileName;
                await BeginImportTableDataAsync().ConfigureAwait(false);

                // Bulk path only without a script file; the writer then returns the total count at
                // once, and no per-row progress is reported here.
                if (Configuration.IsBulkInsert && string.IsNullOrEmpty(scriptFileName))
                {
                    var rowCount = await m_bulkInsertDataWriter.WriteAsync(ImportDataReader).ConfigureAwait(false);
                    ImportedRowCount = rowCount;
                }
                else
                {
                    // Record path: one write per row until the reader is exhausted.
                    while (await ImportDataReader.ReadAsync().ConfigureAwait(false))
                    {
                        await ImportTableDataRecordAsync(scriptFileName).ConfigureAwait(false);
                    }
                }

                // Reached only when every row was processed without an escaping exception.
                EndImportTableData();
            }
            finally
            {
                // Runs on success and failure alike, so writers, and in derived classes the
                // reader, are disposed even when a record error is rethrown.
                ReleaseImportTableDataResources();
            }
        }

        private async Task ImportTableDataRecordAsync(string scriptFileName = null)
        {
            try
            {
                // The writer returns how many rows it wrote for this record.
                int rowCount = await m_recordDataWriter.WriteAsync(ImportDataReader, scriptFileName).ConfigureAwait(false);

                // In single-transaction mode the running total is kept in m_importedRowCount and
                // copied to ImportedRowCount only by EndImportTableData, and only for a non-bulk
                // import; otherwise the public count grows row by row.
                if (Configuration.IsSingleTransaction)
                    m_importedRowCount += rowCount;
                else
                    ImportedRowCount += rowCount;
                // Progress gets the running total in both modes.
                m_progressReporter.Report(Configuration.IsSingleTransaction ? m_importedRowCount : ImportedRowCount);
            }
            catch (Exception ex)
            {
                string message = GetImportErrorMessage(ex);
                // A true answer skips this record: the message is logged and the loop carries on
                // with the next row.
                if (m_errorHandler.ContinueOnError(message))
                {
                    LogWriter.LogError(message);
                    return;
                }
                // Marks this exception as already reported, so the filtered catch in ImportAsync
                // swallows it after the rethrow.
                m_lastHandledException = ex;
                throw;
            }
        }


        #region Protected Members

        protected abstract ImportConfiguration Configuration { get; }

        protected abstract ImportDataReader ImportDataReader { get; }

        /// <summary>
        /// Checks run in this order and throw on the first failure; derived importers can turn the
        /// file and mapping checks off through CheckImportFile and CheckColumnMappings.
        /// </summary>
        protected virtual void CheckConfiguration()
        {
            if (CheckImportFile && string.IsNullOrEmpty(Configuration.ImportFile))
                throw new InvalidOperationException(Resources.InvalidImportFile);

            // An existing target table is required unless a new one is to be created.
            if (!Configuration.CreateNewTable && Configuration.TargetTable == null)
                throw new InvalidOperationException(Resources.InvalidTargetTable);

            if (CheckColumnMappings && Configuration.ColumnMappings.Count == 0)
                throw new InvalidOperationException(Resources.InvalidColumnMappings);

            if (Configuration.CreateNewTable && string.IsNullOrEmpty(Configuration.NewTableName))
                throw new InvalidOperationException(Resources.InvalidNewTableName);
        }

        protected virtual async Task BeginImportTableDataAsync()
        {
            // The table is created first because CreateNewTableAsync sets
            // Configuration.TargetTable, which the writers then receive through Configuration.
            if (Configuration.CreateNewTable)
                await CreateNewTableAsync().ConfigureAwait(false);

            // A script is written record by record, also for a bulk import.
            if (Configuration.IsBulkInsert && string.IsNullOrEmpty(m_scriptFileName))
                m_bulkInsertDataWriter = new BulkInsertDataWriter(m_databaseConnector,
                                                                Configuration,
                                                                TargetTableColumnFilter);
            else
                m_recordDataWriter = new RecordDataWriter(m_databaseConnector,
                                                        Configuration,
                                                        TargetTableColumnFilter);

            // Counts are reset here, so a second ImportAsync on the same instance starts again
            // from zero.
            ImportedRowCount = 0;
            m_importedRowCount = 0;
        }

        protected virtual void EndImportTableData()
        {
            // Only the record writer is given a finishing call here.
            if (m_recordDataWriter != null)
                m_recordDataWriter.FinishWriting();

            if (!Configuration.IsBulkInsert && Configuration.IsSingleTransaction)
                ImportedRowCount = m_importedRowCount;
        }

        protected virtual void ReleaseImportTableDataResources()
        {
            // Each writer is disposed and its field cleared, so a later run cannot reuse a
            // disposed writer and a repeated call does nothing.
            if (m_bulkInsertDataWriter != null)
            {
                m_bulkInsertDataWriter.Dispose();
                m_bulkInsertDataWriter = null;
            }

            if (m_recordDataWriter != null)
            {
                m_recordDataWriter.Dispose();
                m_recordDataWriter = null;
            }
        }

        protected virtual string GetImportErrorMessage(Exception exception)
        {
            // Uses TargetTableName, which for a new table parses Configuration.NewTableName if
            // that has not happened yet.
            return string.Format(Resources.ImportError, Configuration.ImportFile, TargetTableName, exception.Message);
        }

        protected virtual bool CheckImportFile
        {
            get { return true; }
        }

        protected virtual bool CheckColumnMappings
        {
            get { return true; }
        }

        protected virtual ITargetTableColumnFilter TargetTableColumnFilter
        {
            // A new filter object is built on each read of this property.
            get { return new DefaultColumnMappingFilter(Configuration); }
        }

        protected DatabaseConnector DatabaseConnector
        {
            get
            {
                return m_databaseConnector;
            }
        }

        protected string TargetTableName
        {
            get
            {
                // With CreateNewTable the bare parsed new name is returned, even after
                // CreateNewTableAsync has set TargetTable.
                if (!Configuration.CreateNewTable)
                    return Configuration.TargetTable.FullName;
                return NewTableName;
            }
        }

        #endregion

        #region Nested Classes

        private async Task CreateNewTableAsync()
        {
            // The CREATE TABLE runs on a separate connection that is closed before the lookup
            // below.
            using (SqlConnection connection = m_databaseConnector.CreateConnection())
            {
                await connection.OpenAsync().ConfigureAwait(false);

                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetCreateNewTableCommandText();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                }
            }

            // Finds the created table in the connector's table list by full name or by bare name,
            // taking the first match.
            ITableInfo createdTable = m_databaseConnector.Tables.Where(
                table => table.FullName == NewTableFullName
                || table.Name == NewTableName).FirstOrDefault();

            // No matching table means the creation could not be confirmed, so the import stops
            // with the table name in the message.
            if (createdTable == null)
                throw new ApplicationException(string.Format(
                    Resources.CreateNewTableError, NewTableFullName));

            // From here on TargetTable points to the new table, just as it would for an existing
            // one.
            Configuration.TargetTable = createdTable;
        }

        #endregion Nested Classes

        #region pre query

        private async Task ExecutePreScriptAsync()
        {
            // The pre-import query is static state on DataImporterFactory, shared by every
            // importer and read when the import runs.
            CustomQuery preSqlQuery = DataImporterFactory.PreImportQueries;

            // A null Text means no pre-import query is set.
            if (preSqlQuery.Text != null)
            {
                if (preSqlQuery.Text == null)
                    preSqlQuery.ReadScript();

                await ExecuteScriptAsync(preSqlQuery.Text);
            }
        }
        #endregion

        #region post query
        private async Task ExecutePostScriptAsync()
        {
            // Handled like the pre-import query, but reached only if the table import did not
            // throw.
            CustomQuery postSqlQuery = DataImporterFactory.PostImportQueries;

            if (postSqlQuery.Text != null)
            {
                if (postSqlQuery.Text == null)
                    postSqlQuery.ReadScript();

                await ExecuteScriptAsync(postSqlQuery.Text);
            }
        }



        #endregion


        #region Invoke query
        /// <summary>
        /// Null or empty scripts are skipped, so an empty CustomQuery runs nothing.
        /// </summary>
        private async Task ExecuteScriptAsync(string script)
        {
            if (string.IsNullOrEmpty(script))
                return;

            await m_databaseConnector.ExecuteScriptAsync(script).ConfigureAwait(false);
        }
        #endregion

        #region Auxiliary methods

        /// <summary>
        /// Parsed once and cached; later changes to Configuration.NewTableName are not seen by the
        /// name properties below.
        /// </summary>
        private void ParseNewTableName()
        {
            TableNameParser parser = new TableNameParser();
            m_newTableName = parser.Parse(Configuration.NewTableName);
        }

        /// <summary>
        /// Builds the statement from the column mappings in order; for mappings Id int (primary
        /// key) and Name nvarchar(50) the result is CREATE TABLE &lt;name&gt; ([Id] int, [Name]
        /// nvarchar(50), CONSTRAINT [PK_&lt;table&gt;] PRIMARY KEY ([Id])).
        /// </summary>
        private string GetCreateNewTableCommandText()
        {
            StringBuilder textBuilder = new StringBuilder();

            textBuilder.AppendFormat("CREATE TABLE {0} (", NewTableQualifiedName);

            bool isFirstColumnMapping = true;
            foreach (ColumnMapping mapping in Configuration.ColumnMappings)
            {
                if (isFirstColumnMapping)
                    isFirstColumnMapping = false;
                else
                    textBuilder.Append(@", ");
                // The target column type is inserted as given, with no quoting or validation.
                textBuilder.AppendFormat("{0} {1}", GetQualifiedColumnName(mapping), mapping.TargetColumnType);
            }

            AppendPrimaryKey(textBuilder);

            textBuilder.Append(@")");

            return textBuilder.ToString();
        }

        private void AppendPrimaryKey(StringBuilder textBuilder)
        {
            var primaryMappings = Configuration.ColumnMappings.Where(
                mapping => mapping.IsPrimaryKey).Select(
                mapping => GetQualifiedColumnName(mapping));
            // The constraint is added only when some mapping is a primary key; several keys form
            // one composite key in mapping order, and the constraint name comes from the bare
            // table name with spaces turned to underscores, so "My Table" gives [PK_My_Table].
            if (primaryMappings.Any())
                textBuilder.AppendFormat(", CONSTRAINT [PK_{0}] PRIMARY KEY ({1})",
                    m_newTableName.Name.Replace(' ', '_').Replace("]", "]]"),
                    string.Join(",", primaryMappings));
        }

        private static string GetQualifiedColumnName(ColumnMapping mapping)
        {
            // Brackets the name and doubles any closing bracket: "a]b" becomes "[a]]b]", and a
            // null name gives "[]".
            return string.Format("[{0}]", (mapping.TargetColumnName ?? string.Empty).Replace("]", "]]"));
        }

        #endregion

        #region Nested Types

        private string NewTableName
        {
            get
            {
                // Each of the three name properties triggers the same lazy parse, so whichever is
                // read first fills m_newTableName.
                if (m_newTableName == null)
                    ParseNewTableName();
                return m_newTableName.Name;
            }
        }

        private string NewTableFullName
        {
            get
            {
                if (m_newTableName == null)
                    ParseNewTableName();
                return m_newTableName.FullName;
            }
        }

        private string NewTableQualifiedName
        {
            get
            {
                if (m_newTableName == null)
                    ParseNewTableName();
                return m_newTableName.QualifiedName;
            }
        }

        #endregion Nested Types

        #region Fields

        private readonly DatabaseConnector m_databaseConnector;

        private ProgressReporter m_progressReporter;

        private IErrorHandler m_errorHandler;

        /// <summary>
        /// Set only when a record error is rethrown; ImportAsync recognises it by reference.
        /// </summary>
        private Exception m_lastHandledException = null;

        private BulkInsertDataWriter m_bulkInsertDataWriter = null;

        private RecordDataWriter m_recordDataWriter = null;

        /// <summary>
        /// Separate running total for single-transaction record imports.
        /// </summary>
        private long m_importedRowCount = 0;

        private string m_scriptFileName = null;

        private TableName m_newTableName = null;

        #endregion
    }
    #endregion
}
