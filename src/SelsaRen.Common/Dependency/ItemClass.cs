namespace SelsaRen.Common.Dependency
{
    /// <summary>Classes of the objects that <see cref="ServerParser"/> orders.</summary>
    public enum ItemClass
    {
        /// <summary>User table.</summary>
        Table,

        /// <summary>View.</summary>
        View
    }
}
