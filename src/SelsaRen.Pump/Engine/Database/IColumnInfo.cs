using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Represents column name in the table.
    /// </summary>
    public interface IColumnInfo
    {
        /// <summary>
        /// Gets column name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets column type.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Gets column length.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets a value which indicates if the column is primary key or not.
        /// </summary>
        bool IsPrimaryKey { get; }

        /// <summary>
        /// Gets base column for further manipulation.
        /// </summary>
        SqlColumn BaseColumn { get; }

        /// <summary>
        /// Gets the table of the base column (null for a view or a query column).
        /// </summary>
        SqlTable BaseTable { get; }
    }
}
