using System.Linq;

namespace SelsaRen.Common.Scripting
{
    /// <summary>A column of a table or a view.</summary>
    public sealed class SqlColumn : ISqlTabledObjectColumn
    {
        internal SqlColumn(SqlCommentedObject parent, int catalogId)
        {
            Parent = parent;
            CatalogId = catalogId;
        }

        /// <summary>Gets the column name.</summary>
        public string Name { get; internal set; }

        /// <summary>Gets the quoted column name, <c>[name]</c>.</summary>
        public string QualifiedName => SqlObject.QuoteName(Name);

        /// <summary>Gets the base system type name in lower case; aliases are resolved, CLR types are bracketed (<c>[hierarchyid]</c>).</summary>
        public string NativeTypeName { get; internal set; }

        /// <summary>Gets the maximum length in bytes, -1 for (max).</summary>
        public int Length { get; internal set; }

        /// <summary>Gets the precision of numeric types.</summary>
        public int Precision { get; internal set; }

        /// <summary>Gets the scale of numeric and date/time types.</summary>
        public int Scale { get; internal set; }

        /// <summary>Gets a value indicating whether the column allows NULL.</summary>
        public bool IsNullable { get; internal set; }

        /// <summary>Gets a value indicating whether the column is an identity column.</summary>
        public bool IsIdentity { get; internal set; }

        /// <summary>Gets a value indicating whether the column is part of the primary key.</summary>
        public bool InPrimaryKey { get; internal set; }

        /// <summary>Gets the 1-based position of the column (contiguous, even when the catalog has gaps).</summary>
        public int ColumnId { get; internal set; }

        /// <summary>Gets the table or view of the column.</summary>
        public SqlObject Parent { get; }

        /// <summary>Gets the column_id of the column in sys.columns.</summary>
        internal int CatalogId { get; }

        /// <summary>Gets a value indicating whether the column alone is the key of the primary key or of a unique index.</summary>
        public bool Unique()
        {
            return Parent is SqlTable table && table.Indexes.Any(i => i.IsUnique && i.Columns.Count == 1 && i.Columns[0] == this);
        }

        /// <summary>Gets the data type as written in a CREATE TABLE statement, e.g. <c>[nvarchar](50)</c>.</summary>
        internal string ScriptType()
        {
            if (NativeTypeName.StartsWith("["))
            {
                return NativeTypeName;
            }

            string type = SqlObject.QuoteName(NativeTypeName);
            switch (NativeTypeName)
            {
                case "char":
                case "varchar":
                case "binary":
                case "varbinary":
                    return type + (Length == -1 ? "(max)" : "(" + Length + ")");
                case "nchar":
                case "nvarchar":
                    return type + (Length == -1 ? "(max)" : "(" + Length / 2 + ")");
                case "decimal":
                case "numeric":
                    return type + "(" + Precision + ", " + Scale + ")";
                case "time":
                case "datetime2":
                case "datetimeoffset":
                    return type + "(" + Scale + ")";
                default:
                    return type;
            }
        }
    }
}
