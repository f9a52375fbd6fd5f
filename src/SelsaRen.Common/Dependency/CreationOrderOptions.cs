namespace SelsaRen.Common.Dependency
{
    /// <summary>Options of <see cref="ServerParser.EstablishCreationOrder"/>.</summary>
    public sealed class CreationOrderOptions
    {
        /// <summary>Gets or sets the objects to order; null orders every parsed object of the database.</summary>
        public OrderItem[] ForObjects { get; set; }

        /// <summary>Gets or sets the classes of objects to keep; null or empty keeps every class.</summary>
        public ItemClass[] ForObjectsClasses { get; set; }

        /// <summary>Gets or sets whether the order is reversed (referencing objects first, e.g. for deleting).</summary>
        public bool ReverseOrder { get; set; }
    }
}
