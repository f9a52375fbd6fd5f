namespace SelsaRen.Common.Scripting
{
    /// <summary>Classes of database objects that <see cref="Scripting"/> loads and scripts.</summary>
    public enum SqlObjClass
    {
        /// <summary>User table.</summary>
        Table,

        /// <summary>View.</summary>
        View,

        /// <summary>Primary key of a table.</summary>
        PrimaryKey,

        /// <summary>Column of a table or a view.</summary>
        Column
    }
}
