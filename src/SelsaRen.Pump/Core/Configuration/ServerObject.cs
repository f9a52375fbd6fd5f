using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.UI.Classes.Models;

namespace SelsaRen.Pump.Core.Configuration
{
    /// <summary>
    /// A row of the main grid: one column of a table or view of the project's database, with its check state
    /// and, in an import project, the source column it is mapped to.
    /// </summary>
    public class ServerObject : INotifyPropertyChanged
    {
        private bool m_checked;
        private string m_objectType;
        private string m_tableName;
        private string m_columnName;
        private string m_dataType;
        private string m_keys;
        private bool m_constraints;
        private bool m_identity;
        private bool m_nullable;
        private bool m_unique;
        private ITableInfo m_tableInfo;
        private IColumnInfo m_columnInfo;
        private MappingCbModel m_mapping;

        /// <summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets or sets whether the column is checked (exported).</summary>
        public bool Checked
        {
            get { return m_checked; }
            set { SetField(ref m_checked, value); }
        }

        /// <summary>Gets or sets the kind of the owner object: "Tables" or "Views" (the grid groups by it).</summary>
        public string ObjectType
        {
            get { return m_objectType; }
            set { SetField(ref m_objectType, value); }
        }

        /// <summary>Gets or sets the full name of the table or view.</summary>
        public string TableName
        {
            get { return m_tableName; }
            set { SetField(ref m_tableName, value); }
        }

        /// <summary>Gets or sets the column name.</summary>
        public string ColumnName
        {
            get { return m_columnName; }
            set { SetField(ref m_columnName, value); }
        }

        /// <summary>Gets or sets the data type with its length, e.g. <c>nvarchar(50)</c>.</summary>
        public string DataType
        {
            get { return m_dataType; }
            set { SetField(ref m_dataType, value); }
        }

        /// <summary>Gets or sets the keys the column is part of ("PK", "FK").</summary>
        public string Keys
        {
            get { return m_keys; }
            set { SetField(ref m_keys, value); }
        }

        /// <summary>Gets or sets whether the column has constraints.</summary>
        public bool Constraints
        {
            get { return m_constraints; }
            set { SetField(ref m_constraints, value); }
        }

        /// <summary>Gets or sets whether the column is an identity column.</summary>
        public bool Identity
        {
            get { return m_identity; }
            set { SetField(ref m_identity, value); }
        }

        /// <summary>Gets or sets whether the column allows nulls.</summary>
        public bool Nullable
        {
            get { return m_nullable; }
            set { SetField(ref m_nullable, value); }
        }

        /// <summary>Gets or sets whether the column values are unique.</summary>
        public bool Unique
        {
            get { return m_unique; }
            set { SetField(ref m_unique, value); }
        }

        /// <summary>Gets or sets the table or view the column belongs to.</summary>
        public ITableInfo TableInfo
        {
            get { return m_tableInfo; }
            set { SetField(ref m_tableInfo, value); }
        }

        /// <summary>Gets or sets the column.</summary>
        public IColumnInfo ColumnInfo
        {
            get { return m_columnInfo; }
            set { SetField(ref m_columnInfo, value); }
        }

        /// <summary>Gets or sets the source column the column is mapped to in an import ("None" when not mapped).</summary>
        public MappingCbModel Mapping
        {
            get { return m_mapping; }
            set { SetField(ref m_mapping, value); }
        }

        private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
