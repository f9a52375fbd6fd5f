namespace SelsaRen.Pump.Core.Helpers
{
    using System.ComponentModel;
    using Engine.Database;

    /// <summary>
    /// A row of the binary (BLOB) column grid (see <see cref="BinaryColumnMapper"/>): a binary column of the exported
    /// table and the folder its values are written to, resolved from the folder template; the row tells the grid when
    /// the template changes.
    /// </summary>
    internal sealed class BinaryColumnMapping : INotifyPropertyChanged
    {
        private readonly string m_tableName;
        private readonly FolderPathResolver m_folderPathResolver;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="tableName">The full name of the table.</param>
        /// <param name="column">The binary column.</param>
        /// <param name="folderPathResolver">Resolves the folder of a table's field.</param>
        public BinaryColumnMapping(string tableName, IColumnInfo column, FolderPathResolver folderPathResolver)
        {
            m_tableName = tableName;
            m_folderPathResolver = folderPathResolver;
            Column = column;
            m_folderPathResolver.FolderPathChanged +=
                (sender, args) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FolderPath)));
        }

        /// <summary>
        /// Occurs when the folder changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the column.
        /// </summary>
        public IColumnInfo Column { get; }

        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        public string Field => Column.Name;

        /// <summary>
        /// Gets the folder the values of the column are written to.
        /// </summary>
        public string FolderPath => m_folderPathResolver.ResolvePath(m_tableName, Field);
    }
}
