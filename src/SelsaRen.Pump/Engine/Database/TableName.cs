namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Class representing name of table with additional information.
    /// </summary>
    internal sealed class TableName
    {
        /// <summary>
        /// Initializes new instance of <see cref="TableName"/> class with supplied name.
        /// </summary>
        /// <param name="name">Base name of table.</param>
        /// <param name="fullName">Full name of table.</param>
        /// <param name="qualifiedName">Qualified name of table.</param>
        public TableName(string name, string fullName, string qualifiedName)
        {
            // Values are stored without checking, and the private setters keep them fixed after
            // construction. When built by TableNameParser.Parse, Name has its brackets removed and
            // QualifiedName has them added.
            Name = name;
            FullName = fullName;
            QualifiedName = qualifiedName;
        }

        /// <summary>
        /// Gets simple name of table.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets full name of table (with schema if supplied).
        /// </summary>
        public string FullName { get; private set; }

        /// <summary>
        /// Gets qualified name of table (with schema if supplied) to use in SQL statements.
        /// </summary>
        public string QualifiedName { get; private set; }
    }
}
