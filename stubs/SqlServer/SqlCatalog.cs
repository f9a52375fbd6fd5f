// Stand-in for Microsoft SQL Server, written for this project: the catalog of a database (the declared SQL Server
// schemas, tables, views, columns, keys and indexes, kept in metadata tables of its SQLite file), the sys.* views over
// it, and the DDL statements that change it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SQLitePCL;

namespace SqlServerStandIn
{
    internal sealed class CatalogColumn
    {
        public int Id;
        public string Name;
        public SqlType Type;
        public bool Nullable, Identity;
        public long Seed = 1, Increment = 1;
    }

    internal sealed class CatalogIndex
    {
        public int Id;
        public string Name;
        public bool PrimaryKey, Unique, Constraint;
        public List<string> Columns = new List<string>();
    }

    /// <summary>A user table ('U') or view ('V').</summary>
    internal sealed class CatalogObject
    {
        public int Id;
        public string Schema, Name, Type, SqliteName;
        public List<CatalogColumn> Columns = new List<CatalogColumn>();
        public List<CatalogIndex> Indexes = new List<CatalogIndex>();

        public string QualifiedName => Schema + "." + Name;

        public CatalogIndex PrimaryKey => Indexes.FirstOrDefault(i => i.PrimaryKey);

        public CatalogColumn Identity => Columns.FirstOrDefault(c => c.Identity);

        public CatalogColumn Column(string name) => Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The catalog of one database as one session last read it.</summary>
    internal sealed class Catalog
    {
        private readonly Dictionary<string, int> m_schemas = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CatalogObject> m_objects = new Dictionary<string, CatalogObject>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CatalogObject> m_bySqliteName = new Dictionary<string, CatalogObject>(StringComparer.OrdinalIgnoreCase);

        public string Version;

        /// <summary>The SQLite table of schema.name: the plain name for dbo, "schema.name" for the others.</summary>
        public static string SqliteNameOf(string schema, string name) => schema == null || schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? name : schema + "." + name;

        public static Catalog Load(sqlite3 db, string version)
        {
            var catalog = new Catalog { Version = version };
            foreach (object[] row in Sqlite.Query(db, "SELECT name, schema_id FROM _ss_schemas"))
            {
                catalog.m_schemas[(string)row[0]] = Convert.ToInt32(row[1]);
            }

            var byId = new Dictionary<long, CatalogObject>();
            foreach (object[] row in Sqlite.Query(db, "SELECT o.object_id, s.name, o.name, o.type, o.sqlite_name FROM _ss_objects o JOIN _ss_schemas s ON s.schema_id = o.schema_id WHERE o.type IN ('U', 'V')"))
            {
                var obj = new CatalogObject { Id = Convert.ToInt32(row[0]), Schema = (string)row[1], Name = (string)row[2], Type = (string)row[3], SqliteName = (string)row[4] };
                byId[obj.Id] = obj;
                catalog.m_objects[obj.Schema + "\u0001" + obj.Name] = obj;
                catalog.m_bySqliteName[obj.SqliteName] = obj;
            }

            foreach (object[] row in Sqlite.Query(db, "SELECT object_id, column_id, name, system_type_id, user_type_id, max_length, precision, scale, is_nullable, is_identity, seed_value, increment_value FROM _ss_columns ORDER BY object_id, column_id"))
            {
                if (byId.TryGetValue((long)row[0], out CatalogObject obj))
                {
                    obj.Columns.Add(new CatalogColumn
                    {
                        Id = Convert.ToInt32(row[1]), Name = (string)row[2], Nullable = (long)row[8] != 0, Identity = (long)row[9] != 0,
                        Type = SqlType.FromCatalog(Convert.ToInt32(row[3]), Convert.ToInt32(row[4]), Convert.ToInt32(row[5]), Convert.ToInt32(row[6]), Convert.ToInt32(row[7])),
                        Seed = row[10] as long? ?? 1, Increment = row[11] as long? ?? 1,
                    });
                }
            }

            foreach (object[] row in Sqlite.Query(db, "SELECT i.object_id, i.index_id, i.name, i.is_primary_key, i.is_unique, i.is_unique_constraint, c.name FROM _ss_indexes i " +
                                                      "JOIN _ss_index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id " +
                                                      "JOIN _ss_columns c ON c.object_id = ic.object_id AND c.column_id = ic.column_id ORDER BY i.object_id, i.index_id, ic.key_ordinal"))
            {
                if (byId.TryGetValue((long)row[0], out CatalogObject obj))
                {
                    CatalogIndex index = obj.Indexes.FirstOrDefault(x => x.Id == Convert.ToInt32(row[1]));
                    if (index == null)
                    {
                        index = new CatalogIndex { Id = Convert.ToInt32(row[1]), Name = row[2] as string, PrimaryKey = (long)row[3] != 0, Unique = (long)row[4] != 0, Constraint = (long)row[5] != 0 };
                        obj.Indexes.Add(index);
                    }

                    index.Columns.Add((string)row[6]);
                }
            }

            return catalog;
        }

        public bool HasSchema(string schema) => schema != null && m_schemas.ContainsKey(schema);

        public int SchemaId(string schema) => m_schemas.TryGetValue(schema, out int id) ? id : throw new SqlError(2760, $"The specified schema name \"{schema}\" either does not exist or you do not have permission to use it.");

        public CatalogObject Find(string schema, string name) => m_objects.TryGetValue((string.IsNullOrEmpty(schema) ? "dbo" : schema) + "\u0001" + name, out CatalogObject obj) ? obj : null;

        public CatalogObject FindBySqliteName(string name) => name != null && m_bySqliteName.TryGetValue(name, out CatalogObject obj) ? obj : null;
    }

    /// <summary>The DDL statements, which change both the SQLite schema and the catalog.</summary>
    public sealed partial class SqlEngine
    {
        private const string MetaTables =
            "CREATE TABLE _ss_schemas(schema_id int NOT NULL PRIMARY KEY, name nvarchar(128) NOT NULL COLLATE NOCASE UNIQUE, principal_id int);" +
            "INSERT INTO _ss_schemas VALUES (1, 'dbo', 1), (2, 'guest', 2), (3, 'INFORMATION_SCHEMA', 3), (4, 'sys', 4);" +
            "CREATE TABLE _ss_objects(object_id int NOT NULL PRIMARY KEY, name nvarchar(128) NOT NULL COLLATE NOCASE, schema_id int NOT NULL, " +
            "parent_object_id int NOT NULL, type char(2) NOT NULL, create_date datetime NOT NULL, is_ms_shipped bit NOT NULL DEFAULT 0, sqlite_name nvarchar(300) COLLATE NOCASE);" +
            "CREATE TABLE _ss_columns(object_id int NOT NULL, column_id int NOT NULL, name nvarchar(128) NOT NULL COLLATE NOCASE, system_type_id tinyint NOT NULL, " +
            "user_type_id int NOT NULL, max_length smallint NOT NULL, precision tinyint NOT NULL, scale tinyint NOT NULL, collation_name nvarchar(128), " +
            "is_nullable bit NOT NULL, is_identity bit NOT NULL, seed_value bigint, increment_value bigint, PRIMARY KEY (object_id, column_id));" +
            "CREATE TABLE _ss_indexes(object_id int NOT NULL, index_id int NOT NULL, name nvarchar(128) COLLATE NOCASE, type tinyint NOT NULL, is_unique bit NOT NULL, " +
            "is_primary_key bit NOT NULL, is_unique_constraint bit NOT NULL, sqlite_name nvarchar(300), PRIMARY KEY (object_id, index_id));" +
            "CREATE TABLE _ss_index_columns(object_id int NOT NULL, index_id int NOT NULL, index_column_id int NOT NULL, column_id int NOT NULL, " +
            "key_ordinal tinyint NOT NULL, is_descending_key bit NOT NULL, PRIMARY KEY (object_id, index_id, index_column_id));" +
            "CREATE TABLE _ss_foreign_keys(object_id int NOT NULL PRIMARY KEY, referenced_object_id int NOT NULL, delete_referential_action tinyint NOT NULL, " +
            "update_referential_action tinyint NOT NULL);" +
            "CREATE TABLE _ss_foreign_key_columns(constraint_object_id int NOT NULL, constraint_column_id int NOT NULL, parent_object_id int NOT NULL, " +
            "parent_column_id int NOT NULL, referenced_object_id int NOT NULL, referenced_column_id int NOT NULL, PRIMARY KEY (constraint_object_id, constraint_column_id));";

        /// <summary>
        /// modify_date always equals create_date here, and the published flags copy is_ms_shipped,
        /// whereas SQL Server moves modify_date on each ALTER. The disabled and not-trusted flags
        /// of indexes and foreign keys are always 0, so no index or key ever shows as disabled or
        /// untrusted, unlike SQL Server.
        /// </summary>
        private const string SysViews =
            "CREATE TEMP VIEW sys_schemas AS SELECT name, schema_id, principal_id FROM main._ss_schemas;" +
            "CREATE TEMP VIEW sys_objects AS SELECT name, object_id, NULL AS principal_id, schema_id, parent_object_id, type, CASE trim(type) WHEN 'U' THEN 'USER_TABLE' " +
            "WHEN 'V' THEN 'VIEW' WHEN 'PK' THEN 'PRIMARY_KEY_CONSTRAINT' WHEN 'UQ' THEN 'UNIQUE_CONSTRAINT' ELSE 'FOREIGN_KEY_CONSTRAINT' END AS type_desc, " +
            "create_date, create_date AS modify_date, is_ms_shipped, is_ms_shipped AS is_published, is_ms_shipped AS is_schema_published FROM main._ss_objects;" +
            "CREATE TEMP VIEW sys_tables AS SELECT * FROM sys_objects WHERE type = 'U';" +
            "CREATE TEMP VIEW sys_views AS SELECT * FROM sys_objects WHERE type = 'V';" +
            "CREATE TEMP VIEW sys_columns AS SELECT object_id, name, column_id, system_type_id, user_type_id, max_length, precision, scale, collation_name, " +
            "is_nullable, 0 AS is_ansi_padded, 0 AS is_rowguidcol, is_identity, 0 AS is_computed FROM main._ss_columns;" +
            "CREATE TEMP TABLE sys_types(name nvarchar(128) COLLATE NOCASE, system_type_id tinyint, user_type_id int, schema_id int, principal_id int, " +
            "max_length smallint, precision tinyint, scale tinyint, collation_name nvarchar(128), is_nullable bit, is_user_defined bit, is_assembly_type bit, " +
            "default_object_id int, rule_object_id int, is_table_type bit);" +
            "CREATE TEMP VIEW sys_indexes AS SELECT object_id, name, index_id, type, CASE type WHEN 0 THEN 'HEAP' WHEN 1 THEN 'CLUSTERED' ELSE 'NONCLUSTERED' END AS type_desc, " +
            "is_unique, is_primary_key, is_unique_constraint, 0 AS is_disabled FROM main._ss_indexes;" +
            "CREATE TEMP VIEW sys_index_columns AS SELECT object_id, index_id, index_column_id, column_id, key_ordinal, 0 AS partition_ordinal, is_descending_key, " +
            "0 AS is_included_column FROM main._ss_index_columns;" +
            "CREATE TEMP VIEW sys_foreign_keys AS SELECT o.*, f.referenced_object_id, 1 AS key_index_id, 0 AS is_disabled, 0 AS is_not_trusted, " +
            "f.delete_referential_action, f.update_referential_action FROM sys_objects o JOIN main._ss_foreign_keys f ON f.object_id = o.object_id;" +
            "CREATE TEMP VIEW sys_foreign_key_columns AS SELECT * FROM main._ss_foreign_key_columns;" +
"CREATE TEMP TABLE sys_databases(name nvarchar(128) COLLATE NOCASE, database_id int, create_date datetime, compatibility_level tinyint, " +
            "collation_name nvarchar(128), state tinyint, state_desc nvarchar(60));";

        private static readonly Random s_random = new Random();

        /// <summary>Creates the metadata tables in a new database file and the sys views in a new connection.</summary>
        private static void InitializeDatabase(sqlite3 db)
        {
            if (Sqlite.Query(db, "SELECT 1 FROM sqlite_master WHERE name = '_ss_schemas'").Count == 0)
            {
                Sqlite.Query(db, "BEGIN IMMEDIATE");
                if (Sqlite.Query(db, "SELECT 1 FROM sqlite_master WHERE name = '_ss_schemas'").Count == 0)
                {
                    Sqlite.Query(db, MetaTables);
                }

                Sqlite.Query(db, "COMMIT");
            }

            Sqlite.Query(db, SysViews);
            foreach (var type in SqlType.SystemTypes)
            {
                Sqlite.Query(db, "INSERT INTO sys_types VALUES (?, ?, ?, 4, NULL, ?, ?, ?, ?, 1, 0, 0, 0, 0, 0)", type.Name, type.SystemId, type.UserId,
                             type.Type.MaxLength, type.Type.Precision, type.Type.Scale, type.Type.IsCharacter ? Collation : null);
            }
        }

        /// <summary>Runs DDL steps atomically, inside or outside a transaction.</summary>
        private static void InSavepoint(sqlite3 db, Action action)
        {
            Sqlite.Query(db, "SAVEPOINT ddl");
            try
            {
                action();
                Sqlite.Query(db, "RELEASE ddl");
            }
            catch
            {
                Sqlite.Query(db, "ROLLBACK TO ddl; RELEASE ddl");
                throw;
            }
        }

        private static string UniqueName(string prefix, string table) => prefix + "__" + table + "__" + s_random.Next().ToString("X8") + s_random.Next().ToString("X8");

        private static int NextObjectId(sqlite3 db) => Convert.ToInt32(Sqlite.Query(db, "SELECT coalesce(max(object_id), 245575876) + 1 FROM _ss_objects")[0][0]);

        private static void AddObject(sqlite3 db, int id, string name, int schemaId, int parent, string type, string sqliteName)
        {
            Sqlite.Query(db, "INSERT INTO _ss_objects (object_id, name, schema_id, parent_object_id, type, create_date, sqlite_name) VALUES (?, ?, ?, ?, ?, ?, ?)",
                         id, name, schemaId, parent, type, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), sqliteName);
        }

        private static void AddColumn(sqlite3 db, int objectId, int columnId, string name, SqlType type, bool nullable, bool identity, long seed, long increment)
        {
            // The catalog gives every character column the same Collation name, whatever COLLATE
            // clause created it. SQL Server stores each column's own collation.
            Sqlite.Query(db, "INSERT INTO _ss_columns VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", objectId, columnId, name, type.SystemTypeId, type.UserTypeId,
                         type.MaxLength, type.Precision, type.Scale, type.IsCharacter ? Collation : null, nullable ? 1 : 0, identity ? 1 : 0,
                         identity ? (object)seed : null, identity ? (object)increment : null);
        }

        private static void AddIndex(sqlite3 db, CatalogObject table, int indexId, string name, int type, bool unique, bool primaryKey, bool constraint, string sqliteName, IList<string> columns, IList<bool> descending)
        {
            Sqlite.Query(db, "INSERT INTO _ss_indexes VALUES (?, ?, ?, ?, ?, ?, ?, ?)", table.Id, indexId, name, type, unique ? 1 : 0, primaryKey ? 1 : 0, constraint ? 1 : 0, sqliteName);
            for (int i = 0; i < columns.Count; i++)
            {
                CatalogColumn column = table.Column(columns[i]) ?? throw new SqlError(1911, $"Column name '{columns[i]}' does not exist in the target table or view.");
                Sqlite.Query(db, "INSERT INTO _ss_index_columns VALUES (?, ?, ?, ?, ?, ?)", table.Id, indexId, i + 1, column.Id, i + 1, descending[i] ? 1 : 0);
            }
        }

        /// <summary>CREATE TABLE [s].[t] (columns and constraints).</summary>
        private void CreateTable(Session session, List<Token> t)
        {
            int i = 2;
            var (schemaName, name) = SqlRewriter.ReadObjectName(t, ref i);
            string schema = schemaName ?? "dbo";
            Catalog catalog = session.Catalog;
            var table = new CatalogObject { Schema = schema, Name = name, Type = "U", SqliteName = Catalog.SqliteNameOf(schema, name) };
            int schemaId = catalog.SchemaId(schema);
            if (catalog.Find(schema, name) != null) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
            // SQL Server accepts names starting with # and creates such tables in tempdb, but this
            // stub refuses every one of them with error 2760.
            if (name.StartsWith("#")) throw new SqlError(2760, "Temporary tables are not supported by this stand-in.");
            if (!t[i].IsSymbol("(")) throw new SqlError(102, $"Incorrect syntax near '{name}'.", 15);

            var definitions = new List<string>();
            var constraints = new List<List<Token>>();
            foreach (List<Token> item in SplitList(t, i))
            {
                if (item[0].IsAny("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK"))
                {
                    constraints.Add(item);
                    continue;
                }

                int j = 1;
                var column = new CatalogColumn { Id = table.Columns.Count + 1, Name = item[0].Text, Type = SqlRewriter.ReadType(item, ref j, false), Nullable = true };
                if (column.Type.Kind == TypeKind.Binary && column.Type.Name == "timestamp") column.Nullable = false;
                string collation = column.Type.Collation, extra = string.Empty, constraintName = null;
                table.Columns.Add(column);
                for (; j < item.Count; j++)
                {
                    Token w = item[j];
                    if (w.Is("NOT") && item.Count > j + 1 && item[j + 1].Is("NULL"))
                    {
                        column.Nullable = false;
                        j++;
                    }
                    else if (w.Is("IDENTITY"))
                    {
                        column.Identity = true;
                        column.Nullable = false;
                        if (item.Count > j + 1 && item[j + 1].IsSymbol("("))
                        {
                            string[] numbers = string.Concat(item.Skip(j + 2).TakeWhile(x => !x.IsSymbol(")")).Select(x => x.Text)).Split(',');
                            column.Seed = numbers.Length > 0 ? long.Parse(numbers[0], CultureInfo.InvariantCulture) : 1;
                            column.Increment = numbers.Length > 1 ? long.Parse(numbers[1], CultureInfo.InvariantCulture) : 1;
                            j = SqlRewriter.Close(item, j + 1);
                        }
                    }
                    else if (w.Is("CONSTRAINT"))
                    {
                        constraintName = item[++j].Text;
                    }
                    else if (w.Is("DEFAULT"))
                    {
                        int end = item[j + 1].IsSymbol("(") ? SqlRewriter.Close(item, j + 1) : item[j + 1].IsSymbol("-") ? j + 2
                            : j + 2 < item.Count && item[j + 2].IsSymbol("(") ? SqlRewriter.Close(item, j + 2) : j + 1;
                        extra += " DEFAULT (" + RewriteExpression(session, item.GetRange(j + 1, end - j)) + ")";
                        j = end;
                        // A DEFAULT becomes a plain SQLite column default and its name is dropped.
                        // SQL Server instead records each default as a named default constraint
                        // object of type D, which sys.objects shows; this stub enters no such
                        // object in the catalog.
                        constraintName = null;
                    }
                    else if (w.Is("COLLATE"))
                    {
                        // Only the _CS part of a COLLATE name is used here: a case-sensitive
                        // collation becomes SQLite BINARY, and any other keeps the type's
                        // collation. SQL Server also honours the accent, width and code page
                        // settings of the named collation.
                        collation = item[++j].Text.IndexOf("_CS", StringComparison.OrdinalIgnoreCase) >= 0 ? "BINARY" : collation;
                    }
                    else if (w.IsAny("PRIMARY", "UNIQUE", "REFERENCES", "FOREIGN", "CHECK"))
                    {
                        // Column constraints become table constraints on this one column.
                        var constraint = new List<Token>();
                        if (constraintName != null) constraint.AddRange(new[] { new Token { Kind = TokenKind.Word, Text = "CONSTRAINT" }, new Token { Kind = TokenKind.Name, Text = constraintName } });
                        int end = j + 1;
                        while (end < item.Count && !(item[end].IsAny("PRIMARY", "UNIQUE", "REFERENCES", "CHECK", "CONSTRAINT", "DEFAULT", "NOT", "NULL") && !item[end - 1].Is("SET")))
                        {
                            end = item[end].IsSymbol("(") ? SqlRewriter.Close(item, end) + 1 : end + 1;
                        }

                        var body = item.GetRange(j, end - j);
                        if (w.Is("REFERENCES") || w.Is("FOREIGN"))
                        {
                            constraint.AddRange(SqlRewriter.Tokenize("FOREIGN KEY (" + item[0] + ")"));
                            body = body.SkipWhile(x => !x.Is("REFERENCES")).ToList();
                        }
                        else if (!w.Is("CHECK"))
                        {
                            int paren = body.FindIndex(x => x.IsSymbol("("));
                            body = (paren < 0 ? body : body.Take(paren)).Concat(SqlRewriter.Tokenize("(" + item[0] + ")")).ToList();
                        }

                        constraint.AddRange(body);
                        constraints.Add(constraint);
                        constraintName = null;
                        j = end - 1;
                    }
                }

                string quoted = SqlRewriter.Quote(column.Name);
                // Overlong values are stopped here by a SQLite CHECK constraint named _len_ plus
                // the column id. SQL Server stops them with its own string truncation check
                // instead.
                definitions.Add(quoted + " " + column.Type.Storage + (collation != null ? " COLLATE " + collation : string.Empty)
                                + (column.Nullable ? string.Empty : " NOT NULL") + extra
                                + (column.Identity ? $" DEFAULT (ss_identity({{id}}, {column.Id}))" : string.Empty)
                                + (column.Type.LengthLimit > 0 ? $" CONSTRAINT \"_len_{column.Id}\" CHECK (length({quoted}) <= {column.Type.LengthLimit})" : string.Empty));
            }

            sqlite3 db = session.Db;
            InSavepoint(db, () =>
            {
                table.Id = NextObjectId(db);
                AddObject(db, table.Id, name, schemaId, 0, "U", table.SqliteName);
                foreach (CatalogColumn column in table.Columns)
                {
                    AddColumn(db, table.Id, column.Id, column.Name, column.Type, column.Nullable, column.Identity, column.Seed, column.Increment);
                }

                bool clustered = false;
                int nextIndex = 2;
                foreach (List<Token> constraint in constraints)
                {
                    definitions.Add(AddConstraint(session, table, schemaId, constraint, ref clustered, ref nextIndex));
                }

                if (!clustered) Sqlite.Query(db, "INSERT INTO _ss_indexes VALUES (?, 0, NULL, 0, 0, 0, 0, NULL)", table.Id);
                Sqlite.Query(db, "CREATE TABLE " + SqlRewriter.Quote(table.SqliteName) + " (" + string.Join(", ", definitions).Replace("{id}", table.Id.ToString(CultureInfo.InvariantCulture)) + ") STRICT");
            });
        }

        /// <summary>Adds a PRIMARY KEY, UNIQUE, FOREIGN KEY or CHECK constraint to the catalog; returns its SQLite definition.</summary>
        private string AddConstraint(Session session, CatalogObject table, int schemaId, List<Token> t, ref bool clustered, ref int nextIndex)
        {
            sqlite3 db = session.Db;
            int i = 0;
            string name = null;
            if (t[0].Is("CONSTRAINT"))
            {
                name = t[1].Text;
                i = 2;
            }

            if (t[i].Is("CHECK"))
            {
                // A CHECK constraint goes only into the SQLite table definition and gets no
                // catalog row. SQL Server records it as an object of type C that sys.objects and
                // sys.check_constraints show.
                return (name != null ? "CONSTRAINT " + SqlRewriter.Quote(name) + " " : string.Empty) + "CHECK " + RewriteExpression(session, t.GetRange(i + 1, t.Count - i - 1));
            }

            bool primary = t[i].Is("PRIMARY"), foreign = t[i].Is("FOREIGN");
            bool isClustered = primary ? !t.Any(x => x.Is("NONCLUSTERED")) : t.Any(x => x.Is("CLUSTERED"));
            int open = t.FindIndex(i, x => x.IsSymbol("("));
            int close = SqlRewriter.Close(t, open);
            var columns = new List<string>();
            var descending = new List<bool>();
            foreach (Token x in t.Skip(open + 1).Take(close - open - 1))
            {
                if (x.IsName) columns.Add(x.Text);
                if (x.IsName || x.Is("DESC")) descending.Add(x.Is("DESC"));
                if (x.Is("DESC")) descending.RemoveAt(descending.Count - 2);
            }
            name = name ?? UniqueName(primary ? "PK" : foreign ? "FK" : "UQ", table.Name);
            int id = NextObjectId(db);
            AddObject(db, id, name, schemaId, table.Id, primary ? "PK" : foreign ? "F" : "UQ", null);
            string definition = "CONSTRAINT " + SqlRewriter.Quote(name) + (primary ? " PRIMARY KEY (" : foreign ? " FOREIGN KEY (" : " UNIQUE (") + string.Join(", ", columns.Select(SqlRewriter.Quote)) + ")";
            if (!foreign)
            {
                // Constraints claim the clustered index in list order, and any later one that asks
                // for it quietly gets a nonclustered index id. SQL Server rejects a second
                // explicit CLUSTERED. When only a UNIQUE constraint says CLUSTERED, SQL Server
                // makes the primary key nonclustered, while here a primary key listed first still
                // takes index id 1.
                int indexId = isClustered && !clustered ? 1 : nextIndex++;
                clustered |= indexId == 1;
                AddIndex(db, table, indexId, name, indexId == 1 ? 1 : 2, true, primary, true, null, columns, descending);
                table.Indexes.Add(new CatalogIndex { Id = indexId, Name = name, PrimaryKey = primary, Unique = true, Constraint = true, Columns = columns });
                return definition;
            }

            int r = t.FindIndex(close, x => x.Is("REFERENCES")) + 1;
            var (refSchema, refName) = SqlRewriter.ReadObjectName(t, ref r);
            CatalogObject referenced = string.Equals(refSchema ?? "dbo", table.Schema, StringComparison.OrdinalIgnoreCase) && string.Equals(refName, table.Name, StringComparison.OrdinalIgnoreCase)
                ? table : session.Catalog.Find(refSchema, refName) ?? throw new SqlError(1767, $"Foreign key '{name}' references invalid table '{refName}'.");
            List<string> refColumns = r < t.Count && t[r].IsSymbol("(")
                ? t.Skip(r + 1).Take(SqlRewriter.Close(t, r) - r - 1).Where(x => x.IsName).Select(x => x.Text).ToList()
                : referenced.PrimaryKey?.Columns ?? throw new SqlError(1776, $"There are no primary or candidate keys in the referenced table '{refName}' that match the referencing column list in the foreign key '{name}'.");
            string actions = string.Empty;
            int onDelete = 0, onUpdate = 0;
            for (int k = r; k < t.Count - 2; k++)
            {
                if (!t[k].Is("ON") || !t[k + 1].IsAny("DELETE", "UPDATE")) continue;
                string action = t[k + 2].Is("NO") ? "NO ACTION" : t[k + 2].Is("CASCADE") ? "CASCADE" : "SET " + t[k + 3].Text.ToUpperInvariant();
                int code = action == "CASCADE" ? 1 : action == "SET NULL" ? 2 : action == "SET DEFAULT" ? 3 : 0;
                if (t[k + 1].Is("DELETE")) onDelete = code;
                else onUpdate = code;
                actions += " ON " + t[k + 1].Text.ToUpperInvariant() + " " + action;
            }

            Sqlite.Query(db, "INSERT INTO _ss_foreign_keys VALUES (?, ?, ?, ?)", id, referenced.Id, onDelete, onUpdate);
            for (int k = 0; k < columns.Count; k++)
            {
                CatalogColumn parent = table.Column(columns[k]) ?? throw new SqlError(1769, $"Foreign key '{name}' references invalid column '{columns[k]}' in referencing table '{table.Name}'.");
                CatalogColumn target = referenced.Column(refColumns.ElementAtOrDefault(k) ?? string.Empty) ?? throw new SqlError(1770, $"Foreign key '{name}' references invalid column in referenced table '{refName}'.");
                Sqlite.Query(db, "INSERT INTO _ss_foreign_key_columns VALUES (?, ?, ?, ?, ?, ?)", id, k + 1, table.Id, parent.Id, referenced.Id, target.Id);
            }

            return definition + " REFERENCES " + SqlRewriter.Quote(referenced.SqliteName) + " (" + string.Join(", ", refColumns.Select(SqlRewriter.Quote)) + ")" + actions;
        }

        /// <summary>CREATE [UNIQUE] [CLUSTERED|NONCLUSTERED] INDEX ix ON [s].[t] (columns).</summary>
        private void CreateIndex(Session session, List<Token> t)
        {
            int i = t.FindIndex(x => x.Is("INDEX")) + 1;
            string name = t[i].Text;
            i += 2;
            var (schema, tableName) = SqlRewriter.ReadObjectName(t, ref i);
            CatalogObject table = session.Catalog.Find(schema, tableName) ?? throw new SqlError(1088, $"Cannot find the object \"{tableName}\" because it does not exist or you do not have permissions.");
            if (table.Indexes.Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new SqlError(1913, $"The operation failed because an index or statistics with name '{name}' already exists on table '{table.QualifiedName}'.");
            int close = SqlRewriter.Close(t, i);
            var columns = t.Skip(i + 1).Take(close - i - 1).Where(x => x.IsName).Select(x => x.Text).ToList();
            var descending = t.Skip(i + 1).Take(close - i - 1).Where(x => x.IsName || x.IsAny("ASC", "DESC")).ToList();
            var desc = columns.Select(c => { int k = descending.FindIndex(x => x.Text == c); return k + 1 < descending.Count && descending[k + 1].Is("DESC"); }).ToList();
            // If the table already has index id 1, a CLUSTERED request is turned into a
            // nonclustered index without any error. SQL Server fails instead, because a table can
            // hold only one clustered index.
            bool unique = t[1].Is("UNIQUE"), clustered = t.Take(i).Any(x => x.Is("CLUSTERED")) && !table.Indexes.Any(x => x.Id == 1);
            sqlite3 db = session.Db;
            string sqliteName = table.SqliteName + "." + name;
            InSavepoint(db, () =>
            {
                int indexId = clustered ? 1 : Convert.ToInt32(Sqlite.Query(db, "SELECT max(2, coalesce(max(index_id), 0) + 1) FROM _ss_indexes WHERE object_id = ?", table.Id)[0][0]);
                if (clustered) Sqlite.Query(db, "DELETE FROM _ss_indexes WHERE object_id = ? AND index_id = 0", table.Id);
                AddIndex(db, table, indexId, name, clustered ? 1 : 2, unique, false, false, sqliteName, columns, desc);
                Sqlite.Query(db, $"CREATE {(unique ? "UNIQUE " : string.Empty)}INDEX {SqlRewriter.Quote(sqliteName)} ON {SqlRewriter.Quote(table.SqliteName)} ("
                                 + string.Join(", ", columns.Select((c, k) => SqlRewriter.Quote(c) + (desc[k] ? " DESC" : string.Empty))) + ")");
            });
        }

        /// <summary>CREATE VIEW [s].[v] AS select: the columns are typed from the result of the view.</summary>
        private void CreateView(Session session, List<Token> t)
        {
            int i = 2;
            var (schemaName, name) = SqlRewriter.ReadObjectName(t, ref i);
            string schema = schemaName ?? "dbo";
            int schemaId = session.Catalog.SchemaId(schema);
            if (session.Catalog.Find(schema, name) != null) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
            int body = t.FindIndex(i, x => x.Is("AS")) + 1;
            string sqliteName = Catalog.SqliteNameOf(schema, name);
            sqlite3 db = session.Db;
            InSavepoint(db, () =>
            {
                Sqlite.Query(db, "CREATE VIEW " + SqlRewriter.Quote(sqliteName) + " AS " + SqlRewriter.Run(t, body, session, new Parameter[0]).Sql);
                EnsureCatalog(session);
                StatementResult described = Query(session, SqlRewriter.Tokenize("SELECT * FROM " + SqlRewriter.Quote(schema) + "." + SqlRewriter.Quote(name)), new Parameter[0], 1000);
                int id = NextObjectId(db);
                AddObject(db, id, name, schemaId, 0, "V", sqliteName);
                for (int k = 0; k < described.Columns.Length; k++)
                {
                    ResultColumn c = described.Columns[k];
                    SqlType type = new SqlType { Name = c.TypeName, MaxLength = c.MaxLength, Precision = c.Precision, Scale = c.Scale };
                    AddColumn(db, id, k + 1, c.Name, type, c.Nullable, false, 0, 0);
                }

            });
        }

        /// <summary>DROP TABLE|VIEW [IF EXISTS] a, b.</summary>
        private void DropObjects(Session session, List<Token> t)
        {
            bool view = t[1].Is("VIEW");
            int i = 2;
            bool ifExists = t.Count > 3 && t[2].Is("IF") && t[3].Is("EXISTS");
            i += ifExists ? 2 : 0;
            sqlite3 db = session.Db;
            while (i < t.Count)
            {
                var (schema, name) = SqlRewriter.ReadObjectName(t, ref i);
                i++;
                CatalogObject obj = session.Catalog.Find(schema, name);
                if (obj == null || obj.Type != (view ? "V" : "U"))
                {
                    if (ifExists) continue;
                    throw new SqlError(3701, $"Cannot drop the {(view ? "view" : "table")} '{name}', because it does not exist or you do not have permission.", 11);
                }

                if (!view && Sqlite.Query(db, "SELECT 1 FROM _ss_foreign_key_columns WHERE referenced_object_id = ? AND parent_object_id <> ?", obj.Id, obj.Id).Count > 0)
                    throw new SqlError(3726, $"Could not drop object '{obj.QualifiedName}' because it is referenced by a FOREIGN KEY constraint.");
                InSavepoint(db, () =>
                {
                    Sqlite.Query(db, "DELETE FROM _ss_foreign_keys WHERE object_id IN (SELECT object_id FROM _ss_objects WHERE parent_object_id = ?1);" +
                                     "DELETE FROM _ss_foreign_key_columns WHERE parent_object_id = ?1; DELETE FROM _ss_index_columns WHERE object_id = ?1;" +
                                     "DELETE FROM _ss_indexes WHERE object_id = ?1; DELETE FROM _ss_columns WHERE object_id = ?1;" +
                                     "DELETE FROM _ss_objects WHERE object_id = ?1 OR parent_object_id = ?1;", obj.Id);
                    Sqlite.Query(db, (view ? "DROP VIEW " : "DROP TABLE ") + SqlRewriter.Quote(obj.SqliteName));
                });

                ForgetIdentity(session, obj.Id);
                session.Catalog = null;
                EnsureCatalog(session);
            }
        }

        /// <summary>CREATE SCHEMA [s].</summary>
        private void CreateSchema(Session session, List<Token> t)
        {
            // Only the schema name is read, so an AUTHORIZATION clause or schema elements after
            // it, which SQL Server accepts, have no effect. The new schema's principal_id is
            // always 1.
            string name = t[2].Text;
            if (session.Catalog.HasSchema(name)) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
            Sqlite.Query(session.Db, "INSERT INTO _ss_schemas VALUES ((SELECT max(5, max(schema_id) + 1) FROM _ss_schemas), ?, 1)", name);
            Sqlite.Query(session.Db, "PRAGMA user_version = " + (Convert.ToInt64(Sqlite.Query(session.Db, "PRAGMA user_version")[0][0]) + 1));
        }

        /// <summary>The rows of exec sp_tablecollations_100 N'[s].[t]'.</summary>
        private StatementResult TableCollations(Session session, string table)
        {
            List<Token> name = SqlRewriter.Tokenize(table);
            int i = 0;
            var (schema, tableName) = SqlRewriter.ReadObjectName(name, ref i);
            CatalogObject obj = session.Catalog.Find(schema, tableName);
            var result = new StatementResult
            {
                Columns = new[] { SqlType.Parse("int").ToColumn("colid", false), SqlType.Parse("sysname").ToColumn("name", false), SqlType.Parse("binary(5)").ToColumn("tds_collation_100"), SqlType.Parse("sysname").ToColumn("collation_name") }
            };
            foreach (CatalogColumn column in obj?.Columns ?? new List<CatalogColumn>())
            {
                bool character = column.Type.IsCharacter;
                // Every character column reports the same fixed collation bytes and Collation
                // name, even one declared with a different COLLATE. SQL Server reports the
                // collation each column actually has.
                result.Rows.Add(new object[] { column.Id, column.Name, character ? new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 } : null, character ? Collation : null });
            }

            result.RowCount = result.Rows.Count;
            return result;
        }

        private static string RewriteExpression(Session session, List<Token> tokens) => SqlRewriter.Run(tokens, 0, session, new Parameter[0]).Sql;

        /// <summary>Splits the comma-separated items of the parenthesized list that opens at position open.</summary>
        private static List<List<Token>> SplitList(List<Token> t, int open)
        {
            var items = new List<List<Token>> { new List<Token>() };
            int close = SqlRewriter.Close(t, open), depth = 0;
            for (int i = open + 1; i < close; i++)
            {
                depth += t[i].IsSymbol("(") ? 1 : t[i].IsSymbol(")") ? -1 : 0;
                if (depth == 0 && t[i].IsSymbol(",")) items.Add(new List<Token>());
                else items[items.Count - 1].Add(t[i]);
            }

            return items.Where(x => x.Count > 0).ToList();
        }
    }

    /// <summary>A SQLite failure, translated into a SqlError by the engine.</summary>
    internal sealed class SqliteFailure : Exception
    {
        public SqliteFailure(string message, int code, int extended) : base(message)
        {
            Code = code;
            Extended = extended;
        }

        public int Code { get; }
        public int Extended { get; }
    }

    /// <summary>Thin helpers over the raw SQLite API.</summary>
    internal static class Sqlite
    {
        /// <summary>Runs one or more statements (the arguments bind to each of them) and returns the rows of all.</summary>
        public static List<object[]> Query(sqlite3 db, string sql, params object[] args)
        {
            var rows = new List<object[]>();
            string tail = sql;
            while (!string.IsNullOrWhiteSpace(tail))
            {
                Check(db, raw.sqlite3_prepare_v2(db, tail, out sqlite3_stmt stmt, out tail));
                using (stmt)
                {
                    if (stmt.IsInvalid) continue;
                    for (int i = 0; i < args.Length && i < raw.sqlite3_bind_parameter_count(stmt); i++) Bind(stmt, i + 1, args[i]);
                    while (Step(db, stmt)) rows.Add(Enumerable.Range(0, raw.sqlite3_column_count(stmt)).Select(i => Read(stmt, i)).ToArray());
                }
            }

            return rows;
        }

        public static void Bind(sqlite3_stmt stmt, int index, object value)
        {
            switch (value)
            {
                case null: raw.sqlite3_bind_null(stmt, index); break;
                case long l: raw.sqlite3_bind_int64(stmt, index, l); break;
                case int n: raw.sqlite3_bind_int64(stmt, index, n); break;
                case double d: raw.sqlite3_bind_double(stmt, index, d); break;
                case byte[] b: raw.sqlite3_bind_blob(stmt, index, b); break;
                default: raw.sqlite3_bind_text(stmt, index, Convert.ToString(value, CultureInfo.InvariantCulture)); break;
            }
        }

        public static bool Step(sqlite3 db, sqlite3_stmt stmt)
        {
            int rc = raw.sqlite3_step(stmt);
            if (rc == raw.SQLITE_ROW) return true;
            if (rc == raw.SQLITE_DONE) return false;
            throw Failure(db, rc);
        }

        public static object Read(sqlite3_stmt stmt, int i)
        {
            switch (raw.sqlite3_column_type(stmt, i))
            {
                case raw.SQLITE_INTEGER: return raw.sqlite3_column_int64(stmt, i);
                case raw.SQLITE_FLOAT: return raw.sqlite3_column_double(stmt, i);
                case raw.SQLITE_TEXT: return raw.sqlite3_column_text(stmt, i).utf8_to_string();
                case raw.SQLITE_BLOB: return raw.sqlite3_column_blob(stmt, i).ToArray();
                default: return null;
            }
        }

        public static void Check(sqlite3 db, int rc)
        {
            if (rc != raw.SQLITE_OK) throw Failure(db, rc);
        }

        public static SqliteFailure Failure(sqlite3 db, int rc) => new SqliteFailure(raw.sqlite3_errmsg(db).utf8_to_string(), rc, raw.sqlite3_extended_errcode(db));
    }
}
