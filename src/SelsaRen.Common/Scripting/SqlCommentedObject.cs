using System.Collections;
using System.Collections.Generic;

namespace SelsaRen.Common.Scripting
{
    /// <summary>Base class of the database objects that have columns (tables and views).</summary>
    public abstract class SqlCommentedObject : SqlObject, ITabledObject, ISql2005SchemaScopedObject
    {
        private readonly Scripting m_scripting;
        private readonly List<SqlColumn> m_columns = new List<SqlColumn>();
        private long? m_rowCount;

        internal SqlCommentedObject(Scripting scripting, string owner, string name)
            : base(owner, name)
        {
            m_scripting = scripting;
        }

        /// <summary>Gets the columns in column order.</summary>
        public IReadOnlyList<SqlColumn> Columns => m_columns;

        /// <summary>Gets the schema name.</summary>
        public string SchemaName => Owner;

        /// <summary>Gets the exact number of rows, counted on first use after each reload.</summary>
        public long RowCount => m_rowCount ?? (m_rowCount = m_scripting.CountRows(this)).Value;

        IList ITabledObject.Columns => m_columns;

        /// <summary>Adds a column at the end and numbers it from 1.</summary>
        internal void AddColumn(SqlColumn column)
        {
            m_columns.Add(column);
            column.ColumnId = m_columns.Count;
        }

        /// <summary>Finds a column by its column_id in the catalog.</summary>
        internal SqlColumn FindColumn(int catalogId) => m_columns.Find(c => c.CatalogId == catalogId);
    }
}
