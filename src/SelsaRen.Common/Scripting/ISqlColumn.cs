namespace SelsaRen.Common.Scripting
{
    /// <summary>A column with a SQL Server data type.</summary>
    public interface ISqlColumn : IColumn
    {
        /// <summary>Gets the base system type name in lower case (CLR types bracketed, e.g. <c>[geography]</c>).</summary>
        string NativeTypeName { get; }

        /// <summary>Gets the 1-based position of the column in its table or view.</summary>
        int ColumnId { get; }
    }
}
