using System;
using System.Data;
using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Implementation of <see cref="IColumnInfo"/> for columns read from
    /// custom query schema table.
    /// </summary>
    internal sealed class CustomQueryColumnInfo : IColumnInfo
    {
        /// <summary>
        /// Name of the column.
        /// </summary>
        private readonly string m_name;

        /// <summary>
        /// Type of the column.
        /// </summary>
        private readonly string m_type;

        /// <summary>
        /// Length of the column.
        /// </summary>
        private readonly int m_length;

        /// <summary>
        /// Initializes new instance of <see cref="CustomQueryColumnInfo"/> class
        /// with supplied data row with schema information.
        /// </summary>
        /// <param name="schemaRow">Data row with schema information.</param>
        public CustomQueryColumnInfo(DataRow schemaRow)
        {
            // These schema-table columns are filled by SqlDataReader.GetSchemaTable, which
            // ReadCustomQueryInfoAsync passes in.
            m_name = schemaRow["ColumnName"].ToString();
            m_type = schemaRow["DataTypeName"].ToString();
            // For max-length types SqlClient reports int.MaxValue (2147483647). A DBNull size
            // makes Convert.ToInt32 throw.
            m_length = Convert.ToInt32(schemaRow["ColumnSize"]);
        }

        /// <summary>
        /// Gets value indicating whether this column is primary key or not.
        /// </summary>
        public bool IsPrimaryKey => false;

        /// <summary>
        /// Gets column name.
        /// </summary>
        public string Name => m_name;

        /// <summary>
        /// Gets column type.
        /// </summary>
        public string Type => m_type;

        /// <summary>
        /// Gets column length in bytes.
        /// </summary>
        public int Length => m_length;

        /// <summary>
        /// This stays null until a caller assigns it, and while it is null BaseTable also returns
        /// null.
        /// </summary>
        public SqlColumn BaseColumn { get; set; }

        public SqlTable BaseTable => BaseColumn?.Parent as SqlTable;
    }
}
