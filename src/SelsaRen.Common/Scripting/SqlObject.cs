namespace SelsaRen.Common.Scripting
{
    /// <summary>Base class of the schema-scoped database objects read from the catalog.</summary>
    public abstract class SqlObject
    {
        internal SqlObject(string owner, string name)
        {
            Owner = owner;
            Name = name;
        }

        /// <summary>Gets the object name.</summary>
        public string Name { get; }

        /// <summary>Gets the owner of the object, that is its schema name.</summary>
        public string Owner { get; }

        /// <summary>Gets the qualified name, <c>[schema].[name]</c>.</summary>
        public string QualifiedName => QuoteName(Owner) + "." + QuoteName(Name);

        /// <summary>Quotes an identifier with brackets, doubling the closing brackets inside it.</summary>
        internal static string QuoteName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }
    }
}
