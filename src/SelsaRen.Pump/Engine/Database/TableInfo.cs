/*
 * Describes a database table or view: its names, the scripting object it came from, its columns
 * and its row counts. The constructor copies the names from a SqlObject and keeps that object as
 * BaseTable or BaseView according to its runtime type. DatabaseName, ServerName, the counts and
 * the columns are filled in later by callers, through the setters and AddColumn.
 */
using System.Collections.Generic;
using System.Diagnostics;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Common.Scripting;

namespace SelsaRen.Pump.Engine.Database
{
    [DebuggerDisplay("{FullName}")]
    public sealed class TableInfo : ITableInfo
    {
        #region local variables
        private string m_databaseName;
        private string m_serverName;

        private SqlTable m_baseTable = null;
        private SqlView m_baseView = null;

        private readonly List<IColumnInfo> m_columns = new List<IColumnInfo>();
        #endregion

        #region construction / deconstruction
        public TableInfo(SqlObject sqlObject, bool isView )
        {
            Name = sqlObject.Name;
            Owner = sqlObject.Owner;
            // Schema is set only for objects that implement ISql2005SchemaScopedObject; for any
            // other object it stays null, and FullName falls back to the bare name.
            if (sqlObject is ISql2005SchemaScopedObject sqlSchemaObject)
            {
                Schema = sqlSchemaObject.SchemaName;
            }

            QualifiedName = sqlObject.QualifiedName;
            // IsView comes from the caller and is not checked against the object's type. The type
            // alone decides whether BaseTable or BaseView is set, and an object that is neither
            // leaves both null.
            IsView = isView;

            switch (sqlObject)
            {
                case SqlTable table:
                    m_baseTable = table;
                    break;
                case SqlView view:
                    m_baseView = view;
                    break;
            }
        }

        #endregion

        #region public section
        /// <summary>
        /// Table name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Table owner
        /// </summary>
        public string Owner { get; private set; }

        /// <summary>
        /// Table schema (only if user has the right to one)
        /// </summary>
        public string Schema { get; private set; }

        /// <summary>
        /// Table name qualified with schema (if any)
        /// </summary>
        public string FullName
        {
            get
            {
                // For example, Schema dbo and Name Orders give dbo.Orders, while a null or empty
                // schema gives just Orders.
                if (string.IsNullOrEmpty(Schema))
                {
                    return Name;
                }

                return $"{Schema}.{Name}";
            }
        }

        /// <summary>
        /// Table name qualified with database name, owner and schema (if any)
        /// </summary>
        public string QualifiedName { get; private set; }

        /// <summary>
        ///  Whether the object is a view
        /// </summary>
        public bool IsView { get; private set; }

        public IEnumerable<IColumnInfo> Columns => m_columns;

        public string DatabaseName
        {
            get { return m_databaseName; }
            set { m_databaseName = value; }
        }

        public string ServerName
        {
            get { return m_serverName; }
            set { m_serverName = value; }
        }

        public int RowCount
        {
            get;
            set;
        }

        public long PreProcessRowCount
        {
            get;
            set;
        }

        public long PostProcessRowCount
        {
            get;
            set;
        }

        /// <summary>
        /// Returns SqlTable object
        /// </summary>
        public SqlTable BaseTable => m_baseTable;

        /// <summary>
        /// Returns SqlView object
        /// </summary>
        public SqlView BaseView => m_baseView;

        /// <summary>
        /// Columns are appended in call order with no duplicate check, and the Columns property
        /// exposes this same list, so later additions appear in it.
        /// </summary>
        public void AddColumn(IColumnInfo column) => m_columns.Add(column);
        #endregion
    }
}
