using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Core.Helpers
{
	/// <summary>
	/// Keeps one grid-bound list of mappings for the current table. It also caches a copy of each
	/// mapping list per key, so edits survive switching tables.
	/// </summary>
	internal abstract class ColumnMapper<T> where T : class
	{
		#region Construction

		internal ColumnMapper(GridView gridView)
		{
			m_gridView = gridView;
			// The grid stays bound to this one list. It is only changed in place and never
			// replaced, so the grid always reflects it.
			m_gridView.DataController.DataSource = m_mappedColumns;
		}

		#endregion // Construction

		#region Public Methods

		/// <summary>
		/// A null table clears the grid and the current table name, but keeps the cache.
		/// </summary>
		public virtual void MapTable(ITableInfo table, string key = null)
		{
			if (table == null)
			{
				m_mappedTableName = null;
				m_mappedColumns.Clear();
				return;
			}

			// The list is cleared only when the table changes. Remapping the same table keeps its
			// mapping objects and their edits.
			if (m_mappedTableName != table.FullName)
			{
				m_mappedTableName = table.FullName;
				m_mappedColumns.Clear();
			}
			MapColumns(table, key);
		}

		#endregion // Public Methods

		#region Public Properties

		public IReadOnlyDictionary<string, IEnumerable<T>> Mappings
		{
			get { return m_mappings; }
		}

		#endregion // Public Properties

		#region Private Methods

		private void MapColumns(ITableInfo table, string key)
		{
			// With no key, the table name is the key. A separate key keeps a separate mapping set
			// for the same table.
			if (string.IsNullOrEmpty(key))
			{
				key = table.FullName;
			}

			// Get the existing cached mappings, if any
			List<T> mappings = m_mappings.ContainsKey(key) ? (List<T>)m_mappings[key] : null;

		    // Resolve what columns to map.
		    // Stage 1
		    // Go over each of the columns that need to be mapped
		    //  -> If the column is already mapped, change its index in the mapping so that it does not get removed in Stage 2.
		    //      Continue with next column to map.
		    //  -> If the column is not mapped, add it to the mapping.
		    // Stage 2
		    // More mappings can exist than the columns we are trying to map. We need to remove the left over mappings after
		    // stage 1. Columns to remove are:
		    //  -> Those mappings whose index is past the index reached in Stage 1.

            int mappingIndex = 0;
            foreach (IColumnInfo column in GetColumnsToMap(table))
            {
                // Find existing mapping (if it exists).
                T mapping = mappings?.Find(m => GetMappingName(m) == column.Name);

                if (mapping == null)
                {
                    // The column is not mapped. Add it.
                    m_mappedColumns.Insert(mappingIndex++, CreateMapping(column));
                    continue;
                }

                // The column is mapped already.
                int currentMappingIndex = m_mappedColumns.IndexOf(mapping);
                if (currentMappingIndex == -1)
                {
                    m_mappedColumns.Insert(mappingIndex++, mapping);
                    continue;
                }

                // Mappings between here and the match belong to columns no longer in the table.
                // For example, with [A,B,C] mapped and columns [A,C], B at index 1 is removed when
                // C is found at 2.
                if (currentMappingIndex > mappingIndex)
                {
                    // Remove columns that are no longer on the table from the mapping
                    RemoveMappedColumns(mappingIndex, currentMappingIndex - 1);
                }

                mappingIndex++;
            }

            // Drops trailing mappings left after the last column. If nothing is left over, end is
            // below start and nothing is removed.
            RemoveMappedColumns(mappingIndex, m_mappedColumns.Count - 1);
            // Stores a copy, so later edits to the bound list don't change the cached set.
            m_mappings[key] = m_mappedColumns.ToList();
        }

        /// <summary>
        /// Removes the inclusive range [startIndex, endIndex] by removing at startIndex repeatedly.
        /// An empty or reversed range removes nothing.
        /// </summary>
        private void RemoveMappedColumns(int startIndex, int endIndex)
		{
            for (var i = 0; i <= endIndex - startIndex; i++)
            {
                m_mappedColumns.RemoveAt(startIndex);
            }
        }

        #endregion // Private Methods

        #region Data Members

        private readonly GridView m_gridView;
		private string m_mappedTableName;
		protected string MappedTableName => m_mappedTableName;
		protected abstract IEnumerable<IColumnInfo> GetColumnsToMap(ITableInfo table);
		protected abstract string GetMappingName(T mapping);
		protected abstract T CreateMapping(IColumnInfo column);

		private readonly BindingList<T> m_mappedColumns = new BindingList<T>();

		private readonly Dictionary<string, IEnumerable<T>> m_mappings = new Dictionary<string, IEnumerable<T>>();
        #endregion
    }
}
