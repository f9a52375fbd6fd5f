/*
 * Picks out the columns of a table whose type name is binary, varbinary, image or timestamp,
 * comparing without regard to case.
 */
using SelsaRen.Pump.Engine.Database;
using System.Collections.Generic;
using System.Linq;

namespace SelsaRen.Pump.Core.DataReader
{
    internal static class DatabaseInfoReader
    {
        private static readonly string[] m_binaryDataTypes = new string[]
        {
            "binary",
            "varbinary",
            "image",
            "timestamp"
        };

        /// <summary>
        /// Returns a new list in the table's column order, which is empty when no column matches.
        /// </summary>
        public static List<IColumnInfo> GetBinaryColumns(ITableInfo table)
        {
            return table.Columns.Where((IColumnInfo column) => CheckIsBinaryColumn(column)).ToList();
        }

        private static bool CheckIsBinaryColumn(IColumnInfo column)
        {
            foreach (string dataType in m_binaryDataTypes)
            {
                if (column.Type.Equals(dataType, System.StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
