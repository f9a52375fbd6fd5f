using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>Database file data exporter.</summary>
    internal sealed class DbfDataExporter : OleDbDataExporter
    {
        /// <summary>Constructor.</summary>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Export configuration.</param>
        public DbfDataExporter(DatabaseConnector databaseConnector,
            DbfExportConfiguration configuration) : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        /// <summary>Executes the create table command.</summary>
        protected override Task CreateTableAsync()
        {
            // Delete the existing DBF file with the same name...
            string dbfFileName = string.Format("{0}.{1}", CurrentTable.Name, ExportFileExtension);
            File.Delete(Path.Combine(Configuration.ExportDirectory, dbfFileName));
            return base.CreateTableAsync();
        }

        /// <summary>
        /// Gets the create table command text.
        /// </summary>
        protected override string GetCreateTableStatement()
        {
            StringBuilder statementBuilder = new StringBuilder();
            statementBuilder.AppendFormat("CREATE TABLE [{0}] (", CurrentTable.Name);
            foreach (ExportTableColumn column in CurrentTable.Columns)
            {
                if (column.Index > 0) statementBuilder.Append(", ");
                statementBuilder.AppendFormat("[{0}] {1}",
                    GetColumnName(column), GetDbfDataType(column));
            }
            statementBuilder.AppendFormat(")");
            return statementBuilder.ToString();
        }

        /// <summary>
        /// Gets the insert row command text.
        /// </summary>
        protected override string GetInsertStatement()
        {
            StringBuilder statementBuilder = new StringBuilder();
            statementBuilder.AppendFormat("INSERT INTO [{0}] (", CurrentTable.Name);
            foreach (ExportTableColumn column in CurrentTable.Columns)
            {
                if (column.Index > 0) statementBuilder.Append(", ");
                statementBuilder.AppendFormat("[{0}]", GetColumnName(column));
            }
            statementBuilder.Append(") VALUES (");
            foreach (ExportTableColumn column in CurrentTable.Columns)
            {
                if (column.Index > 0) statementBuilder.Append(", ");
                statementBuilder.Append(GetParameterName(column));
            }
            statementBuilder.Append(")");
            return statementBuilder.ToString();
        }

        /// <summary>
        /// Gets the OLE DB type based on the export table column.
        /// </summary>
        protected override OleDbType GetOleDbType(ExportTableColumn column)
        {
            switch (column.DbType)
            {
                case SqlDbType.Int:
                    return OleDbType.Integer;
                case SqlDbType.BigInt:
                    return OleDbType.BigInt;
                case SqlDbType.SmallInt:
                    return OleDbType.SmallInt;
                case SqlDbType.TinyInt:
                    return OleDbType.UnsignedTinyInt;
                case SqlDbType.Bit:
                    return OleDbType.Boolean;

                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.DateTime2:
                    return OleDbType.Date;
                // DateTimeOffset is not supported in DBF format.
                case SqlDbType.DateTimeOffset:
                    return OleDbType.VarWChar;
                case SqlDbType.Time:
                    return OleDbType.VarWChar;

                case SqlDbType.Float:
                    return OleDbType.Double;
                case SqlDbType.Real:
                    return OleDbType.Single;
                // SqlDbType.Decimal
                case SqlDbType.Decimal: // Store decimals as characters to preserve necessary decimal digits
                // SqlDbType.Money
                case SqlDbType.Money: // Store decimals as characters to preserve necessary decimal digits
                // SqlDbType.SmallMoney
                case SqlDbType.SmallMoney: // Store decimals as characters to preserve necessary decimal digits
                    return OleDbType.VarChar;

                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NVarChar:
                case SqlDbType.VarChar:
                    if (column.Size <= 254)
                        return OleDbType.VarWChar;
                    return OleDbType.LongVarWChar;
                case SqlDbType.NText:
                case SqlDbType.Text:
                case SqlDbType.Variant:
                case SqlDbType.Xml:
                    return OleDbType.LongVarWChar;

                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary:
                    return OleDbType.LongVarWChar;

                case SqlDbType.UniqueIdentifier:
                    return OleDbType.VarWChar;

                case SqlDbType.Udt:
                    if (CheckIsSqlHierarchyId(column.DbTypeName) ||
                        CheckIsGeography(column.DbTypeName) ||
                        CheckIsGeometry(column.DbTypeName))
                        return OleDbType.LongVarWChar;
                    return OleDbType.VarWChar;

                default:
                    // This is never reached...
                    return OleDbType.LongVarWChar;
            }
        }

        /// <summary>
        /// Converts the value extracted from the database to the correct
        /// data written in the database file.
        /// </summary>
        /// <param name="column">Export table column.</param>
        protected override object GetParameterValue(ExportTableColumn column)
        {
            // Base class result
            object result = base.GetParameterValue(column);

            // Special processing
            if (result != DBNull.Value)
            {
                switch (column.DbType)
                {
                    // SqlDbType.Binary
                    case SqlDbType.Binary:
                    // SqlDbType.Image
                    case SqlDbType.Image:
                    // SqlDbType.Timestamp
                    case SqlDbType.Timestamp:
                    // SqlDbType.VarBinary
                    case SqlDbType.VarBinary:
                        if (result is byte[])
                            return Convert((byte[])result);
                        break;

                    // SqlDbType.UniqueIdentifier
                    case SqlDbType.UniqueIdentifier:
                        return result.ToString();

                    // SqlDbType.Variant
                    case SqlDbType.Variant:
                        if (result is byte[])
                            return Convert((byte[])result);
                        return result.ToString();
                }
            }

            return result;
        }

        /// <summary>Export configuration.</summary>
        protected override ExportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        /// <summary>Export file extension.</summary>
        protected override string ExportFileExtension
        {
            get { return "dbf"; }
        }

        /// <summary>
        /// Gets the DBF file name based on the table name being exported.
        /// </summary>
        protected override string ExportFileName
        {
            get { return string.Format("{0}.{1}", CurrentTable.Name, ExportFileExtension); }
        }

        /// <summary>Gets the connection string.</summary>
        protected override string ConnectionString
        {
            get
            {
                OleDbConnectionStringBuilder connectionStringBuilder =
                    new OleDbConnectionStringBuilder();
                connectionStringBuilder.Add("Provider", Provider);
                connectionStringBuilder.DataSource = Configuration.ExportDirectory;
                connectionStringBuilder.Add("Extended Properties", "dBASE IV");
                connectionStringBuilder.Add("User ID", "Admin");
                return connectionStringBuilder.ConnectionString;
            }
        }

        /// <summary>
        /// Gets the DBF data type for a given export table column.
        /// </summary>
        /// <param name="column">DBF export database column information.</param>
        /// <returns>The DBF data type.</returns>
        private static string GetDbfDataType(ExportTableColumn column)
        {
            switch (column.DbType)
            {
                // SqlDbType.BigInt | SqlDbType.Numeric(20, 0)
                case SqlDbType.BigInt:
                    return "Numeric (20, 0)";
                // SqlDbType.Int | SqlDbType.Long
                case SqlDbType.Int:
                    return "Long";
                // SqlDbType.SmallInt | SqlDbType.Numeric(10, 0)
                // SqlDbType.TinyInt | SqlDbType.Numeric(10, 0)
                case SqlDbType.SmallInt:
                case SqlDbType.TinyInt:
                    return "Numeric (10, 0)";
                // SqlDbType.Bit | SqlDbType.Logical
                case SqlDbType.Bit:
                    return "Logical";

                // SqlDbType.DateTime | SqlDbType.Date
                // SqlDbType.SmallDateTime | SqlDbType.Date
                // SqlDbType.Date | SqlDbType.Date
                // SqlDbType.DateTime2 | SqlDbType.Date
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.DateTime2:
                    return "Date";
                // DateTimeOffset is not supported in DBF format.
                case SqlDbType.DateTimeOffset:
                    return "Memo";
                // SqlDbType.Time | SqlDbType.Memo
                case SqlDbType.Time:
                    return "Memo";

                // SqlDbType.Float | SqlDbType.Float
                // SqlDbType.Real | SqlDbType.Float
                case SqlDbType.Float:
                case SqlDbType.Real:
                    return "Float";
                // SqlDbType.Decimal | SqlDbType.Memo
                case SqlDbType.Decimal: // Store decimals as memo to preserve necessary decimal digits
                // SqlDbType.Money | SqlDbType.Memo
                case SqlDbType.Money: // Store decimals as memo to preserve necessary decimal digits
                // SqlDbType.SmallMoney | SqlDbType.Memo
                case SqlDbType.SmallMoney: // Store decimals as memo to preserve necessary decimal digits
                    return "Memo";

                // SqlDbType.Char | SqlDbType.Character
                case SqlDbType.Char:
                // SqlDbType.NChar | SqlDbType.Character
                case SqlDbType.NChar:
                // SqlDbType.NVarChar | SqlDbType.Character
                case SqlDbType.NVarChar:
                // SqlDbType.VarChar | SqlDbType.Character
                case SqlDbType.VarChar:
                    if (column.Size <= 254)
                        return string.Format("Character ({0})", column.Size);
                    return "Memo";
                // SqlDbType.NText | SqlDbType.Memo
                case SqlDbType.NText:
                // SqlDbType.UniqueIdentifier | SqlDbType.Memo
                case SqlDbType.UniqueIdentifier:
                // SqlDbType.Text | SqlDbType.Memo
                case SqlDbType.Text:
                // SqlDbType.Variant | SqlDbType.Memo
                case SqlDbType.Variant:
                // SqlDbType.Xml | SqlDbType.Memo
                case SqlDbType.Xml:
                    return "Memo";

                // SqlDbType.Binary | SqlDbType.Memo
                case SqlDbType.Binary:
                // SqlDbType.Image | SqlDbType.Memo
                case SqlDbType.Image:
                // SqlDbType.Timestamp | SqlDbType.Memo
                case SqlDbType.Timestamp:
                // SqlDbType.VarBinary | SqlDbType.Memo
                case SqlDbType.VarBinary:
                // SqlDbType.Udt | SqlDbType.Memo
                case SqlDbType.Udt:
                    return "Memo";

                default:
                    // This is never reached...
                    return "Memo";
            }
        }

        /// <summary>
        /// Gets the DBF column name for the given export table column using
        /// the column mappings configuration.
        /// </summary>
        /// <param name="column">Export table column.</param>
        /// <returns>Mapped DBF column alias or column name if not found.</returns>
        private string GetColumnName(ExportTableColumn column)
        {
            DbfTableMapping tableMapping = m_configuration.TableMappings
                .Where(mapping => mapping.TableName == CurrentTable.FullName)
                .FirstOrDefault();
            if (tableMapping == null) return column.Name;
            DbfColumnMapping columnMapping = tableMapping.ColumnMappings
                .Where(mapping => mapping.ColumnName == column.Name)
                .FirstOrDefault();
            if (columnMapping != null && !string.IsNullOrEmpty(columnMapping.Alias))
                return columnMapping.Alias;
            return column.Name;
        }

        /// <summary>Converts the byte array to a string.</summary>
        private static string Convert(byte[] bytes)
        {
            return bytes.Length > 0 ? BinaryDataFormatter.Format(bytes, includeHexPrefix: true) 
                : string.Empty;
        }

        /// <summary>Export configuration.</summary>
        private readonly DbfExportConfiguration m_configuration;
    }
}
