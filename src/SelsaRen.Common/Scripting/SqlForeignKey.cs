using System.Collections.Generic;

namespace SelsaRen.Common.Scripting
{
    /// <summary>A foreign key of a table.</summary>
    public sealed class SqlForeignKey
    {
        private readonly List<SqlColumn> m_columns = new List<SqlColumn>();

        internal SqlForeignKey(SqlTable parent, string name, SqlTable referencedTable)
        {
            Parent = parent;
            Name = name;
            ReferencedTable = referencedTable;
        }

        /// <summary>Gets the foreign key name.</summary>
        public string Name { get; }

        /// <summary>Gets the table on which the foreign key is defined.</summary>
        public SqlTable Parent { get; }

        /// <summary>Gets the referenced table.</summary>
        public SqlTable ReferencedTable { get; }

        /// <summary>Gets the referencing columns of <see cref="Parent"/>.</summary>
        public IReadOnlyList<SqlColumn> FKColumns => m_columns;

        internal void AddColumn(SqlColumn column) => m_columns.Add(column);
    }
}
