using System;
using System.Data;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// A column of an exported table, read from a row of the schema table of the export data reader
    /// (<see cref="IDataReader.GetSchemaTable"/>).
    /// </summary>
    internal sealed class ExportTableColumn
    {
        /// <summary>Constructor.</summary>
        /// <param name="schemaRow">The schema table row that describes the column.</param>
        public ExportTableColumn(DataRow schemaRow)
        {
            // Field<T> with a non-nullable type throws on DBNull, so ColumnName and ColumnOrdinal
            // must always be present; the optional schema fields below are read as nullable types
            // and given defaults instead.
            Name = schemaRow.Field<string>("ColumnName");
            ColumnOrdinal = schemaRow.Field<int>("ColumnOrdinal");
            // The cast does not check the value, so a provider type outside SqlDbType gives an
            // undefined enum value and matches no case in the exporters' type switches.
            DbType = (SqlDbType)schemaRow.Field<int>("ProviderType");
            // Null becomes empty so QualifiedDbTypeName never calls Substring on null.
            DbTypeName = schemaRow.Field<string>("DataTypeName") ?? string.Empty;
            // Unreported sizes, precisions and scales become 0.
            Size = schemaRow.Field<int?>("ColumnSize") ?? 0;
            NumericPrecision = schemaRow.Field<short?>("NumericPrecision") ?? 0;
            NumericScale = schemaRow.Field<short?>("NumericScale") ?? 0;
            // An unreported nullability counts as nullable; unreported identity, key and hidden
            // flags count as false.
            AllowNull = schemaRow.Field<bool?>("AllowDBNull") ?? true;
            IsIdentity = schemaRow.Field<bool?>("IsIdentity") ?? false;
            IsKey = schemaRow.Field<bool?>("IsKey") ?? false;
            IsHidden = schemaRow.Field<bool?>("IsHidden") ?? false;
        }

        /// <summary>The column name.</summary>
        public string Name { get; }

        /// <summary>The bracketed column name, such as [Name].</summary>
        public string QualifiedName => "[" + Name.Replace("]", "]]") + "]";

        /// <summary>The SQL Server type of the column.</summary>
        public SqlDbType DbType { get; }

        /// <summary>The SQL Server type name as the server reports it, such as nvarchar or db.sys.hierarchyid.</summary>
        public string DbTypeName { get; }

        /// <summary>The bracketed type name without its database and schema, such as [nvarchar].</summary>
        public string QualifiedDbTypeName => "[" + DbTypeName.Substring(DbTypeName.LastIndexOf('.') + 1) + "]";

        /// <summary>The column size in characters or bytes.</summary>
        public int Size { get; }

        /// <summary>The numeric precision.</summary>
        public short NumericPrecision { get; }

        /// <summary>The numeric scale.</summary>
        public short NumericScale { get; }

        /// <summary>Indicates whether the column allows nulls.</summary>
        public bool AllowNull { get; }

        /// <summary>Indicates whether the column is an identity column.</summary>
        public bool IsIdentity { get; }

        /// <summary>Indicates whether the column is part of the key of the table.</summary>
        public bool IsKey { get; }

        /// <summary>Indicates whether the column was added by the server only to identify the rows.</summary>
        public bool IsHidden { get; }

        /// <summary>The ordinal of the column in the data reader.</summary>
        public int ColumnOrdinal { get; }

        /// <summary>The index of the column among the exported columns.</summary>
        public int Index { get; set; }
    }
}
