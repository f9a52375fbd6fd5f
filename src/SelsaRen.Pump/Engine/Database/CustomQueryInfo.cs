using System.Collections.Generic;
using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Implementation of <see cref="ITableInfo"/> for custom queries.
    /// </summary>
    internal sealed class CustomQueryInfo : ITableInfo
    {
        /// <summary>
        /// Database where table is located.
        /// </summary>
        private string m_databaseName;

        /// <summary>
        /// Server where table is located.
        /// </summary>
        private string m_serverName;

        /// <summary>
        /// Name of the table.
        /// </summary>
        private readonly string m_name;

        /// <summary>
        /// <see cref="CustomQueryColumnInfo"/> for columns in table.
        /// </summary>
        private readonly List<IColumnInfo> m_columns = new List<IColumnInfo>();

        /// <summary>
        /// Initializes new instance of <see cref="CustomQueryInfo"/> class with supplied name.
        /// </summary>
        /// <param name="name">Name of the custom query.</param>
        public CustomQueryInfo(string name)
        {
            // The name is stored as given, without checks or escaping. For name Orders, FullName
            // is Orders and QualifiedName is [dbo].[Orders], because the schema is always dbo.
            m_name = name;
        }

        /// <summary>
        /// Adds supplied <see cref="CustomQueryColumnInfo"/> to table.
        /// </summary>
        /// <param name="column"><see cref="CustomQueryColumnInfo"/> to add to table.</param>
        public void AddColumn(CustomQueryColumnInfo column)
        {
            // Columns keep insertion order, and duplicates or null are not rejected. Columns hands
            // out this same list, so adding a column while it is being enumerated makes the
            // enumeration throw.
            m_columns.Add(column);
        }

        /// <summary>
        /// Gets that columns of the table.
        /// </summary>
        public IEnumerable<IColumnInfo> Columns => m_columns;

        /// <summary>
        /// Gets full name of table (database schema and name where applicable).
        /// </summary>
        public string FullName => Name;

        /// <summary>
        /// Gets value indicating whether this table represents view or not.
        /// </summary>
        public bool IsView => true;

        /// <summary>
        /// Gets name of table (database independent name).
        /// </summary>
        public string Name => m_name;

        /// <summary>
        /// Gets owner name of the table.
        /// </summary>
        public string Owner => "dbo";

        /// <summary>
        /// Gets qualified name of table that can be used in SQL statements.
        /// </summary>
        public string QualifiedName => $"[{Schema}].[{Name}]";

        /// <summary>
        /// Gets database schema where table is located.
        /// </summary>
        public string Schema => "dbo";

        /// <summary>
        /// Gets database name where table is located.
        /// </summary>
        public string DatabaseName
        {
            // The constructor does not set this, so it stays null until assigned.
            get => m_databaseName;
            set => m_databaseName = value;
        }

        /// <summary>
        /// Gets server name where table is located.
        /// </summary>
        public string ServerName
        {
            // The constructor does not set this, so it stays null until assigned.
            get => m_serverName;
            set => m_serverName = value;
        }

        /// <summary>
        /// Gets number of rows in this table.
        /// </summary>
        public int RowCount { get; set; }

        /// <summary>
        /// Gets number of rows in this table prior pre-processing
        /// </summary>
        public long PreProcessRowCount { get; set; }

        /// <summary>
        /// Gets number of rows in this table after post-processing
        /// </summary>
        public long PostProcessRowCount { get; set; }

        /// <summary>
        /// Neither BaseTable nor BaseView is set or read within this class, and both start null.
        /// </summary>
        public SqlTable BaseTable { get; set; }

        public SqlView BaseView { get; set; }
    }
}
