using System.Collections.Generic;
using System.Linq;

namespace SelsaRen.Common.Scripting
{
    /// <summary>An index or the primary key of a table.</summary>
    public sealed class SqlIndex
    {
        private readonly List<SqlColumn> m_columns = new List<SqlColumn>();

        internal SqlIndex(SqlTable parent, string name, bool isPrimaryKey, bool isUnique)
        {
            Parent = parent;
            Name = name;
            IsPrimaryKey = isPrimaryKey;
            IsUnique = isUnique || isPrimaryKey;
        }

        /// <summary>Gets the index name.</summary>
        public string Name { get; }

        /// <summary>Gets the table of the index.</summary>
        public SqlTable Parent { get; }

        /// <summary>Gets a value indicating whether the index is the primary key.</summary>
        public bool IsPrimaryKey { get; }

        /// <summary>Gets a value indicating whether the index is unique.</summary>
        public bool IsUnique { get; }

        /// <summary>Gets the key columns in key order.</summary>
        public IReadOnlyList<SqlColumn> Columns => m_columns;

        /// <summary>Gets the key column list, e.g. <c>[a], [b]</c>.</summary>
        public string ColList => string.Join(", ", m_columns.Select(c => c.QualifiedName));

        internal void AddColumn(SqlColumn column) => m_columns.Add(column);
    }
}
