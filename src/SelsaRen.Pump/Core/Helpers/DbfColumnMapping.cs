namespace SelsaRen.Pump.Core.Helpers
{
    using Engine.Database;

    /// <summary>
    /// A row of the DBF column mapping grid (see <see cref="DbfColumnMapper"/>): a column of the exported table
    /// and the name of its DBF field, which may hold at most 10 characters.
    /// </summary>
    internal sealed class DbfColumnMapping
    {
        /// <summary>
        /// The longest name of a DBF field
        /// </summary>
        private const int MAX_FIELD_NAME_LENGTH = 10;

        /// <summary>
        /// Initializes a new instance of the class; the field name is the column name, cut to the DBF limit.
        /// </summary>
        /// <param name="column">The column.</param>
        public DbfColumnMapping(IColumnInfo column)
        {
            Column = column;
            Alias = column.Name.Length > MAX_FIELD_NAME_LENGTH ? column.Name.Substring(0, MAX_FIELD_NAME_LENGTH) : column.Name;
        }

        /// <summary>
        /// Gets the column.
        /// </summary>
        public IColumnInfo Column { get; }

        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        public string Name => Column.Name;

        /// <summary>
        /// Gets or sets the name of the DBF field.
        /// </summary>
        public string Alias { get; set; }
    }
}
