/*
 * Writes each exported table as a .sql script with one INSERT, UPDATE, DELETE or MERGE statement
 * per record, chosen by the configuration. An optional comment-block header is written when the
 * table starts. The first record adds the USE statement, optional comment and PRINT lines and, for
 * MERGE on a table with an identity column, SET IDENTITY_INSERT ON; the end step writes the
 * matching OFF or a closing GO. GetValueString turns every value into a T-SQL literal, and the
 * column lists come from ScriptColumns, which leaves out hidden and timestamp columns.
 */
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Exports data to SQL.
    /// </summary>
    internal sealed class SqlDataExporter : TextWriterDataExporter
    {
        private readonly SqlExportConfiguration m_configuration;

        public SqlDataExporter(DatabaseConnector databaseConnector, SqlExportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            if (m_configuration.IncludeHeader)
            {
                await TableDataWriter.WriteAsync(CreateHeader()).ConfigureAwait(false);
            }
        }

        protected override async Task ExportDataRecordAsync()
        {
            await TableDataWriter.WriteAsync(CreateData()).ConfigureAwait(false);
        }

        protected override async Task EndExportTableDataAsync()
        {
            // MERGE inserts identity columns explicitly (AppendAllColumns keeps them), so the
            // IDENTITY_INSERT switched on in CreateData's preamble is switched off here. Other
            // statements end the batch with GO only when ExportRecordIndex is above zero.
            if (m_configuration.Statement == SqlStatement.Merge && HasIdentity)
            {
                var dataBuilder = new StringBuilder();
                dataBuilder.AppendFormat("SET IDENTITY_INSERT {0} OFF", CurrentTable.QualifiedName);
                dataBuilder.AppendLine();
                dataBuilder.Append("GO");
                await TableDataWriter.WriteAsync(dataBuilder.ToString()).ConfigureAwait(false);
            }
            else if (ExportRecordIndex > 0)
            {
                await TableDataWriter.WriteAsync("GO").ConfigureAwait(false);
            }
        }

        protected override TextEncoding TextEncoding
        {
            get { return TextEncoding.Utf8; }
        }

        protected override ExportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        protected override string ExportFileExtension
        {
            get { return "sql"; }
        }

        /// <summary>
        /// Builds a block comment 120 characters wide: a slash and 119 asterisks open it, 119
        /// asterisks and a slash close it, and optional author, legal text and creation date lines
        /// sit between them.
        /// </summary>
        private string CreateHeader()
        {
            var textBuilder = new StringBuilder();
            textBuilder.Append('/');
            textBuilder.Append('*', 119);
            textBuilder.AppendLine();

            if (!string.IsNullOrEmpty(m_configuration.Author))
            {
                textBuilder.AppendFormat("Author:   {0}", m_configuration.Author);
                textBuilder.AppendLine();
            }

            if (!string.IsNullOrEmpty(m_configuration.LegalText))
            {
                const int indentLegth = 13;

                textBuilder.Append("Legal text:   ");
                // Continuation lines of a multi-line legal text are indented by 13 spaces.
                AppendMultilineText(textBuilder, m_configuration.LegalText, indentLegth);
                textBuilder.AppendLine();
            }

            // A configured CreationDate is printed whenever it is set; otherwise the current local
            // time is printed, but only when UseCreationDate is on. Both use current-culture
            // formatting.
            if (m_configuration.UseCreationDate || m_configuration.CreationDate.HasValue)
            {
                textBuilder.AppendFormat("Creation date:   {0}", m_configuration.CreationDate ?? DateTime.Now);
                textBuilder.AppendLine();
            }

            textBuilder.Append('*', 119);
            textBuilder.Append('/');

            return textBuilder.ToString();
        }

        private static void AppendMultilineText(StringBuilder textBuilder, string text, int indentLegth)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Splits only on Environment.NewLine, so line breaks of any other style stay inside
            // one line.
            var lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            for (var index = 0; index < lines.Length; index++)
            {
                // Lines after the first start on a new line padded with indentLegth spaces; with
                // 13, the second line's text begins at column 13.
                if (index > 0)
                {
                    textBuilder.AppendLine();
                    textBuilder.Append(' ', indentLegth);
                }

                textBuilder.Append(lines[index]);
            }
        }

        private string CreateData()
        {
            var dataBuilder = new StringBuilder();

            // The preamble is emitted as part of the first record's string, so a table with no
            // records gets nothing but the optional header.
            if (ExportRecordIndex == 0)
            {
                if (m_configuration.IncludeHeader)
                {
                    // Two line breaks separate the header, which ends without one, from the USE
                    // statement.
                    dataBuilder.AppendLine();
                    dataBuilder.AppendLine();
                }

                // The database name is bracket-quoted with each closing bracket doubled; for
                // example, a]b becomes [a]]b].
                dataBuilder.AppendFormat("USE [{0}]", Convert.ToString(CurrentDatabase).Replace("]", "]]"));
                dataBuilder.AppendLine();
                dataBuilder.AppendLine("GO");
                dataBuilder.AppendLine();

                if (m_configuration.IncludeComments)
                {
                    AppendComments(dataBuilder);
                }

                if (m_configuration.IncludePrint)
                {
                    AppendPrint(dataBuilder);
                }

                // This must use the same condition as EndExportTableDataAsync so that ON and OFF
                // pair up.
                if (m_configuration.Statement == SqlStatement.Merge && HasIdentity)
                {
                    dataBuilder.AppendFormat("SET IDENTITY_INSERT {0} ON", CurrentTable.QualifiedName);
                    dataBuilder.AppendLine();
                    dataBuilder.AppendLine("GO");
                    dataBuilder.AppendLine();
                }
            }

            // Any other statement value adds nothing after the preamble.
            switch (m_configuration.Statement)
            {
                case SqlStatement.Insert:
                    AppendInsertStatement(dataBuilder);
                    break;
                case SqlStatement.Update:
                    AppendUpdateStatement(dataBuilder);
                    break;
                case SqlStatement.Delete:
                    AppendDeleteStatement(dataBuilder);
                    break;
                case SqlStatement.Merge:
                    AppendMergeStatement(dataBuilder);
                    break;
            }

            return dataBuilder.ToString();
        }

        private void AppendInsertStatement(StringBuilder dataBuilder)
        {
            // "INSERT INTO " is 12 characters. Both parenthesized lists therefore open at column
            // 12, continuation items are indented 13 to sit under the first item, and VALUES,
            // indented 6, ends where the lists begin.
            const int indentLenght = 12;

            dataBuilder.AppendFormat("INSERT INTO {0}", CurrentTable.QualifiedName);
            dataBuilder.AppendLine();
            dataBuilder.Append(' ', indentLenght);
            dataBuilder.Append('(');
            // Identity columns are left out of both the name list and the value list, so the
            // server assigns their values.
            AppendInsertColumns(dataBuilder, indentLenght, true);
            dataBuilder.AppendLine(")");
            dataBuilder.Append(' ', indentLenght - 6);
            dataBuilder.AppendLine("VALUES");
            dataBuilder.Append(' ', indentLenght);
            dataBuilder.Append('(');
            AppendInsertColumns(dataBuilder, indentLenght, false);
            dataBuilder.AppendLine(");");
        }

        private void AppendUpdateStatement(StringBuilder dataBuilder)
        {
            // "   SET " is 7 characters, so SET items indented 7 line up under the first one; SET
            // and WHERE are both indented 3.
            const int updateSetIndentLenght = 7;
            const int updateWhereIndentLenght = 3;

            dataBuilder.AppendFormat("UPDATE {0}", CurrentTable.QualifiedName);
            dataBuilder.AppendLine();
            dataBuilder.Append(' ', updateWhereIndentLenght);
            dataBuilder.Append("SET ");
            // SET lists only non-key, non-identity columns, and WHERE finds the row by the key
            // columns with the record's current values.
            AppendSetColumns(dataBuilder, updateSetIndentLenght, false);
            dataBuilder.Append(' ', updateWhereIndentLenght);
            dataBuilder.Append("WHERE ");
            AppendWhereColumns(dataBuilder);
            dataBuilder.AppendLine(";");
        }

        private void AppendDeleteStatement(StringBuilder dataBuilder)
        {
            dataBuilder.AppendFormat("DELETE FROM {0}", CurrentTable.QualifiedName);
            dataBuilder.AppendLine();
            dataBuilder.Append(' ', 6);
            dataBuilder.Append("WHERE ");
            AppendWhereColumns(dataBuilder);
            dataBuilder.AppendLine(";");
        }

        private void AppendMergeStatement(StringBuilder dataBuilder)
        {
            // The source is a dummy one-row SELECT, so matching relies only on comparing the
            // target's key columns with literal values from the record.
            dataBuilder.AppendFormat("MERGE INTO {0} TARGET ", CurrentTable.QualifiedName);
            dataBuilder.Append("USING (SELECT 1 [Column]) SOURCE ON (");
            AppendWhereColumns(dataBuilder);
            dataBuilder.AppendLine(")");
            dataBuilder.Append("WHEN MATCHED THEN UPDATE SET ");
            // AppendSetColumns ends with a line break, so WHEN NOT MATCHED starts on a new line.
            AppendSetColumns(dataBuilder, 0, true);
            dataBuilder.Append("WHEN NOT MATCHED THEN INSERT (");
            // Unlike INSERT, this lists all script columns, identity columns included, which
            // relies on IDENTITY_INSERT being on.
            AppendAllColumns(dataBuilder, true);
            dataBuilder.Append(") VALUES (");
            AppendAllColumns(dataBuilder, false);
            dataBuilder.Append(")");
            dataBuilder.AppendLine(";");
            dataBuilder.AppendLine();
        }

        private void AppendInsertColumns(StringBuilder dataBuilder, int indentLength, bool appendNames)
        {
            var columns = ScriptColumns.Where(column => !column.IsIdentity).ToArray();

            // Every item except the last gets a trailing comma and line break, and each item after
            // the first is indented indentLength + 1 so it aligns after the opening parenthesis.
            for (var index = 0; index < columns.Count(); index++)
            {
                if (index > 0)
                {
                    dataBuilder.Append(' ', indentLength + 1);
                }

                if (appendNames)
                {
                    dataBuilder.Append(columns[index].QualifiedName);
                }
                else
                {
                    dataBuilder.Append(GetValueString(columns[index]));
                }

                if (index != columns.Length - 1)
                {
                    dataBuilder.AppendLine(",");
                }
            }
        }

        private void AppendSetColumns(StringBuilder dataBuilder, int indentLength, bool isOneLine)
        {
            // Key and identity columns are excluded, so a table whose script columns are all keys
            // or identities produces an empty list.
            var columns = ScriptColumns.Where(column => !column.IsKey && !column.IsIdentity).ToArray();

            for (var index = 0; index < columns.Length; index++)
            {
                if (index > 0)
                {
                    dataBuilder.Append(' ', indentLength);
                }

                dataBuilder.AppendFormat("{0} = {1}", columns[index].QualifiedName, GetValueString(columns[index]));

                if (index != columns.Length - 1)
                {
                    if (isOneLine)
                    {
                        dataBuilder.Append(", ");
                    }
                    else
                    {
                        dataBuilder.AppendLine(",");
                    }
                }
            }

            // This closing line break is what UPDATE's WHERE line and MERGE's WHEN NOT MATCHED
            // clause start after.
            dataBuilder.AppendLine();
        }

        private void AppendWhereColumns(StringBuilder dataBuilder)
        {
            // Key columns are joined with AND, so two keys give "<first> = <value> AND <second> =
            // <value>"; with no key columns nothing is written.
            var columns = ScriptColumns.Where(column => column.IsKey).ToArray();

            for (var index = 0; index < columns.Length; index++)
            {
                if (index != 0)
                {
                    dataBuilder.Append(" AND ");
                }

                dataBuilder.AppendFormat("{0} = {1}", columns[index].QualifiedName, GetValueString(columns[index]));
            }
        }

        private void AppendAllColumns(StringBuilder dataBuilder, bool appendNames)
        {
            // Takes every script column, including identity columns, for MERGE's insert branch.
            var columns = ScriptColumns.ToArray();

            for (var index = 0; index < columns.Length; index++)
            {
                if (appendNames)
                {
                    dataBuilder.Append(columns[index].QualifiedName);
                }
                else
                {
                    dataBuilder.Append(GetValueString(columns[index]));
                }

                if (index != columns.Length - 1)
                {
                    dataBuilder.Append(", ");
                }
            }
        }

        private void AppendComments(StringBuilder dataBuilder)
        {
            // 97 equals signs after the three-character "-- " prefix make the rule 100 characters
            // wide.
            dataBuilder.Append("-- ");
            dataBuilder.Append('=', 97);
            dataBuilder.AppendLine();

            dataBuilder.Append("-- ");
            dataBuilder.AppendLine(CommentsText);

            dataBuilder.Append("-- ");
            dataBuilder.Append('=', 97);
            dataBuilder.AppendLine();
        }

        private void AppendPrint(StringBuilder dataBuilder)
        {
            // Single quotes in the text are doubled so PRINT receives it as one string literal.
            dataBuilder.AppendFormat("Print '{0}'", EscapeSpecialCharacters(CommentsText));
            dataBuilder.AppendLine();
        }

        /// <summary>
        /// Converts the current record's value for a column into a T-SQL literal chosen by the
        /// column's declared SqlDbType; DBNull becomes NULL.
        /// </summary>
        private string GetValueString(ExportTableColumn column)
        {
            var value = GetDataRecordValue(column);

            if (value == DBNull.Value)
            {
                return "NULL";
            }

            switch (column.DbType)
            {
                case SqlDbType.Bit:
                    return GetBooleanString(value);
                case SqlDbType.Char:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                    return GetTextString(value);
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.Xml:
                    // Unicode types get the N prefix; for example, it's becomes N'it''s'.
                    return "N" + GetTextString(value);
                case SqlDbType.Date:
                    // Date keeps only the unseparated yyyyMMdd form, which SQL Server reads the
                    // same under any language setting.
                    return string.Format(CultureInfo.InvariantCulture, "'{0:yyyyMMdd}'", value);
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.DateTime2:
                    return GetDateTimeString(value);
                case SqlDbType.DateTimeOffset:
                    return GetDateTimeOffsetString(value);
                case SqlDbType.Time:
                    return GetTimeString(value);
                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.VarBinary:
                    return BinaryDataFormatter.Format((byte[])value, true);
                case SqlDbType.UniqueIdentifier:
                    return GetGuidString(value);
                // sql_variant values are formatted by their runtime type; types not listed here,
                // numbers among them, fall through to the invariant default.
                case SqlDbType.Variant:
                    if (value is Boolean)
                    {
                        return GetBooleanString(value);
                    }

                    if (value is DateTime)
                    {
                        return GetDateTimeString(value);
                    }

                    if (value is TimeSpan)
                    {
                        return GetTimeString(value);
                    }

                    if (value is String)
                    {
                        return GetTextString(value);
                    }

                    if (value is Byte[])
                    {
                        return BinaryDataFormatter.Format((byte[])value, true);
                    }

                    if (value is Guid)
                    {
                        return GetGuidString(value);
                    }
                    break;
                case SqlDbType.Udt:
                    // Hierarchy and spatial UDT values are written as quoted text taken from
                    // ToString.
                    if (CheckIsSqlHierarchyId(column.DbTypeName) || CheckIsGeography(column.DbTypeName) || CheckIsGeometry(column.DbTypeName))
                    {
                        return GetTextString(value.ToString());
                    }
                    break;
            }

            // All remaining types use invariant formatting, so a decimal 1.5 is written with a dot
            // whatever the current culture.
            return string.Format(CultureInfo.InvariantCulture, "{0}", value);
        }

        private static string EscapeSpecialCharacters(string text)
        {
            return text.Replace("'", "''");
        }

        private static string GetBooleanString(object value)
        {
            return Convert.ToBoolean(value) ? "1" : "0";
        }

        private static string GetDateTimeString(object value)
        {
            // Keeps three fractional digits, so any finer precision in the value is not written.
            return string.Format(CultureInfo.InvariantCulture, "'{0:yyyyMMdd HH:mm:ss.fff}'", value);
        }

        private static string GetDateTimeOffsetString(object value)
        {
            // Appends the offset with zzz, for example +02:00, after the millisecond time.
            return string.Format(CultureInfo.InvariantCulture, "'{0:yyyyMMdd HH:mm:ss.fff zzz}'", value);
        }

        private static string GetTimeString(object value)
        {
            // Custom TimeSpan format; the separators are escaped with backslashes, and seven
            // fractional digits are written.
            return string.Format(CultureInfo.InvariantCulture, "'{0:hh\\:mm\\:ss\\.fffffff}'", value);
        }

        private static string GetTextString(object value)
        {
            // Casts to string, so it applies only to values already held as strings; the quoted
            // text has its single quotes doubled.
            return string.Format("'{0}'", EscapeSpecialCharacters((string)value));
        }

        private static string GetGuidString(object value)
        {
            return string.Format("'{0}'", value);
        }

        /// <summary>
        /// Builds the comment and PRINT text from the resource string for the configured statement
        /// and the table's qualified name; any other statement throws.
        /// </summary>
        private string CommentsText
        {
            get
            {
                switch (m_configuration.Statement)
                {
                    case SqlStatement.Insert:
                        return string.Format(Resources.InsertComment, CurrentTable.QualifiedName);
                    case SqlStatement.Update:
                        return string.Format(Resources.UpdateComment, CurrentTable.QualifiedName);
                    case SqlStatement.Delete:
                        return string.Format(Resources.DeleteComment, CurrentTable.QualifiedName);
                    case SqlStatement.Merge:
                        return string.Format(Resources.MergeComment, CurrentTable.QualifiedName);
                    default:
                        throw new ApplicationException(string.Format("Unsupported statement {0}", m_configuration.Statement));
                }
            }
        }

        private System.Collections.Generic.IEnumerable<ExportTableColumn> ScriptColumns
        {
            // Hidden columns and timestamp columns are left out of every statement, since SQL
            // Server does not accept explicit values for timestamp columns; the filter is re-run
            // on each access.
            get { return CurrentTable.Columns.Where(column => !column.IsHidden && column.DbType != SqlDbType.Timestamp); }
        }

        private bool HasIdentity
        {
            // Re-evaluated on each access; CreateData and EndExportTableDataAsync both depend on
            // it to pair ON with OFF.
            get { return ScriptColumns.Any(column => column.IsIdentity); }
        }
    }
}
