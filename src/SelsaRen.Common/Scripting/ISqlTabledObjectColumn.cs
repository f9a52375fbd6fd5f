namespace SelsaRen.Common.Scripting
{
    /// <summary>A column of a table or a view.</summary>
    public interface ISqlTabledObjectColumn : ISqlColumn
    {
        /// <summary>Gets a value indicating whether the column is part of the primary key.</summary>
        bool InPrimaryKey { get; }

        /// <summary>Gets a value indicating whether the column is an identity column.</summary>
        bool IsIdentity { get; }

        /// <summary>Gets the quoted column name, <c>[name]</c>.</summary>
        string QualifiedName { get; }
    }
}
