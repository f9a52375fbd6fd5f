/*
 * Specializes the generic column mapper so that every column of a table is mapped. Existing
 * mappings are matched to columns by Name, and new ones are built from the column alone without
 * any table name or resolver.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Core.FormData;

namespace SelsaRen.Pump.Core.Helpers
{
    internal sealed class DbfColumnMapper : ColumnMapper<DbfColumnMapping>
	{
		#region Construction

		public DbfColumnMapper(GridView gridView)
			: base(gridView)
		{
		}

		#endregion // Construction

		#region ColumnMapper Members

		protected override string GetMappingName(DbfColumnMapping mapping)
		{
			return mapping.Name;
		}

		protected override IEnumerable<IColumnInfo> GetColumnsToMap(ITableInfo table)
		{
			return table.Columns;
		}

		protected override DbfColumnMapping CreateMapping(IColumnInfo column)
		{
			return new DbfColumnMapping(column);
		}

		#endregion
	}
}
