using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>Base class for the data exporter implementations.</summary>
    internal abstract partial class DataExporter : IDataExporter
    {
        /// <summary>Constructor.</summary>
        /// <param name="databaseConnector">Database connector.</param>
        public DataExporter(DatabaseConnector databaseConnector)
        {
            m_databaseConnector = databaseConnector;
        }

        /// <summary>Sets export table to null or the first table in the list.</summary>
        /// <param name="toNull">If true, sets table to null.</param>
        public void SetCurrentTable(bool toNull)
        {
            // First throws InvalidOperationException when there are neither export tables nor
            // custom queries.
            CurrentTable = toNull ? null : 
                ExportTables.First();
        }

        /// <summary>Exports the tables to the specified file format.</summary>
        /// <param name="progress">Export progress.</param>
        /// <param name="errorHandler">Export error handler.</param>
        public async Task ExportAsync(IProgress<int> progress, IErrorHandler errorHandler)
        {
            if (progress == null) throw new ArgumentNullException("progress");
            if (errorHandler == null) throw new ArgumentNullException("errorHandler");

            // Prepare...
            m_progressReporter = new ProgressReporter(progress);
            // Kept for the record-level handler in ExportTableDataRecordAsync, which runs below
            // this method.
            m_errorHandler = errorHandler;
            // A new list for every call, so ExportedTables reflects only the latest run and is
            // null before the first one.
            m_exportedTables = new List<ITableInfo>();
            CheckConfiguration();

            // Begin...
            await ExecuteQueriesAsync(Configuration.PreQueries).ConfigureAwait(continueOnCapturedContext: false);
            // ExportTables builds new ExportTable wrappers on every enumeration, so it is
            // materialized once. The reference check against tables.Last() depends on that.
            List<ExportTable> tables = ExportTables.ToList();
            foreach (ExportTable table in tables)
            {
                CurrentTable = table;
                IsLastTable = ReferenceEquals(table, tables.Last());
                try
                {
                    await ExportTableDataAsync().ConfigureAwait(continueOnCapturedContext: false);
                    // Only tables whose export finished without an escaping exception are
                    // recorded; a record skipped by the handler does not stop that.
                    m_exportedTables.Add(Configuration.ExportTables.FirstOrDefault(
                        x => x.QualifiedName == table.QualifiedName));
                }
                catch (Exception exception)
                {
                    // Stop if the error was already handled...
                    if (ReferenceEquals(exception, m_lastHandledException)) break;
                    // Handle errors only for tables...
                    if (table.IsCustomQueryResult) continue;
                    // Reached for errors outside single records, e.g. opening the reader. Custom
                    // query results skip this and are neither logged nor passed to the handler.
                    string message = GetExportErrorMessage(table.FullName, exception);
                    LogWriter.LogError(message);
                    // Stopping here skips the remaining tables, but resources are still released
                    // and post-queries still run.
                    if (!errorHandler.ContinueOnError(message)) break;
                }
            }
            
            // End...
            ReleaseExportResources();
            // Not reached if pre-queries, CheckConfiguration or an error outside the table loop
            // throws.
            await ExecuteQueriesAsync(Configuration.PostQueries).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>The path to the last exported file.</summary>
        public string LastExportedFile => ExportFilePath;

        /// <summary>The list of successfully exported tables.</summary>
        public List<ITableInfo> ExportedTables => m_exportedTables;

        /// <summary>Warning and error message handler.</summary>
        public IWarningHandler WarningHandler { set; get; }

        /// <summary>Checks export configuration for validate options.</summary>
        protected virtual void CheckConfiguration()
        {
            // Check the export directory...
            if (CheckExportDirectory && string.IsNullOrEmpty(Configuration.ExportDirectory))
                throw new InvalidOperationException(Resources.InvalidExportDirectory);

            // Check filtering options...
            if (!Configuration.ExportAllRows && string.IsNullOrEmpty(Configuration.ExportFilter))
            {
                // Check the rows range...
                if (Configuration.ExportFromRow < 1)
                    throw new InvalidOperationException(Resources.InvalidExportFromRow);
                // Checked only when a row range is actually used, matching
                // BeginExportTableDataAsync. E.g. 3..3 passes, 5..3 and 0..10 fail.
                if (Configuration.ExportToRow < 1)
                    throw new InvalidOperationException(Resources.InvalidExportToRow);
                if (Configuration.ExportFromRow > Configuration.ExportToRow)
                    throw new InvalidOperationException(Resources.InvalidExportRange);
            }
        }

        /// <summary>
        /// Begins export table data process by creating a data reader for reading the current
        /// export table.
        /// </summary>
        protected virtual async Task BeginExportTableDataAsync()
        {
            // A non-empty filter takes precedence over the row range; ExportAllRows disables both.
            string filterString = Configuration.ExportAllRows ?
                null : Configuration.ExportFilter;
            int? startOffset = Configuration.ExportAllRows ||
                    !string.IsNullOrEmpty(Configuration.ExportFilter)
                ? (int?) null
                : Configuration.ExportFromRow;
            // Passes ExportToRow unchanged. E.g. rows 10 to 20 give startOffset 10 and rowsCount
            // 20.
            int? rowsCount = Configuration.ExportAllRows ||
                    !string.IsNullOrEmpty(Configuration.ExportFilter)
                ? (int?) null
                : Configuration.ExportToRow;
            m_tableDataReader = await CurrentTable.CreateDataReaderAsync(filterString,
                startOffset, rowsCount).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>Ends export table data process by reading the last data record and releasing
        /// acquired exporter resources.</summary>
        protected virtual Task EndExportTableDataAsync()
        {
            // Task.Delay(0) returns an already completed task; by default there is nothing to
            // finish.
            return Task.Delay(0);
        }

        /// <summary>Releases acquired export table data resources.</summary>
        protected virtual void ReleaseExportTableDataResources()
        {
            // Setting the field to null makes a repeated call do nothing.
            if (m_tableDataReader != null)
            {
                m_tableDataReader.Dispose();
                m_tableDataReader = null;
            }
        }

        /// <summary>Releases acquired exporter resources.</summary>
        protected virtual void ReleaseExportResources()
        {
        }

        /// <summary>The export configuration.</summary>
        protected abstract ExportConfiguration Configuration { get; }

        /// <summary>Exports the record at the current position in the data reader.</summary>
        protected abstract Task ExportDataRecordAsync();

        /// <summary>
        /// Gets the export record field value at the specified column ordinal.
        /// </summary>
        /// <param name="column">Export table column.</param>
        /// <returns></returns>
        protected object GetDataRecordValue(ExportTableColumn column)
        {
            // Reads by ordinal, so ColumnOrdinal must match the column order of the reader's
            // query. Database nulls come back as DBNull.
            return m_tableDataReader[column.ColumnOrdinal];
        }

        /// <summary>
        /// Gets the export record field value at the specifieid column ordinal.
        /// If the field is database null it returns an empty string.
        /// </summary>
        /// <param name="column">Export table column.</param>
        /// <returns></returns>
        protected string GetFormattedDataRecordValue(ExportTableColumn column)
        {
            // A DBNull value is written as "null" or "NULL" depending on IsNullUppercase.
            return DataFormatter.Format(GetDataRecordValue(column), column.DbType);
        }

        /// <summary>Checks if the value is the SQLHierarchyId type.</summary>
        /// <param name="typeName">Type name.</param>
        /// <returns></returns>
        protected static bool CheckIsSqlHierarchyId(string typeName)
        {
            // String.Contains is case-sensitive, so only the lower-case name matches, anywhere
            // within typeName.
            return typeName.Contains("hierarchyid");
        }

        /// <summary>Checks if the value is the SQLGeography type.</summary>
        /// <param name="typeName">Type name.</param>
        /// <returns></returns>
        protected static bool CheckIsGeography(string typeName)
        {
            return typeName.Contains("geography");
        }

        /// <summary>Checks if the value is the SQLGeometry type.</summary>
        /// <param name="typeName">Type name.</param>
        /// <returns></returns>
        protected static bool CheckIsGeometry(string typeName)
        {
            return typeName.Contains("geometry");
        }

        /// <summary>
        /// Indicates whether the exporter operates on the data reader record by
        /// record or at once for the whole data reader.
        /// </summary>
        /// <returns>
        /// True if the exporter operates on the data reader record by
        /// record and false if the exporter operates at once for the whole
        /// data reader.
        /// </returns>
        protected virtual bool ExportRecordByRecord => true;

        /// <summary>
        /// Gets the name of the table or file to export data to.
        /// </summary>
        /// <returns></returns>
        protected virtual string ExportFileName
        {
            // E.g. FullName "dbo.Orders" with extension "csv" gives "dbo.Orders.csv"; the
            // extension is given without the dot.
            get { return string.Format("{0}.{1}", CurrentTable.FullName, ExportFileExtension); }
        }

        /// <summary>
        /// Gets the path to the file to export data to.
        /// </summary>
        /// <returns></returns>
        protected string ExportFilePath
        {
            // Needs CurrentTable to be set. After ExportAsync it still points at the last table,
            // so LastExportedFile gives that table's file.
            get { return Path.Combine(Configuration.ExportDirectory, ExportFileName); }
        }

        /// <summary>
        /// Gets the file extension of the file to export data to.
        /// </summary>
        protected abstract string ExportFileExtension { get; }

        /// <summary>
        /// Indicates whether the export directory should be checked or not.
        /// </summary>
        protected virtual bool CheckExportDirectory { get { return true; } }

        /// <summary>
        /// Indicates whether the export tables should be sorted in the data dependency order or not.
        /// </summary>
        protected virtual bool SortExportTablesInDependencyOrder { get { return false; } }

        /// <summary>
        /// Gets the current export table.
        /// </summary>
        protected ExportTable CurrentTable { get; private set; }

        /// <summary>
        /// Indicates whether the current export table is the last one or not.
        /// </summary>
        protected bool IsLastTable { get; private set; }

        /// <summary>
        /// Gets the currently applied database.
        /// </summary>
        protected string CurrentDatabase
        {
            get { return m_databaseConnector.CurrentDatabase; }
        }

        /// <summary>
        /// Outputs the user friendly error message for the failed export table.
        /// </summary>
        /// <param name="tableName">Full table name.</param>
        /// <param name="exception">The exception thrown by the export process.</param>
        /// <returns></returns>
        private static string GetExportErrorMessage(string tableName, Exception exception)
        {
            return string.Format(Resources.ExportError, tableName, exception.Message);
        }

        /// <summary>
        /// Gets the index (ordinal) of the last exported table data record being reported to
        /// the progress object.
        /// <remarks>
        /// Utilize this index for exporting options that could exceed the amount of exported
        /// records, such as csv/txt table column header.
        /// </remarks>
        /// </summary>
        protected long ExportRecordIndex { get; private set; }

        /// <summary>
        /// Exports the table data records one by one for all specified rows.
        /// </summary>
        private async Task ExportTableDataAsync()
        {
            // Clear the progress reporter for each new table export process...
            ExportRecordIndex = 0;

            // The finally releases the reader even when Begin or the read loop throws, so no
            // reader stays open for the next table.
            try
            {
                // Begin exporting the table data...
                await BeginExportTableDataAsync().ConfigureAwait(continueOnCapturedContext: false);
                if (ExportRecordByRecord)
                {
                    // Process the SQL data reader by records...
                    while (await m_tableDataReader.ReadAsync()
                        .ConfigureAwait(continueOnCapturedContext: false))
                    {
                        await ExportTableDataRecordAsync().ConfigureAwait(continueOnCapturedContext: false);
                    }
                }
                else
                {
                    // Process the entire SQL data reader at once...
                    await ExportTableDataAsync(m_tableDataReader);
                }
                // End exporting the table data...
                await EndExportTableDataAsync().ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                // Release the export table data resources...
                ReleaseExportTableDataResources();
            }
        }

        /// <summary>
        /// Exports the current table data record.
        /// </summary>
        private async Task ExportTableDataRecordAsync()
        {
            try
            {
                // Export the current table data record...
                await ExportDataRecordAsync().ConfigureAwait(continueOnCapturedContext: false);
                // Counted only after a successful export. E.g. 10 records with one skipped by the
                // handler report up to 9.
                ExportRecordIndex++;
                m_progressReporter.Report(ExportRecordIndex);
            }
            catch (Exception exception)
            {
                string message = GetExportErrorMessage(CurrentTable.FullName, exception);
                // Continuing logs the error and skips only this record; the read loop moves on to
                // the next one.
                if (m_errorHandler.ContinueOnError(message))
                {
                    LogWriter.LogError(message);
                    return;
                }
                // Lets the table-level catch in ExportAsync recognize this exception and stop
                // without asking the handler a second time.
                m_lastHandledException = exception;
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Gets the table dependency sorted, normalized export table wrappers.
        /// </summary>
        private IEnumerable<ExportTable> ExportTables
        {
            get
            {
                // An iterator: each enumeration sorts again and creates new wrappers.
                IEnumerable<ITableInfo> exportTables = SortExportTablesInDependencyOrder
                    ? m_databaseConnector.SortInDependencyOrder(Configuration.ExportTables)
                    : Configuration.ExportTables;

                foreach (ITableInfo tableSpec in exportTables)
                    yield return new ExportTable(tableSpec, m_databaseConnector);
                // Custom queries always follow the tables and are never included in the dependency
                // sort.
                foreach (CustomQuery query in Configuration.CustomQueries)
                    yield return new ExportTable(query, m_databaseConnector);
            }
        }

        /// <summary>
        /// Runs the pre- or post-export queries one after the other, each to its end.
        /// </summary>
        private async Task ExecuteQueriesAsync(IEnumerable<CustomQuery> queries)
        {
            foreach (CustomQuery query in queries)
            {
                // A query whose Text is still null has its script read first.
                if (query.Text == null)
                {
                    query.ReadScript();
                }

                // An empty text executes nothing. Queries run one at a time, and an exception
                // stops the remaining ones and propagates.
                if (query.Text != "")
                {
                    await m_databaseConnector.ExecuteScriptAsync(query.Text).ConfigureAwait(continueOnCapturedContext: false);
                }
            }
        }

        /// <summary>Gets the formatter of the table data.</summary>
        private DataFormatter DataFormatter
        {
            get
            {
                // Created once per exporter. Configuration.DataFormats wins over
                // DefaultDataFormats, and later changes to either are not picked up. Both may be
                // null.
                if (m_dataFormatter == null)
                    m_dataFormatter = new DataFormatter(Configuration.DataFormats ?? DefaultDataFormats);
                return m_dataFormatter;
            }
        }

        private readonly DatabaseConnector m_databaseConnector;
        private ProgressReporter m_progressReporter;
        private IErrorHandler m_errorHandler;
        private SqlDataReader m_tableDataReader;
        // Exception that has been thrown and handled by the custom error handler...
        private Exception m_lastHandledException;
        private DataFormatter m_dataFormatter;
        // Exported tables with no errors that can be used by CreateTableCommand...
        private List<ITableInfo> m_exportedTables;
    }
}
