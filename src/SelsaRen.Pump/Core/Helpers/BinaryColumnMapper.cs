/*
 * Specializes the generic column mapper for binary columns. The base class binds a grid view to
 * its mapping list. This class supplies a table's binary columns, matches existing mappings to
 * columns by their Field value, and builds new mappings that carry the table name and one folder
 * path resolver shared by all of them.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.Core.DataReader;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Core.FormData;

namespace SelsaRen.Pump.Core.Helpers
{
	internal sealed class BinaryColumnMapper : ColumnMapper<BinaryColumnMapping>
	{
		#region Construction

		public BinaryColumnMapper(GridView gridView, FolderPathResolver folderPathResolver)
			: base(gridView)
		{
			m_folderPathResolver = folderPathResolver;
		}

		#endregion // Construction

		#region ColumnMapper Members

		protected override IEnumerable<IColumnInfo> GetColumnsToMap(ITableInfo table)
		{
			return DatabaseInfoReader.GetBinaryColumns(table);
		}

		protected override string GetMappingName(BinaryColumnMapping mapping)
		{
			return mapping.Field;
		}

		protected override BinaryColumnMapping CreateMapping(IColumnInfo column)
		{
			// MapTable sets MappedTableName before mapping columns, so each new mapping records
			// the table currently being mapped.
			return new BinaryColumnMapping(MappedTableName, column, m_folderPathResolver);
		}

		#endregion

		#region Private Members

		private readonly FolderPathResolver m_folderPathResolver;

		#endregion
	}
}
