/*
 * Writes exported tables into Microsoft Access files through OLE DB by overriding the hooks of
 * OleDbDataExporter: file name and extension, connection string, file creation, DDL text and
 * per-column parameter types and values. Each SQL Server column type passes through two parallel
 * switches, GetAccessDataType for the CREATE TABLE text and GetOleDbType for parameter binding,
 * and the two must stay in step. GetParameterValue then reshapes the few values whose column was
 * made textual. ExportToSingleFile decides whether every table lands in one file named after the
 * database or each table gets its own file, and then the connection is dropped after each table.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ADOX;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Properties;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Provides functionality to export database into Microsoft Access database files.
    /// </summary>
    internal sealed class AccessDataExporter : OleDbDataExporter
    {
        #region Fields

        /// <summary>
        /// Held as the typed Access configuration; the Configuration property hands the same object
        /// to the base class as a plain ExportConfiguration.
        /// </summary>
        private readonly AccessExportConfiguration m_configuration;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="AccessDataExporter"/> instance.
        /// </summary>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Export configuration.</param>
        public AccessDataExporter(DatabaseConnector databaseConnector, AccessExportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        #endregion

        #region DataExporter implementation

        /// <summary>
        /// Creates export DB.
        /// </summary>
        protected override void CreateDatabase()
        {
            // Stays null when construction fails, so the finally block only touches a connection
            // once a Catalog exists.
            Catalog catalog = null;
            try
            {
                // Removes any file already at the target path so the database is created fresh;
                // File.Delete does not throw when the file is absent.
                File.Delete(ExportFilePath);
                catalog = new Catalog();
                // The connection string decides provider, path and password, so the new file's
                // format and protection come from the ConnectionString property below.
                catalog.Create(ConnectionString);
            }
            catch (Exception ex)
            {
                // Any failure here, including a locked file that cannot be deleted, is reported
                // with the file name and export directory.
                throw new ApplicationException(
                    string.Format(Resources.CreateExportFileError, ExportFileName, Configuration.ExportDirectory), ex);
            }
            finally
            {
                if (catalog != null)
                {
                    // Closes the connection Create opened, so the catalog does not keep the new
                    // file open after this method returns.
                    catalog.ActiveConnection.Close();
                }
            }
        }

        /// <summary>
        /// Releases export resources for current table.
        /// </summary>
        protected override void ReleaseExportTableDataResources()
        {
            base.ReleaseExportTableDataResources();
            // In single-file mode one connection serves every table; otherwise the next table has
            // another file name and so another ConnectionString, so the current connection is
            // cleared.
            if (!m_configuration.ExportToSingleFile)
            {
                ClearConnection();
            }
        }

        /// <summary>
        /// Gets CREATE TABLE statement.
        /// </summary>
        protected override string GetCreateTableStatement()
        {
            var builder = new StringBuilder();
            // Example: table Orders with Id (Int) and Note (NVarChar, size 500) yields "CREATE
            // TABLE [Orders] ([Id] Long, [Note] Memo)"; brackets let names hold spaces or reserved
            // words.
            builder.AppendFormat("CREATE TABLE [{0}] (", CurrentTable.Name);
            foreach (var column in CurrentTable.Columns)
            {
                // A comma precedes each column whose Index is above zero, so the list is well
                // formed only if the first column enumerated has Index 0.
                if (column.Index > 0)
                {
                    builder.Append(", ");
                }

                builder.AppendFormat("[{0}] {1}", column.Name, GetAccessDataType(column));
            }

            builder.AppendFormat(")");
            return builder.ToString();
        }

        /// <summary>
        /// Gets INSERT INTO statement.
        /// </summary>
        protected override string GetInsertStatement()
        {
            var builder = new StringBuilder();
            // Produces "INSERT INTO [T] ([A], [B]) VALUES (x, y)" where x and y come from
            // GetParameterName; both loops walk the columns in the same order so the nth parameter
            // lines up with the nth column.
            builder.AppendFormat("INSERT INTO [{0}] (", CurrentTable.Name);

            foreach (var column in CurrentTable.Columns)
            {
                if (column.Index > 0)
                {
                    builder.Append(", ");
                }

                builder.AppendFormat("[{0}]", column.Name);
            }

            builder.Append(") VALUES (");
            // Must enumerate in the same order as the column list above, or values would go into
            // the wrong columns.
            foreach (var column in CurrentTable.Columns)
            {
                if (column.Index > 0)
                {
                    builder.Append(", ");
                }

                builder.Append(GetParameterName(column));
            }

            builder.Append(")");
            return builder.ToString();
        }

        /// <summary>
        /// Gets <see cref="OleDbType"/> for column.
        /// </summary>
        protected override OleDbType GetOleDbType(ExportTableColumn column)
        {
            // Has to agree case by case with GetAccessDataType: a text column needs a text
            // parameter type, and so on.
            switch (column.DbType)
            {
                // An Access Long holds only 32 bits, so a bigint such as 9000000000 would not fit;
                // GetParameterValue turns it into its decimal text for a Text column.
                case SqlDbType.BigInt:
                    // Values are exported as <see cref="OleDbType.VarChar"/> type.
                    return OleDbType.VarChar;
                case SqlDbType.Int:
                    return OleDbType.Integer;
                case SqlDbType.SmallInt:
                    return OleDbType.SmallInt;
                case SqlDbType.TinyInt:
                    // tinyint is 0 to 255, which matches an unsigned byte.
                    return OleDbType.UnsignedTinyInt;
                case SqlDbType.Bit:
                    return OleDbType.Boolean;
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.DateTime2:
                    return OleDbType.Date;
                case SqlDbType.DateTimeOffset:
                    // Values are exported as <see cref="OleDbType.VarWChar"/> type.
                    return OleDbType.VarWChar;
                case SqlDbType.Time:
                    // Values are exported as <see cref="OleDbType.VarWChar"/> type.
                    return OleDbType.VarWChar;
                case SqlDbType.Float:
                    return OleDbType.Double;
                case SqlDbType.Real:
                    return OleDbType.Single;
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    // Values are exported as <see cref="OleDbType.VarChar"/> type.
                    return OleDbType.VarChar;
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NVarChar:
                case SqlDbType.VarChar:
                    // 255 value is described at: https://msdn.microsoft.com/en-us/library/office/ff835687.aspx
                    return column.Size <= 255 ? OleDbType.VarWChar : OleDbType.LongVarWChar;
                case SqlDbType.NText:
                case SqlDbType.Text:
                case SqlDbType.Variant:
                case SqlDbType.Xml:
                    return OleDbType.LongVarWChar;
                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary:
                    return OleDbType.LongVarBinary;
                case SqlDbType.UniqueIdentifier:
                    return OleDbType.Guid;
                // User-defined types: hierarchyid, geography and geometry go as long text; any
                // other UDT is taken to be sysname and fits a short text column.
                case SqlDbType.Udt:
                    // Values are exported as <see cref="OleDbType.LongVarWChar"/> type.
                    if (CheckIsSqlHierarchyId(column.DbTypeName) ||
                        CheckIsGeography(column.DbTypeName) ||
                        CheckIsGeometry(column.DbTypeName))
                    {
                        return OleDbType.LongVarWChar;
                    }
                    else // sysname [nvarchar(128)]
                    {
                        return OleDbType.VarWChar;
                    }
                // Unlisted types fall back to short Unicode text, matching the "Text" fallback in
                // GetAccessDataType.
                default:
                    return OleDbType.VarWChar;
            }
        }

        /// <summary>
        /// Gets parameter value for column.
        /// </summary>
        protected override object GetParameterValue(ExportTableColumn column)
        {
            // DBNull is returned untouched, so nulls skip every conversion below.
            var value = base.GetParameterValue(column);
            if (value != DBNull.Value)
            {
                switch (column.DbType)
                {
                    case SqlDbType.BigInt:
                        // Matches the Text column and VarChar parameter chosen for bigint;
                        // 9000000000 becomes "9000000000".
                        return value.ToString();
                    case SqlDbType.Variant:
                        // Variant columns are Memo, so a byte array becomes hex text with the
                        // default "0x" prefix, e.g. bytes 01 and AB give "0x01AB"; other variant
                        // values use ToString.
                        return value is byte[]
                            ? BinaryDataFormatter.Format((byte[])value)
                            : value.ToString();
                }
            }

            // All other types go through exactly as the base class supplied them.
            return value;
        }

        /// <summary>
        /// Gets export configuration.
        /// </summary>
        protected override ExportConfiguration Configuration => m_configuration;

        /// <summary>
        /// Gets export file extension.
        /// </summary>
        protected override string ExportFileExtension => m_configuration.DatabaseFormat == AccessDatabaseFormat.Mdb
            ? "mdb"
            : "accdb";

        /// <summary>
        /// Gets export file name.
        /// </summary>
        protected override string ExportFileName =>
            string.Format("{0}.{1}",
                m_configuration.ExportToSingleFile ? CurrentDatabase : CurrentTable.Name,
                ExportFileExtension);

        /// <summary>
        /// Gets connection string to database.
        /// </summary>
        protected override string ConnectionString
        {
            // Rebuilt on every read from ExportFilePath, which follows ExportFileName, so in
            // per-table mode the value changes whenever CurrentTable changes.
            get
            {
                var builder = new OleDbConnectionStringBuilder
                {
                    Provider = Provider,
                    DataSource = ExportFilePath
                };

                // The password key is added only for a non-empty password, so an unprotected file
                // gets no password entry at all.
                if (!string.IsNullOrEmpty(m_configuration.Password))
                {
                    builder["Jet OLEDB:Database Password"] = m_configuration.Password;
                }

                return builder.ConnectionString;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the Access SQL type name used in CREATE TABLE; it mirrors GetOleDbType,
        /// including the types sent as text.
        /// </summary>
        private static string GetAccessDataType(ExportTableColumn column)
        {
            switch (column.DbType)
            {
                case SqlDbType.BigInt:
                    // Values are exported as string type.
                    return "Text";
                case SqlDbType.Int:
                    return "Long";
                case SqlDbType.SmallInt:
                    return "Integer";
                case SqlDbType.TinyInt:
                    return "Byte";
                case SqlDbType.Bit:
                    return "YesNo";
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.DateTime2:
                    return "DateTime";
                case SqlDbType.DateTimeOffset:
                    // Values are exported as string type.
                    return "Text";
                case SqlDbType.Time:
                    // Values are exported as string type.
                    return "Text";
                case SqlDbType.Float:
                    return "Double";
                case SqlDbType.Real:
                    return "Single";
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    // Values are exported as string type.
                    return "Text";
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NVarChar:
                case SqlDbType.VarChar:
                    // 255 value is described at: https://msdn.microsoft.com/en-us/library/office/ff835687.aspx
                    return column.Size <= 255 ? "Text" : "Memo";
                case SqlDbType.NText:
                case SqlDbType.Text:
                case SqlDbType.Variant:
                case SqlDbType.Xml:
                    return "Memo";
                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary:
                    // Every binary SQL Server type, rowversion included, is stored as an OLE
                    // object column holding the raw bytes.
                    return "OLEOBJECT";
                case SqlDbType.UniqueIdentifier:
                    return "Guid";
                case SqlDbType.Udt:
                    // Values are exported as memo type.
                    if (CheckIsSqlHierarchyId(column.DbTypeName) ||
                        CheckIsGeography(column.DbTypeName) ||
                        CheckIsGeometry(column.DbTypeName))
                    {
                        return "Memo";
                    }
                    else // sysname [nvarchar(128)]
                    {
                        return "Text";
                    }
                default:
                    // Unlisted types become short Text, paired with VarWChar in GetOleDbType.
                    return "Text";
            }
        }

        #endregion
    }
}
