using System;

namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Class for parsing table name.
    /// </summary>
    internal sealed class TableNameParser
    {
        /// <summary>
        /// Message to use when supplied name is empty.
        /// </summary>
        private const string m_invalidNameMessage = "Name cannot be null or empty.";

        /// <summary>
        /// Message to use when supplied schema name is empty.
        /// </summary>
        private const string m_emptySchemaMessage = "Database schema cannot be empty.";

        /// <summary>
        /// Message to use when supplied table name is empty.
        /// </summary>
        private const string m_emptyTableNameMessage = "Table name cannot be empty.";

        /// <summary>
        /// Local storage of table schema.
        /// </summary>
        private string m_schema;

        /// <summary>
        /// Local storage of table name.
        /// </summary>
        private string m_tableName;

        /// <summary>
        /// Parses supplied name of table.
        /// </summary>
        /// <param name="name">Name to parse.</param>
        /// <returns><see cref="TableName"/> class instance representing information about table name, together with different variants of string representations.</returns>
        public TableName Parse(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", m_invalidNameMessage);
            }

            if (name == string.Empty)
            {
                throw new ArgumentException(m_invalidNameMessage, "name");
            }

            // Parse keeps intermediate parts in fields, so one instance must not serve concurrent
            // calls. Only the first dot splits: "db.dbo.T" gives schema "db" and table "dbo.T".
            bool schemaFound = FindSchema(name);
            // The schema check runs first, so "." reports an empty schema rather than an empty
            // table name.
            if (schemaFound && string.IsNullOrEmpty(m_schema))
            {
                throw new ArgumentException(m_emptySchemaMessage, "name");
            }

            // FindSchema leaves m_tableName untouched when there is no dot, so it must be
            // overwritten here, or the previous call's table would be reused.
            if (!schemaFound)
            {
                m_tableName = Trim(name);
            }

            if (string.IsNullOrEmpty(m_tableName))
            {
                throw new ArgumentException(m_emptyTableNameMessage, "name");
            }

            // "[dbo].[Orders]" gives Name "Orders", FullName "dbo.Orders" and QualifiedName
            // "[dbo].[Orders]". "Orders" gives "Orders", "Orders" and "[Orders]".
            return new TableName(m_tableName, FullName, QualifiedName);
        }

        /// <summary>
        /// Finds database schema and name in supplied name finds database schema and name in supplied name.
        /// </summary>
        /// <param name="name">Name to find schema in.</param>
        /// <returns>Boolean - true if database schema is found, otherwise false.</returns>
        private bool FindSchema(string name)
        {
            // Reset
            m_schema = null;

            int dotIndex = name.IndexOf('.');
            if (dotIndex == -1)
            {
                return false;
            }

            m_schema = Trim(name.Substring(0, dotIndex));
            // A trailing dot leaves the table name null, so "dbo." fails the empty table check in
            // Parse.
            m_tableName = dotIndex + 1 < name.Length ? Trim(name.Substring(dotIndex + 1)) : null;

            return true;
        }

        /// <summary>
        /// Trims supplied string.
        /// </summary>
        /// <param name="name">String to trim.</param>
        /// <returns>String - trimmed string from left and right.</returns>
        private static string Trim(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // This removes every leading and trailing bracket but not spaces: "[[T]]" becomes
                // "T", "[]" becomes empty, and " [T] " is unchanged.
                return name.Trim('[', ']');
            }

            return name;
        }

        /// <summary>
        /// Gets full name of table (with name and schema where applicable).
        /// </summary>
        private string FullName
        {
            get
            {
                if (!string.IsNullOrEmpty(m_schema))
                {
                    return $"{m_schema}.{m_tableName}";
                }

                return m_tableName;
            }
        }

        /// <summary>
        /// Gets qualified name of table with schema is fat exists to use in SQL statements).
        /// </summary>
        private string QualifiedName
        {
            get
            {
                if (!string.IsNullOrEmpty(m_schema))
                {
                    return $"[{m_schema}].[{m_tableName}]";
                }

                return $"[{m_tableName}]";
            }
        }
    }
}
