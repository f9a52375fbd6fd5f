namespace SelsaRen.Common.Scripting
{
    /// <summary>A database object that belongs to a schema.</summary>
    public interface ISql2005SchemaScopedObject
    {
        /// <summary>Gets the schema name.</summary>
        string SchemaName { get; }
    }
}
