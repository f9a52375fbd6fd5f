using SelsaRen.Common.Scripting;

namespace SelsaRen.Common.Dependency
{
    /// <summary>A table or view parsed by <see cref="ServerParser"/>.</summary>
    public sealed class OrderItem
    {
        /// <summary>Initializes new instance of <see cref="OrderItem"/> class.</summary>
        internal OrderItem(string databaseName, ItemClass objectType, SqlCommentedObject source)
        {
            DatabaseName = databaseName;
            ObjectType = objectType;
            Source = source;
        }

        /// <summary>Gets the database name.</summary>
        public string DatabaseName { get; }

        /// <summary>Gets the schema name.</summary>
        public string SchemaName => Source.SchemaName;

        /// <summary>Gets the object name.</summary>
        public string ObjectName => Source.Name;

        /// <summary>Gets the class of the object.</summary>
        public ItemClass ObjectType { get; }

        /// <summary>Gets the table or view read by the scripter.</summary>
        internal SqlCommentedObject Source { get; }
    }
}
