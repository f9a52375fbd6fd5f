using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Base of the readers of import sources. A subclass reads one source row at a time and adds its values
    /// in source column order (<see cref="AddValue"/>); this class presents the row as a record of the target
    /// table: ordinal i is the target column with ColumnId i + 1, and its value is the source value of the column
    /// mapping of that target column, converted to the column type by <see cref="DataConverter"/>.
    /// </summary>
    internal abstract class ImportDataReader : IDataReader
    {
        #region Constructors

        /// <summary>Constructor.</summary>
        /// <param name="databaseConnector">Connector of the target database.</param>
        /// <param name="configuration">Import configuration (target table and column mappings).</param>
        protected ImportDataReader(DatabaseConnector databaseConnector, ImportConfiguration configuration)
        {
            m_databaseConnector = databaseConnector ?? throw new ArgumentNullException(nameof(databaseConnector));
            m_configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        #endregion

        #region Reading

        /// <summary>
        /// Reads the next source row.
        /// </summary>
        /// <returns>True if a row was read, false at the end of the source.</returns>
        public async Task<bool> ReadAsync()
        {
            // Values of the previous row are cleared first, so nothing stale remains when the
            // source ends.
            BeginRow();
            return await ReadValuesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the next source row (used by SqlBulkCopy).
        /// </summary>
        /// <returns>True if a row was read, false at the end of the source.</returns>
        public bool Read()
        {
            BeginRow();
            return ReadValues();
        }

        /// <summary>Reads the values of the next source row with <see cref="AddValue"/>.</summary>
        /// <returns>False at the end of the source.</returns>
        protected abstract bool ReadValues();

        /// <summary>Reads the values of the next source row with <see cref="AddValue"/>.</summary>
        /// <returns>False at the end of the source.</returns>
        protected abstract Task<bool> ReadValuesAsync();

        /// <summary>Creates the converter of source values to target column values.</summary>
        protected virtual DataConverter CreateDataConverter()
        {
            return new DataConverter();
        }

        /// <summary>
        /// Gets the value of a mapped target column whose source column is missing in the current row.
        /// </summary>
        /// <param name="column">The target column.</param>
        protected virtual object GetMissingMappingValue(ISqlTabledObjectColumn column)
        {
            throw new InvalidOperationException(string.Format("The import row has no value for the column {0}.", column.QualifiedName));
        }

        /// <summary>
        /// Gets whether source values are taken by the column mappings of the configuration (true) or by position (false).
        /// </summary>
        protected virtual bool MapColumns => true;

        /// <summary>Adds the next value of the current source row.</summary>
        /// <param name="value">The source value.</param>
        protected void AddValue(object value)
        {
            m_values.Add(value);
        }

        /// <summary>Gets the converter of source values to target column values.</summary>
        protected DataConverter DataConverter => m_dataConverter ?? (m_dataConverter = CreateDataConverter());

        /// <summary>Gets the columns of the target table.</summary>
        protected IEnumerable<ISqlTabledObjectColumn> TargetTableColumns => Columns.Where(column => column != null);

        /// <summary>Finds a target table column by name (case-insensitive).</summary>
        /// <param name="name">The column name.</param>
        /// <returns>The column, or null.</returns>
        protected ISqlTabledObjectColumn FindTargetTableColumn(string name)
        {
            return TargetTableColumns.FirstOrDefault(column => string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Gets the name of a target table column.</summary>
        protected static string GetName(ISqlTabledObjectColumn column)
        {
            return column.Name;
        }

        #endregion

        #region IDataRecord implementation

        /// <summary>Gets the converted value of the target column at an ordinal.</summary>
        /// <param name="i">The ordinal (ColumnId - 1).</param>
        public virtual object GetValue(int i)
        {
            var column = GetColumn(i);
            if (column == null)
                return DBNull.Value;

            // GetColumn must run first because it loads Columns, which sizes m_record and
            // m_isConverted. A value is converted once per row and cached until BeginRow clears
            // the flags.
            if (m_isConverted[i])
                return m_record[i];

            var sourceIndex = SourceIndexes[i];
            object value;
            // Example: a mapping with source index 5 on a row of 3 values goes to
            // GetMissingMappingValue, which throws unless overridden. An unmapped column (-1)
            // reads as NULL.
            if (sourceIndex < 0)
                value = DBNull.Value;
            else if (sourceIndex >= m_values.Count)
                value = GetMissingMappingValue(column);
            else
                value = ConvertValue(m_values[sourceIndex], column);

            m_record[i] = value;
            m_isConverted[i] = true;
            return value;
        }

        /// <summary>Gets the number of target table columns.</summary>
        public int FieldCount => Columns.Length;
        public object this[int i] => GetValue(i);
        public object this[string name] => GetValue(GetOrdinal(name));
        public string GetName(int i) => GetColumn(i)?.Name ?? string.Empty;
        public string GetDataTypeName(int i) => GetColumn(i)?.NativeTypeName ?? string.Empty;

        public int GetOrdinal(string name)
        {
            var column = FindTargetTableColumn(name);
            if (column == null)
                throw new IndexOutOfRangeException(name);
            // The ordinal is ColumnId - 1, the same layout as Columns.
            return column.ColumnId - 1;
        }

        public Type GetFieldType(int i)
        {
            var column = GetColumn(i);
            if (column == null)
                return typeof(object);

            // These CLR types go into the schema table; a type not listed is reported as object.
            switch (DatabaseConnector.GetColumnType(column))
            {
                case SqlDbType.BigInt: return typeof(long);
                case SqlDbType.Int: return typeof(int);
                case SqlDbType.SmallInt: return typeof(short);
                case SqlDbType.TinyInt: return typeof(byte);
                case SqlDbType.Bit: return typeof(bool);
                case SqlDbType.Float: return typeof(double);
                case SqlDbType.Real: return typeof(float);
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney: return typeof(decimal);
                case SqlDbType.Date:
                case SqlDbType.DateTime:
                case SqlDbType.DateTime2:
                case SqlDbType.SmallDateTime: return typeof(DateTime);
                case SqlDbType.DateTimeOffset: return typeof(DateTimeOffset);
                case SqlDbType.Time: return typeof(TimeSpan);
                case SqlDbType.UniqueIdentifier: return typeof(Guid);
                case SqlDbType.Binary:
                case SqlDbType.VarBinary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp: return typeof(byte[]);
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.VarChar:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.NText:
                case SqlDbType.Xml: return typeof(string);
                default: return typeof(object);
            }
        }

        public int GetValues(object[] values)
        {
            // Fills as many values as both the array and the row hold.
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public bool IsDBNull(int i)
        {
            var value = GetValue(i);
            // Checking for NULL converts the value, so conversion errors surface here too.
            return value == null || value == DBNull.Value;
        }

        public bool GetBoolean(int i) => (bool)GetValue(i);
        public byte GetByte(int i) => (byte)GetValue(i);
        public char GetChar(int i) => (char)GetValue(i);
        public Guid GetGuid(int i) => (Guid)GetValue(i);
        public short GetInt16(int i) => (short)GetValue(i);
        public int GetInt32(int i) => (int)GetValue(i);
        public long GetInt64(int i) => (long)GetValue(i);
        public float GetFloat(int i) => (float)GetValue(i);
        public double GetDouble(int i) => (double)GetValue(i);
        public string GetString(int i) => (string)GetValue(i);
        public decimal GetDecimal(int i) => (decimal)GetValue(i);
        public DateTime GetDateTime(int i) => (DateTime)GetValue(i);

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) =>
            CopyArray((byte[])GetValue(i), fieldOffset, buffer, bufferoffset, length);
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) =>
            CopyArray(((string)GetValue(i)).ToCharArray(), fieldoffset, buffer, bufferoffset, length);
        public IDataReader GetData(int i) => throw new NotSupportedException();

        #endregion

        #region IDataReader implementation

        public int Depth => 0;
        public bool IsClosed => m_isClosed;
        public int RecordsAffected => -1;
        public bool NextResult() => false;
        public void Close() => Dispose();

        /// <summary>Describes the target table columns (ColumnName, ColumnOrdinal, DataType, DataTypeName).</summary>
        public DataTable GetSchemaTable()
        {
            var table = new DataTable("SchemaTable");
            table.Columns.Add("ColumnName", typeof(string));
            table.Columns.Add("ColumnOrdinal", typeof(int));
            table.Columns.Add("DataType", typeof(Type));
            table.Columns.Add("DataTypeName", typeof(string));
            for (var i = 0; i < FieldCount; i++)
                table.Rows.Add(GetName(i), i, GetFieldType(i), GetDataTypeName(i));
            return table;
        }

        /// <summary>Releases the source of the reader.</summary>
        public virtual void Dispose()
        {
            // This only marks the reader closed; subclasses release their source.
            m_isClosed = true;
        }

        #endregion

        #region Private members

        private void BeginRow()
        {
            m_values.Clear();
            Array.Clear(m_isConverted, 0, m_isConverted.Length);
        }

        private object ConvertValue(object value, ISqlTabledObjectColumn column)
        {
            // A value of no type (such as an empty spreadsheet cell) is NULL...
            if (value is IConvertible convertible && convertible.GetTypeCode() == TypeCode.Empty)
                return DBNull.Value;

            var dbType = DatabaseConnector.GetColumnType(column);
            try
            {
                return DataConverter.Convert(value, dbType, column.NativeTypeName);
            }
            catch (Exception exception) when (exception is FormatException || exception is OverflowException)
            {
                throw new ApplicationException(string.Format(Resources.ConvertImportValueError, value, dbType), exception);
            }
        }

        private ISqlTabledObjectColumn GetColumn(int i)
        {
            if (i < 0 || i >= FieldCount)
                throw new IndexOutOfRangeException(i.ToString());
            return Columns[i];
        }

        private static long CopyArray<T>(T[] source, long sourceOffset, T[] buffer, int bufferOffset, int length)
        {
            // A null buffer asks for the full length, as IDataRecord expects.
            if (buffer == null)
                return source.Length;

            // At most the remaining elements are copied: a source of 10 from offset 8 with length
            // 5 copies 2, and an offset past the end copies 0.
            var count = (int)Math.Max(0, Math.Min(length, source.Length - sourceOffset));
            Array.Copy(source, sourceOffset, buffer, bufferOffset, count);
            return count;
        }

        /// <summary>Target table columns by ordinal (ColumnId - 1); a gap in the column ids is a null entry.</summary>
        private ISqlTabledObjectColumn[] Columns
        {
            get
            {
                if (m_columns == null)
                {
                    // A missing target table is reported on first use of the columns, not in the
                    // constructor.
                    var tabledObject = m_databaseConnector.GetTabledObject(m_configuration.TargetTable);
                    if (tabledObject == null)
                        throw new InvalidOperationException(string.Format(Resources.ImportToNonExistentTableError, m_configuration.TargetTableName));

                    var columns = tabledObject.Columns.OfType<ISqlTabledObjectColumn>().ToList();
                    // The length is the highest ColumnId, so ids 1, 2 and 4 give four entries with
                    // entry 2 null. Such a gap reads as DBNull, with an empty name and type
                    // object.
                    var result = new ISqlTabledObjectColumn[columns.Count == 0 ? 0 : columns.Max(column => column.ColumnId)];
                    foreach (var column in columns)
                        result[column.ColumnId - 1] = column;

                    // These are created together with the columns, so their lengths always equal
                    // FieldCount.
                    m_record = new object[result.Length];
                    m_isConverted = new bool[result.Length];
                    m_columns = result;
                }

                return m_columns;
            }
        }

        /// <summary>Source value index by ordinal; -1 for an unmapped target column.</summary>
        private int[] SourceIndexes
        {
            get
            {
                if (m_sourceIndexes == null)
                {
                    var result = new int[FieldCount];
                    for (var i = 0; i < result.Length; i++)
                    {
                        if (!MapColumns)
                        {
                            // By position, ordinal i takes source value i, even across gaps in the
                            // column ids.
                            result[i] = i;
                            continue;
                        }

                        // Mappings match the column name case-insensitively, and the first match
                        // wins. Gap entries and unmapped columns get -1.
                        var mapping = m_configuration.ColumnMappings.FirstOrDefault(m => Columns[i] != null
                            && string.Equals(m.TargetColumnName, Columns[i].Name, StringComparison.OrdinalIgnoreCase));
                        result[i] = mapping?.SourceColumnIndex ?? -1;
                    }

                    m_sourceIndexes = result;
                }

                return m_sourceIndexes;
            }
        }

        private readonly DatabaseConnector m_databaseConnector;
        private readonly ImportConfiguration m_configuration;
        private readonly List<object> m_values = new List<object>();
        private DataConverter m_dataConverter;
        private ISqlTabledObjectColumn[] m_columns;
        private int[] m_sourceIndexes;
        private object[] m_record = new object[0];
        private bool[] m_isConverted = new bool[0];
        private bool m_isClosed;

        #endregion
    }
}
