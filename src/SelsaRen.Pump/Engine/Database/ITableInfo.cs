using System.Collections.Generic;
using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Provides base interface for tables and views. 
    /// </summary>
    public interface ITableInfo
    {
        /// <summary>
        /// Gets table name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets table owner name.
        /// </summary>
        string Owner { get; }

        /// <summary>
        /// Gets table schema name.
        /// </summary>
        string Schema { get; }

        /// <summary>
        /// Gets a value which indicates full name of table. Full name contains name and schema.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets qualified name of table. Qualified name represents string in format [schemaName].[tableName].
        /// </summary>
        string QualifiedName { get; }

        /// <summary>
        /// Gets a value which indicates if the instance is a view (<value>true</value> if it is a view, <value>false</value> otherwise).
        /// </summary>
        bool IsView { get; }

        /// <summary>
        /// Gets database name.
        /// </summary>
        string DatabaseName { get; set; }

        /// <summary>
        /// Gets server name.
        /// </summary>
        string ServerName { get; set; }

        /// <summary>
        /// Gets number of rows in the table or view.
        /// </summary>
        int RowCount { get; set; }

        /// <summary>
        /// Gets number of rows in the table or view that was rendered at the start of export. 
        /// </summary>
        long PreProcessRowCount { get; set; }

        /// <summary>
        /// Gets number of rows in the table or view that was rendered after when export was finished. 
        /// </summary>
        long PostProcessRowCount { get; set; }

        /// <summary>
        /// Gets base table for further manipulation.
        /// </summary>
        SqlTable BaseTable { get; }

        /// <summary>
        /// Gets base view for further manipulation.
        /// </summary>
        SqlView BaseView { get; }

        /// <summary>
        /// Gets list of columns in the table.
        /// </summary>
        IEnumerable<IColumnInfo> Columns { get; }
    }
}
