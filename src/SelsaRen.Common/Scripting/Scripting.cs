using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace SelsaRen.Common.Scripting
{
    /// <summary>Reads the tables and views of a database from the catalog views and scripts them.</summary>
    public sealed class Scripting
    {
        /// <summary>User tables and views: object_id, schema, name, type ('U' or 'V').</summary>
        private const string ObjectsQuery =
            "SELECT o.object_id, s.name, o.name, o.type FROM sys.objects o " +
            "JOIN sys.schemas s ON s.schema_id = o.schema_id " +
            "WHERE o.type IN ('U', 'V') AND o.is_ms_shipped = 0 " +
            "ORDER BY s.name, o.name";

        /// <summary>
        /// Columns of the user tables and views, with their declared type and their base system type
        /// (NULL for CLR types, whose system_type_id 240 is no user_type_id).
        /// </summary>
        private const string ColumnsQuery =
            "SELECT c.object_id, c.column_id, c.name, t.name, bt.name, t.is_assembly_type, " +
            "c.max_length, c.precision, c.scale, c.is_nullable, c.is_identity FROM sys.columns c " +
            "JOIN sys.objects o ON o.object_id = c.object_id " +
            "JOIN sys.types t ON t.user_type_id = c.user_type_id " +
            "LEFT JOIN sys.types bt ON bt.user_type_id = c.system_type_id " +
            "WHERE o.type IN ('U', 'V') AND o.is_ms_shipped = 0 " +
            "ORDER BY c.object_id, c.column_id";

        /// <summary>Key columns of the indexes (primary keys included) of the user tables.</summary>
        private const string IndexesQuery =
            "SELECT i.object_id, i.index_id, i.name, i.is_primary_key, i.is_unique, ic.column_id FROM sys.indexes i " +
            "JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id " +
            "JOIN sys.objects o ON o.object_id = i.object_id " +
            "WHERE o.type = 'U' AND o.is_ms_shipped = 0 AND ic.key_ordinal > 0 " +
            "ORDER BY i.object_id, i.index_id, ic.key_ordinal";

        /// <summary>Columns of the foreign keys, with the referencing and the referenced table.</summary>
        private const string ForeignKeysQuery =
            "SELECT fk.object_id, fk.name, fk.parent_object_id, fk.referenced_object_id, fkc.parent_column_id FROM sys.foreign_keys fk " +
            "JOIN sys.foreign_key_columns fkc ON fkc.constraint_object_id = fk.object_id " +
            "ORDER BY fk.parent_object_id, fk.object_id, fkc.constraint_column_id";

        /// <summary>Exact row count of one table or view; {0} is its qualified name.</summary>
        private const string RowCountQuery = "SELECT COUNT_BIG(*) FROM {0}";

        /// <summary>Serializes the use of the connection (reload and lazy row counts).</summary>
        private readonly object m_sync = new object();

        private SqlConnection m_connection;
        private List<SqlTable> m_tables = new List<SqlTable>();
        private List<SqlView> m_views = new List<SqlView>();

        /// <summary>Gets the options, among them which object classes are loaded.</summary>
        public ScriptingFormatProvider FormatProvider { get; } = new ScriptingFormatProvider();

        /// <summary>Gets the description of the database.</summary>
        public DatabaseDescription Description { get; } = new DatabaseDescription();

        /// <summary>Gets the tables loaded by the last <see cref="Reload"/>, ordered by schema and name.</summary>
        public IEnumerable<SqlTable> Tables => m_tables;

        /// <summary>Gets the views loaded by the last <see cref="Reload"/>, ordered by schema and name.</summary>
        public IEnumerable<SqlView> Views => m_views;

        /// <summary>Sets the connection to read from; it is opened when needed and closed again unless it was open.</summary>
        /// <param name="connection">Connection to the database.</param>
        public void Init(SqlConnection connection)
        {
            m_connection = connection ?? throw new ArgumentNullException(nameof(connection));
            Description.Name = connection.Database;
        }

        /// <summary>Reads again every object class checked in the load options.</summary>
        public void Reload()
        {
            ScriptingLoadOptions load = FormatProvider.Options.Load;
            var objects = new Dictionary<int, SqlCommentedObject>();
            var loaded = new List<SqlCommentedObject>();
            WithConnection(() =>
            {
                Description.Name = m_connection.Database;
                foreach (IDataRecord row in Query(ObjectsQuery))
                {
                    int objectId = GetInt(row, 0);
                    bool isTable = row.GetString(3).Trim() == "U";
                    if (load[isTable ? SqlObjClass.Table : SqlObjClass.View])
                    {
                        SqlCommentedObject obj = isTable
                            ? new SqlTable(this, row.GetString(1), row.GetString(2))
                            : (SqlCommentedObject)new SqlView(this, row.GetString(1), row.GetString(2));
                        objects[objectId] = obj;
                        loaded.Add(obj);
                    }
                }

                if (load[SqlObjClass.Column])
                {
                    LoadColumns(objects);
                }

                if (load[SqlObjClass.Table])
                {
                    LoadIndexes(objects, load[SqlObjClass.PrimaryKey]);
                    LoadForeignKeys(objects);
                }

                m_tables = loaded.OfType<SqlTable>().ToList();
                m_views = loaded.OfType<SqlView>().ToList();
                return loaded.Count;
            });
        }

        /// <summary>Scripts the creation of a table: columns, identity, nullability and primary key.</summary>
        /// <param name="objClass">Class of the object; only <see cref="SqlObjClass.Table"/> is supported.</param>
        /// <param name="owner">Schema of the table.</param>
        /// <param name="name">Name of the table.</param>
        /// <param name="script">The CREATE TABLE statement, or null when the table is not loaded.</param>
        /// <returns>True when the table was found.</returns>
        public bool Script(SqlObjClass objClass, string owner, string name, out string script)
        {
            if (objClass != SqlObjClass.Table)
            {
                throw new NotSupportedException("Only tables can be scripted.");
            }

            script = null;
            SqlTable table = GetObject(objClass, owner, name, false) as SqlTable;
            if (table == null)
            {
                return false;
            }

            List<string> lines = table.Columns.Select(c => c.QualifiedName + " " + c.ScriptType() + (c.IsIdentity ? " IDENTITY(1,1)" : string.Empty)
                                                           + (c.IsNullable ? " NULL" : " NOT NULL")).ToList();

            SqlIndex primaryKey = table.PrimaryKey;
            if (primaryKey != null && primaryKey.Columns.Count > 0)
            {
                string constraintName = string.IsNullOrEmpty(primaryKey.Name) ? "PK_" + table.Name : primaryKey.Name;
                lines.Add("CONSTRAINT " + SqlObject.QuoteName(constraintName) + " PRIMARY KEY (" + primaryKey.ColList + ")");
            }

            string newLine = Environment.NewLine;
            script = "CREATE TABLE " + table.QualifiedName + " (" + newLine + "    " + string.Join("," + newLine + "    ", lines) + newLine + ")" + newLine;
            return true;
        }

        /// <summary>Finds a loaded table or view.</summary>
        /// <param name="objClass"><see cref="SqlObjClass.Table"/> or <see cref="SqlObjClass.View"/>.</param>
        /// <param name="owner">Schema of the object; null or empty matches any schema.</param>
        /// <param name="name">Name of the object.</param>
        /// <param name="caseSensitive">False to fall back to a case-insensitive match.</param>
        /// <returns>The <see cref="SqlTable"/> or <see cref="SqlView"/>, or null when not found.</returns>
        public SqlObject GetObject(SqlObjClass objClass, string owner, string name, bool caseSensitive)
        {
            IEnumerable<SqlCommentedObject> candidates = objClass == SqlObjClass.Table ? m_tables
                : objClass == SqlObjClass.View ? (IEnumerable<SqlCommentedObject>)m_views : new SqlCommentedObject[0];

            return Find(candidates, owner, name, StringComparison.Ordinal)
                ?? (caseSensitive ? null : Find(candidates, owner, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Counts the rows of a table or view with COUNT_BIG(*).</summary>
        internal long CountRows(SqlCommentedObject obj)
        {
            return WithConnection(() => Convert.ToInt64(Query(string.Format(RowCountQuery, obj.QualifiedName)).Select(row => row.GetValue(0)).First()));
        }

        private static SqlCommentedObject Find(IEnumerable<SqlCommentedObject> candidates, string owner, string name, StringComparison comparison)
        {
            return candidates.FirstOrDefault(o => string.Equals(o.Name, name, comparison)
                                                  && (string.IsNullOrEmpty(owner) || string.Equals(o.Owner, owner, comparison)));
        }

        private void LoadColumns(Dictionary<int, SqlCommentedObject> objects)
        {
            foreach (IDataRecord row in Query(ColumnsQuery))
            {
                SqlCommentedObject parent;
                if (objects.TryGetValue(GetInt(row, 0), out parent))
                {
                    string typeName = row.GetString(3).ToLowerInvariant();
                    parent.AddColumn(new SqlColumn(parent, GetInt(row, 1))
                                     {
                                         Name = row.GetString(2),
                                         NativeTypeName = GetBool(row, 5) ? "[" + typeName + "]" : row.IsDBNull(4) ? typeName : row.GetString(4).ToLowerInvariant(),
                                         Length = GetInt(row, 6),
                                         Precision = GetInt(row, 7),
                                         Scale = GetInt(row, 8),
                                         IsNullable = row.IsDBNull(9) || GetBool(row, 9),
                                         IsIdentity = GetBool(row, 10)
                                     });
                }
            }
        }

        private void LoadIndexes(Dictionary<int, SqlCommentedObject> objects, bool loadPrimaryKeys)
        {
            SqlIndex index = null;
            int lastObjectId = 0;
            int lastIndexId = -1;
            foreach (IDataRecord row in Query(IndexesQuery))
            {
                int objectId = GetInt(row, 0);
                int indexId = GetInt(row, 1);
                if (objectId != lastObjectId || indexId != lastIndexId)
                {
                    lastObjectId = objectId;
                    lastIndexId = indexId;
                    index = null;

                    SqlCommentedObject parent;
                    bool isPrimaryKey = GetBool(row, 3);
                    if (objects.TryGetValue(objectId, out parent) && parent is SqlTable table && (loadPrimaryKeys || !isPrimaryKey))
                    {
                        index = new SqlIndex(table, row.IsDBNull(2) ? null : row.GetString(2), isPrimaryKey, GetBool(row, 4));
                        table.AddIndex(index);
                    }
                }

                SqlColumn column = index?.Parent.FindColumn(GetInt(row, 5));
                if (column != null)
                {
                    index.AddColumn(column);
                    column.InPrimaryKey |= index.IsPrimaryKey;
                }
            }
        }

        private void LoadForeignKeys(Dictionary<int, SqlCommentedObject> objects)
        {
            SqlForeignKey foreignKey = null;
            int lastForeignKeyId = 0;
            foreach (IDataRecord row in Query(ForeignKeysQuery))
            {
                int foreignKeyId = GetInt(row, 0);
                if (foreignKeyId != lastForeignKeyId)
                {
                    lastForeignKeyId = foreignKeyId;
                    foreignKey = null;

                    SqlCommentedObject parent;
                    SqlCommentedObject referenced;
                    if (objects.TryGetValue(GetInt(row, 2), out parent) && parent is SqlTable table)
                    {
                        objects.TryGetValue(GetInt(row, 3), out referenced);
                        foreignKey = new SqlForeignKey(table, row.GetString(1), referenced as SqlTable);
                        table.AddForeignKey(foreignKey);
                    }
                }

                SqlColumn column = foreignKey?.Parent.FindColumn(GetInt(row, 4));
                if (column != null)
                {
                    foreignKey.AddColumn(column);
                }
            }
        }

        /// <summary>Runs an action on the open connection, opening and closing it when it was not open.</summary>
        private T WithConnection<T>(Func<T> action)
        {
            if (m_connection == null)
            {
                throw new InvalidOperationException("Init must be called first.");
            }

            lock (m_sync)
            {
                bool opened = m_connection.State != ConnectionState.Open;
                if (opened)
                {
                    m_connection.Close();
                    m_connection.Open();
                }

                try
                {
                    return action();
                }
                finally
                {
                    if (opened)
                    {
                        m_connection.Close();
                    }
                }
            }
        }

        private IEnumerable<IDataRecord> Query(string sql)
        {
            using (var command = new SqlCommand(sql, m_connection))
            {
                command.CommandTimeout = 0;
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader;
                    }
                }
            }
        }

        private static int GetInt(IDataRecord row, int index)
        {
            return row.IsDBNull(index) ? 0 : Convert.ToInt32(row.GetValue(index));
        }

        private static bool GetBool(IDataRecord row, int index)
        {
            return !row.IsDBNull(index) && Convert.ToBoolean(row.GetValue(index));
        }
    }
}
