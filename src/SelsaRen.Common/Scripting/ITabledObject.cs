using System.Collections;

namespace SelsaRen.Common.Scripting
{
    /// <summary>A database object that has columns (table or view).</summary>
    public interface ITabledObject
    {
        /// <summary>Gets the columns (<see cref="ISqlTabledObjectColumn"/>) in column order.</summary>
        IList Columns { get; }

        /// <summary>Gets the qualified name, <c>[schema].[name]</c>.</summary>
        string QualifiedName { get; }
    }
}
