using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Core.Configuration
{
    /// <summary>
    /// A checked column of the main grid with the table or view it belongs to.
    /// </summary>
    public class CheckedObjectInfo
    {
        /// <summary>Gets or sets the table or view.</summary>
        public ITableInfo TableInfo { get; set; }

        /// <summary>Gets or sets the column.</summary>
        public IColumnInfo ColumnInfo { get; set; }
    }
}
