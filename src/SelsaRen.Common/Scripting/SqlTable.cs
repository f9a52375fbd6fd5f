using System.Collections.Generic;
using System.Linq;

namespace SelsaRen.Common.Scripting
{
    /// <summary>A user table with its columns, indexes and foreign keys.</summary>
    public sealed class SqlTable : SqlCommentedObject
    {
        private readonly List<SqlIndex> m_indexes = new List<SqlIndex>();
        private readonly List<SqlForeignKey> m_foreignKeys = new List<SqlForeignKey>();

        internal SqlTable(Scripting scripting, string owner, string name)
            : base(scripting, owner, name)
        {
        }

        /// <summary>Gets the indexes of the table, the primary key included.</summary>
        public IReadOnlyList<SqlIndex> Indexes => m_indexes;

        /// <summary>Gets the foreign keys defined on the table.</summary>
        public IReadOnlyList<SqlForeignKey> ForeignKeys => m_foreignKeys;

        /// <summary>Gets the primary key, or null when the table has none.</summary>
        public SqlIndex PrimaryKey => m_indexes.Find(i => i.IsPrimaryKey);

        /// <summary>Gets a value indicating whether the column is in the primary key, a unique index or a foreign key.</summary>
        /// <param name="colName">Name of the column.</param>
        public bool HasConstraints(string colName)
        {
            return m_indexes.Any(i => i.IsUnique && i.Columns.Any(c => c.Name == colName))
                || m_foreignKeys.Any(fk => fk.FKColumns.Any(c => c.Name == colName));
        }

        internal void AddIndex(SqlIndex index) => m_indexes.Add(index);

        internal void AddForeignKey(SqlForeignKey foreignKey) => m_foreignKeys.Add(foreignKey);
    }
}
