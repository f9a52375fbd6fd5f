namespace SelsaRen.Common.Scripting
{
    /// <summary>A named column.</summary>
    public interface IColumn
    {
        /// <summary>Gets the column name.</summary>
        string Name { get; }
    }
}
