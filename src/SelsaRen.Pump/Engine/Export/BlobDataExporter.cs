/*
 * Writes the binary column values of exported records to separate files, one file per mapped
 * column per record, instead of producing a single export file. Before export, the configuration
 * is checked. Every export table and custom query must have a mapping. Table-column mappings are
 * checked against table metadata. Query-column mappings are checked only for empty fields, because
 * a query's result columns are known only when its export begins. During export, each record's
 * mappings are taken from the current table or query. The file name is filled from a template
 * using the record's values, and the bytes go under the mapping's folder.
 */
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    internal sealed class BlobDataExporter : DataExporter
    {
        private readonly BlobExportConfiguration m_configuration;
        /// <summary>
        /// Database type names accepted as blob columns, compared case-insensitively against a
        /// column's type name. A mapped column of any other type, such as nvarchar, fails
        /// validation.
        /// </summary>
        private static readonly string[] m_binaryDataTypes = { "binary", "varbinary", "image", "timestamp" };

        public BlobDataExporter(DatabaseConnector databaseConnector, BlobExportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        /// <summary>
        /// Runs the base checks first, then table mappings, then query mappings; the first invalid
        /// entry throws InvalidOperationException.
        /// </summary>
        protected override void CheckConfiguration()
        {
            base.CheckConfiguration();

            CheckTableMappings();
            CheckCustomQueryMappings();
        }

        /// <summary>
        /// Query result columns exist only once the base has begun the current table, so
        /// query-column checks run here, after the base call, instead of in CheckConfiguration.
        /// </summary>
        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            if (CurrentTable.IsCustomQueryResult)
            {
                CheckCurrentQueryColumnMappings();
            }
        }

        /// <summary>
        /// Writes one file for each column mapping of the current table or query, in mapping order.
        /// </summary>
        protected override async Task ExportDataRecordAsync()
        {
            foreach (BlobColumnMapping columnMapping in GetCurrentColumnMappings())
            {
                await WriteBlobFileAsync(columnMapping).ConfigureAwait(false);
            }
        }

        protected override ExportConfiguration Configuration =>
            m_configuration;

        /// <summary>
        /// Blob files have no single extension; reading this property throws.
        /// </summary>
        protected override string ExportFileExtension =>
            throw new NotSupportedException();

        /// <summary>
        /// The target folders come from the column mappings and are created on demand when writing,
        /// so the base directory check is turned off.
        /// </summary>
        protected override bool CheckExportDirectory =>
            false;

        #region Configuration methods

        /// <summary>
        /// Checks coverage first (each export table has a mapping), then the content of every
        /// mapping, including mappings for tables that are not exported.
        /// </summary>
        private void CheckTableMappings()
        {
            CheckExportTablesMappings();

            foreach (BlobTableMapping tableMapping in m_configuration.TableMappings)
            {
                CheckTableMapping(tableMapping);
            }
        }

        private void CheckExportTablesMappings()
        {
            foreach (ITableInfo table in m_configuration.ExportTables)
            {
                // Matches on the table's full name, so a mapping that uses only the short name
                // does not count.
                if (!m_configuration.TableMappings.Any(mapping => mapping.TableName == table.FullName))
                {
                    throw new InvalidOperationException(
                      string.Format(Resources.MissingTableMapping, table.FullName));
                }
            }
        }

        private void CheckTableMapping(BlobTableMapping tableMapping)
        {
            if (string.IsNullOrEmpty(tableMapping.TableName))
            {
                throw new InvalidOperationException(Resources.EmptyTableMappingName);
            }

            // A mapping whose name is not among the export tables is rejected here, even if the
            // table exists in the database.
            ITableInfo exportTable = GetExportTable(tableMapping.TableName);

            if (exportTable == null)
            {
                throw new InvalidOperationException(
                    string.Format(Resources.InvalidExportTableMappingName, tableMapping.TableName));
            }

            if (!tableMapping.ColumnMappings.Any())
            {
                throw new InvalidOperationException(
                    string.Format(Resources.EmptyTableColumnMappings, tableMapping.TableName));
            }

            foreach (BlobColumnMapping columnMapping in tableMapping.ColumnMappings)
            {
                CheckTableColumnMapping(exportTable, columnMapping);
            }
        }

        private void CheckTableColumnMapping(ITableInfo exportTable, BlobColumnMapping columnMapping)
        {
            if (string.IsNullOrEmpty(columnMapping.ColumnName))
            {
                throw new InvalidOperationException(
                    string.Format(Resources.EmptyTableColumnMappingName, exportTable.FullName));
            }

            IColumnInfo column = GetColumn(exportTable, columnMapping.ColumnName);

            if (column == null)
            {
                throw new InvalidOperationException(
                    string.Format(Resources.InvalidTableColumnMappingName, exportTable.FullName, columnMapping.ColumnName));
            }

            if (string.IsNullOrEmpty(columnMapping.FolderPath))
            {
                throw new InvalidOperationException(
                    string.Format(Resources.EmptyTableColumnMappingFolderPath, exportTable.FullName, columnMapping.ColumnName));
            }

            if (string.IsNullOrEmpty(columnMapping.FilenameTemplate))
            {
                throw new InvalidOperationException(
                    string.Format(Resources.EmptyTableColumnMappingFilenameTemplate, exportTable.FullName, columnMapping.ColumnName));
            }

            // Only types listed in m_binaryDataTypes pass, because the writer casts each value to
            // a byte array.
            if (!CheckIsBinaryColumn(column))
            {
                throw new InvalidOperationException(
                    string.Format(Resources.InvalidTableColumnMappingType, exportTable.FullName, columnMapping.ColumnName));
            }
        }

        private void CheckCustomQueryMappings()
        {
            CheckExportQueriesMappings();

            // Same two-step order as for tables: coverage of each custom query first, then the
            // content of every query mapping.
            foreach (BlobCustomQueryMapping queryMapping in m_configuration.QueryMappings)
            {
                CheckCustomQueryMapping(queryMapping);
            }
        }

        private void CheckExportQueriesMappings()
        {
            foreach (CustomQuery query in m_configuration.CustomQueries)
            {
                if (!m_configuration.QueryMappings.Any(mapping => mapping.QueryName == query.Name))
                {
                    throw new InvalidOperationException(
                        string.Format(Resources.MissingQueryMapping, query.Name));
                }
            }
        }

        private void CheckCustomQueryMapping(BlobCustomQueryMapping queryMapping)
        {
            if (string.IsNullOrEmpty(queryMapping.QueryName))
            {
                throw new InvalidOperationException(Resources.EmptyQueryMappingName);
            }

            // Query mappings are matched by plain name, unlike table mappings, which use full
            // names.
            if (!m_configuration.CustomQueries.Any(query => query.Name == queryMapping.QueryName))
            {
                throw new InvalidOperationException(
                    string.Format(Resources.InvalidQueryMappingName, queryMapping.QueryName));
            }

            if (!queryMapping.ColumnMappings.Any())
            {
                throw new InvalidOperationException(
                    string.Format(Resources.EmptyQueryColumnMappings, queryMapping.QueryName));
            }

            foreach (BlobColumnMapping columnMapping in queryMapping.ColumnMappings)
            {
                CheckQueryColumnMapping(queryMapping.QueryName, columnMapping);
            }
        }

        /// <summary>
        /// Column existence and type cannot be checked here, because query columns are unknown
        /// until the query runs; see CheckCurrentQueryColumnMappings.
        /// </summary>
        private void CheckQueryColumnMapping(string queryName, BlobColumnMapping columnMapping)
        {
            if (string.IsNullOrEmpty(columnMapping.ColumnName))
            {
                throw new InvalidOperationException(
                    string.Format(Resources.EmptyQueryColumnMappingName, queryName));
            }

            if (string.IsNullOrEmpty(columnMapping.FolderPath))
            {
                throw new InvalidOperationException(
                    string.Format(Resources.EmptyQueryColumnMappingFolderPath, queryName, columnMapping.ColumnName));
            }

            if (string.IsNullOrEmpty(columnMapping.FilenameTemplate))
            {
                throw new InvalidOperationException(
                    string.Format(Resources.EmptyQueryColumnMappingFilenameTemplate, queryName, columnMapping.ColumnName));
            }
        }

        /// <summary>
        /// Returns null when no export table has this full name, which the caller turns into an
        /// error.
        /// </summary>
        private ITableInfo GetExportTable(string name) =>
            m_configuration.ExportTables.FirstOrDefault(table => table.FullName == name);

        private static IColumnInfo GetColumn(ITableInfo table, string name) =>
            table.Columns.FirstOrDefault(column => column.Name == name);

        /// <summary>
        /// Overload for the runtime column list of the table being exported, used for query
        /// results.
        /// </summary>
        private static ExportTableColumn GetColumn(ExportTable table, string name) =>
            table.Columns.FirstOrDefault(column => column.Name == name);

        private static bool CheckIsBinaryColumn(IColumnInfo column)
        {
            foreach (string dataType in m_binaryDataTypes)
            {
                if (column.Type.Equals(dataType, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same test as the metadata overload, but it reads the runtime DbTypeName instead of the
        /// metadata type.
        /// </summary>
        private static bool CheckIsBinaryColumn(ExportTableColumn column)
        {
            foreach (string dataType in m_binaryDataTypes)
            {
                if (column.DbTypeName.Equals(dataType, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Export methods

        /// <summary>
        /// Replaces each %ColumnName% placeholder in the template with the current record's value.
        /// Example: the template "%Id%_%Name%.bin" with Id 7 and Name "a" gives "7_a.bin".
        /// Placeholders naming no column stay in the text.
        /// </summary>
        private string GetExportFileName(BlobColumnMapping mapping)
        {
            string fileName = mapping.FilenameTemplate;

            foreach (ExportTableColumn column in CurrentTable.Columns)
            {
                string columnExpression = $"%{column.Name}%";

                if (fileName.Contains(columnExpression))
                {
                    object columnValue = GetDataRecordValue(column);
                    // A DBNull value becomes null, and Replace with null removes the placeholder.
                    // With Name null, the example gives "7_.bin".
                    string columnValueString = columnValue is DBNull ? null : columnValue.ToString();

                    fileName = fileName.Replace(columnExpression, columnValueString);
                }
            }

            return fileName;
        }

        private void CheckCurrentQueryColumnMappings()
        {
            BlobCustomQueryMapping queryMapping = GetCurrentQueryMapping();

            foreach (BlobColumnMapping columnMapping in queryMapping.ColumnMappings)
            {
                ExportTableColumn column = GetColumn(CurrentTable, columnMapping.ColumnName);

                if (column == null)
                {
                    // A missing column is reported as ApplicationException, while a wrong type
                    // below is reported as InvalidOperationException.
                    throw new ApplicationException(
                        string.Format(Resources.InvalidQueryColumnMappingName, queryMapping.QueryName, columnMapping.ColumnName));
                }

                if (!CheckIsBinaryColumn(column))
                {
                    throw new InvalidOperationException(
                        string.Format(Resources.InvalidQueryColumnMappingType, queryMapping.QueryName, columnMapping.ColumnName));
                }
            }
        }

        /// <summary>
        /// Single throws if no mapping, or more than one, has the current table's full name. The
        /// configuration checks use Any, so they accept duplicates.
        /// </summary>
        private BlobTableMapping GetCurrentTableMapping() =>
            m_configuration.TableMappings.Single(mapping => mapping.TableName == CurrentTable.FullName);

        /// <summary>
        /// Query mappings are found by the current table's short Name, which for a query result is
        /// compared with the query name.
        /// </summary>
        private BlobCustomQueryMapping GetCurrentQueryMapping() =>
            m_configuration.QueryMappings.Single(mapping => mapping.QueryName == CurrentTable.Name);

        private IEnumerable<BlobColumnMapping> GetCurrentColumnMappings()
        {
            if (CurrentTable.IsCustomQueryResult)
            {
                return GetCurrentQueryMapping().ColumnMappings;
            }
            else
            {
                return GetCurrentTableMapping().ColumnMappings;
            }
        }

        private async Task WriteBlobFileAsync(BlobColumnMapping mapping)
        {
            // getting blob data
            ExportTableColumn column = CurrentTable.Columns.Single(x => x.Name == mapping.ColumnName);
            // Reads the mapped column of the current record; Single throws if the name matches no
            // column or several.
            object columnValue = GetDataRecordValue(column);

            //no blob data, return
            if (columnValue is DBNull)
            {
                // A null blob produces no file, so records can yield fewer files than mappings.
                return;
            }

            // exporting blob
            byte[] blobData = (byte[])columnValue;
            string exportFileName = GetExportFileName(mapping);

            try
            {
                // Creates the folder and any missing parents; if the folder already exists, this
                // does nothing.
                Directory.CreateDirectory(mapping.FolderPath);

                // This call runs inside the try block, so its rejection of a file name is also
                // wrapped in the ApplicationException below.
                string exportFilePath = GetExportFilePath(mapping.FolderPath, exportFileName);

                // File.Create overwrites an existing file, so two records whose templates give the
                // same name leave only the last one's bytes.
                using (FileStream exportStream = File.Create(exportFilePath, 4096, FileOptions.Asynchronous))
                {
                    await exportStream.WriteAsync(blobData, 0, blobData.Length).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Wraps any failure, keeping it as the inner exception, and adds the file name and
                // folder to the message.
                throw new ApplicationException(
                    string.Format(Resources.CreateExportFileError, exportFileName, mapping.FolderPath), e);
            }
        }

        /// <summary>
        /// Ensures the resolved file lies inside the folder. With folder C:\out, the name
        /// "..\x.bin" resolves to C:\x.bin, which lacks the prefix "C:\out\" and throws. The
        /// trailing separator keeps C:\outer\f.bin from passing as being inside C:\out. The
        /// comparison ignores case.
        /// </summary>
        private static string GetExportFilePath(string folderPath, string fileName)
        {
            string fullFolderPath = Path.GetFullPath(folderPath);
            string fullFilePath = Path.GetFullPath(Path.Combine(fullFolderPath, fileName));
            string folderPrefix = fullFolderPath.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? fullFolderPath
                : fullFolderPath + Path.DirectorySeparatorChar;

            if (!fullFilePath.StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException(
                    $"Export file name '{fileName}' resolves to a location outside of folder '{folderPath}'.");
            }

            return fullFilePath;
        }

        #endregion
    }
}
