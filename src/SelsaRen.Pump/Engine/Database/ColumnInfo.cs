using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Implementation of <see cref="IColumnInfo"/> for columns read from database.
    /// </summary>
    internal sealed class ColumnInfo : IColumnInfo
    {
        /// <summary>
        /// Initializes new instance of <see cref="ColumnInfo"/> class with supplied
        /// <see cref="SelsaRen.Common.Scripting.SqlColumn"/>.
        /// </summary>
        /// <param name="column"><see cref="SelsaRen.Common.Scripting.SqlColumn"/> to use.</param>
        public ColumnInfo(SqlColumn column)
        {
            // The column must not be null. Values are copied here, so later changes to the
            // SqlColumn show only through BaseColumn.
            Name = column.Name;
            Type = column.NativeTypeName;
            Length = column.Length;
            IsPrimaryKey = column.InPrimaryKey;
            BaseColumn = column;
        }

        /// <summary>
        /// Gets column name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets column type.
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Gets column length in bytes.
        /// </summary>
        public int Length { get; private set; }

        /// <summary>
        /// Gets value indicating whether this column is primary key or not.
        /// </summary>
        public bool IsPrimaryKey { get; private set; }

        public SqlColumn BaseColumn { get; private set; }

        /// <summary>
        /// This is null when the column's parent is not a SqlTable, for example a view, so callers
        /// must check it.
        /// </summary>
        public SqlTable BaseTable => BaseColumn.Parent as SqlTable;
    }
}
