// Stand-in for Microsoft SQL Server, written for this project: the SQL layer. It runs T-SQL statements on SQLite
// (one file per database, WAL mode) after a light rewrite, and describes the results as SQL Server would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    /// <summary>One client connection: its SQLite connection, current database, transaction and SET options.</summary>
    public sealed partial class Session
    {
        private static int s_lastId = 50;

        internal Session()
        {
            Id = Interlocked.Increment(ref s_lastId);
        }

        /// <summary>The current database.</summary>
        public string Database { get; internal set; }

        /// <summary>True while a transaction is open (@@TRANCOUNT > 0).</summary>
        public bool InTransaction => TranCount > 0;

        /// <summary>The session id (SPID).</summary>
        public int Id { get; }

        /// <summary>The login name, for SUSER_SNAME().</summary>
        public string Login { get; set; } = "sa";

        internal string LoginDatabase, Path, IdentityInsert;
        internal SqliteConnection Connection;
        internal int TranCount;
        internal long LastRowCount;
        internal long? LastIdentity;
        internal bool FmtOnly, Browse, ParseOnly, NoCount;
        internal Catalog Catalog;

        internal sqlite3 Db => Connection.Handle;
    }

    public sealed partial class StatementResult
    {
        /// <summary>True when the result was produced in browse mode (SET NO_BROWSETABLE ON): key info (TABNAME, COLINFO) is expected.</summary>
        public bool BrowseMode;
    }

    /// <summary>Runs T-SQL on SQLite databases kept in a data folder.</summary>
    public sealed partial class SqlEngine
    {
        /// <summary>The product version the stand-in reports (SERVERPROPERTY('ProductVersion'), @@VERSION).</summary>
        public const string ProductVersion = "16.0.1000.6";

        /// <summary>The text of @@VERSION.</summary>
        public const string VersionText = "Microsoft SQL Server 2022 (RTM) - " + ProductVersion + " (X64) \n\tSelsaRen stand-in over SQLite\n\tDeveloper Edition (64-bit) on Linux <X64>";

        internal const string Collation = "SQL_Latin1_General_CP1_CI_AS";

        private readonly string m_dataFolder;
        private readonly Dictionary<string, (long Last, long Increment)> m_identities = new Dictionary<string, (long, long)>();

        public SqlEngine(string dataFolder)
        {
            m_dataFolder = System.IO.Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(m_dataFolder);
            Close(Open("master"));
        }

        /// <summary>Opens a session on a database (null or empty: master); SqlError 4060 when it does not exist.</summary>
        public Session Open(string database)
        {
            var session = new Session();
            Connect(session, string.IsNullOrEmpty(database) ? "master" : database, true);
            session.LoginDatabase = session.Database;
            return session;
        }

        /// <summary>Runs the statements of a batch one by one as the result is enumerated; a failing statement throws SqlError.</summary>
        public IEnumerable<StatementResult> Execute(Session session, string batch, IReadOnlyList<Parameter> parameters)
        {
            foreach (List<Token> statement in SqlRewriter.Split(SqlRewriter.Tokenize(batch ?? string.Empty)))
            {
                yield return (StatementResult)Guard(session, () => Run(session, statement, parameters ?? new Parameter[0]));
            }
        }

        public void Begin(Session session) => Guard(session, () =>
        {
            // BEGIN IMMEDIATE takes SQLite's write lock on the whole database file at once, so
            // another session cannot start a transaction on the same database until this one ends,
            // unlike SQL Server, which locks rows and pages as they are touched.
            if (session.TranCount == 0) Sqlite.Query(session.Db, "BEGIN IMMEDIATE");
            session.TranCount++;
            return null;
        });

        public void Commit(Session session) => Guard(session, () =>
        {
            if (session.TranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--session.TranCount == 0) Sqlite.Query(session.Db, "COMMIT");
            return null;
        });

        public void Rollback(Session session) => Guard(session, () =>
        {
            if (session.TranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            session.TranCount = 0;
            if (raw.sqlite3_get_autocommit(session.Db) == 0) Sqlite.Query(session.Db, "ROLLBACK");
            return null;
        });

        /// <summary>Inserts the rows of a bulk load (BULKLOAD after "insert bulk") in the session's transaction; returns the count.</summary>
        public long BulkInsert(Session session, string table, ResultColumn[] columns, IEnumerable<object[]> rows)
        {
            return (long)Guard(session, () =>
            {
                EnsureCatalog(session);
                CatalogObject obj = FindObject(session, SqlRewriter.Tokenize(table), 0);
                List<CatalogColumn> targets = columns.Select(c => obj.Column(c.Name) ?? throw new SqlError(207, $"Invalid column name '{c.Name}'.")).ToList();
                string sql = "INSERT INTO " + SqlRewriter.Quote(obj.SqliteName) + " (" + string.Join(", ", targets.Select(c => SqlRewriter.Quote(c.Name)))
                             + ") VALUES (" + string.Join(", ", targets.Select(c => "?")) + ")";
                bool own = session.TranCount == 0;
                if (own) Sqlite.Query(session.Db, "BEGIN IMMEDIATE");
                long count = 0;
                try
                {
                    Sqlite.Check(session.Db, raw.sqlite3_prepare_v2(session.Db, sql, out sqlite3_stmt stmt));
                    using (stmt)
                    {
                        foreach (object[] row in rows)
                        {
                            raw.sqlite3_reset(stmt);
                            for (int k = 0; k < targets.Count; k++) Sqlite.Bind(stmt, k + 1, SqlValues.ToSqlite(row[k], targets[k].Type));
                            Sqlite.Step(session.Db, stmt);
                            count++;
                        }
                    }

                    if (own) Sqlite.Query(session.Db, "COMMIT");
                }
                catch
                {
                    if (own && raw.sqlite3_get_autocommit(session.Db) == 0) Sqlite.Query(session.Db, "ROLLBACK");
                    throw;
                }

                if (targets.Any(c => c.Identity)) ForgetIdentity(session, obj.Id);
                session.LastRowCount = count;
                return count;
            });
        }

        /// <summary>Connection reset: rolls back, clears the SET options and goes back to the login database.</summary>
        public void Reset(Session session)
        {
            if (session.TranCount > 0) Rollback(session);
            session.FmtOnly = session.Browse = session.ParseOnly = session.NoCount = false;
            session.IdentityInsert = null;
            if (session.Database != session.LoginDatabase) Connect(session, session.LoginDatabase, false);
        }

        public void Close(Session session)
        {
            if (session.Connection == null) return;
            if (session.TranCount > 0 && raw.sqlite3_get_autocommit(session.Db) == 0) Sqlite.Query(session.Db, "ROLLBACK");
            session.TranCount = 0;
            session.Connection.Dispose();
            session.Connection = null;
        }

        /// <summary>Runs an action, turning SQLite failures into SQL Server errors.</summary>
        private object Guard(Session session, Func<object> action)
        {
            try
            {
                return action();
            }
            catch (SqliteFailure failure)
            {
                if (session.TranCount > 0 && raw.sqlite3_get_autocommit(session.Db) != 0) session.TranCount = 0;
                throw Translate(session, failure);
            }
        }

        private StatementResult Run(Session session, List<Token> t, IReadOnlyList<Parameter> parameters)
        {
            EnsureCatalog(session);
            var result = new StatementResult();
            string first = t[0].Text.ToUpperInvariant(), second = t.Count > 1 ? t[1].Text.ToUpperInvariant() : string.Empty;
            if (first == "SET")
            {
                SetOption(session, t);
                return result;
            }

            if (session.ParseOnly)
            {
                if (first == "SELECT" || first == "INSERT" || first == "UPDATE" || first == "DELETE" || first == "WITH")
                {
                    int rc = raw.sqlite3_prepare_v2(session.Db, SqlRewriter.Run(t, 0, session, parameters).Sql, out sqlite3_stmt stmt);
                    stmt.Dispose();
                    string message = raw.sqlite3_errmsg(session.Db).utf8_to_string();
                    if (rc != raw.SQLITE_OK && (message.Contains("syntax error") || message.Contains("incomplete input"))) throw Translate(session, Sqlite.Failure(session.Db, rc));
                }

                return result;
            }

            if (session.FmtOnly && first != "SELECT" && first != "WITH" && first != "USE") return result;
            switch (first)
            {
                case "USE":
                    if (session.TranCount > 0) throw new SqlError(226, "USE statement not allowed within multi-statement transaction.");
                    Connect(session, t[1].Text, false);
                    result.NewDatabase = session.Database;
                    return result;
                case "BEGIN" when second == "TRAN" || second == "TRANSACTION":
                    Begin(session);
                    return result;
                case "COMMIT":
                    Commit(session);
                    return result;
                case "ROLLBACK":
                    Rollback(session);
                    return result;
                case "PRINT":
                    // PRINT runs but sends nothing, unlike SQL Server, which returns the text to
                    // the client as an informational message.
                    return result;
                case "CREATE" when second == "DATABASE":
                    CreateDatabase(t[2].Text);
                    return result;
                case "CREATE" when second == "SCHEMA":
                    CreateSchema(session, t);
                    return result;
                case "CREATE" when second == "TABLE":
                case "CREATE" when second == "VIEW":
                case "CREATE" when t.Take(4).Any(x => x.Is("INDEX")):
                case "DROP" when second == "TABLE" || second == "VIEW":
                    try
                    {
                        if (first == "DROP") DropObjects(session, t);
                        else if (second == "TABLE") CreateTable(session, t);
                        else if (second == "VIEW") CreateView(session, t);
                        else CreateIndex(session, t);
                    }
                    finally
                    {
                        session.Catalog = null;
                    }

                    return result;
                case "TRUNCATE" when second == "TABLE":
                    // TRUNCATE runs as a DELETE and keeps any identity counter cached in
                    // m_identities, so new identities continue after the old ones, unlike SQL
                    // Server's TRUNCATE TABLE, which restarts the identity at its seed.
                    return Query(session, SqlRewriter.Tokenize("DELETE FROM").Concat(t.Skip(2)).ToList(), parameters, 0, true);
                case "EXEC": case "EXECUTE":
                    int i = 1;
                    if (t.Count > 2 && t[1].Kind == TokenKind.Variable && t[2].IsSymbol("=")) i = 3;
                    string procedure = SqlRewriter.ReadObjectName(t, ref i).Name;
                    if (procedure.Equals("sp_tablecollations_100", StringComparison.OrdinalIgnoreCase) && i < t.Count)
                        return TableCollations(session, t[i].Text);
                    // Every stored procedure except sp_tablecollations_100 fails with 2812,
                    // including system procedures such as sp_help or sp_who that SQL Server
                    // provides.
                    throw new SqlError(2812, $"Could not find stored procedure '{procedure}'.");
                case "INSERT" when second == "BULK":
                    return InsertBulk(session, t);
                case "MERGE":
                    return Merge(session, t, parameters);
                default:
                    return Query(session, t, parameters, 0);
            }
        }

        private void SetOption(Session session, List<Token> t)
        {
            if (t.Count > 1 && t[1].Kind == TokenKind.Variable) throw new SqlError(137, $"Must declare the scalar variable \"{t[1].Text}\".", 15, 2);
            bool on = t[t.Count - 1].Is("ON");
            foreach (Token option in t.Skip(1).TakeWhile(x => !x.IsAny("ON", "OFF")))
            {
                switch (option.Text.ToUpperInvariant())
                {
                    case "FMTONLY": session.FmtOnly = on; break;
                    case "NO_BROWSETABLE": session.Browse = on; break;
                    // NOEXEC is handled like PARSEONLY, so statements are only checked for syntax,
                    // whereas SQL Server compiles them under NOEXEC.
                    case "PARSEONLY": case "NOEXEC": session.ParseOnly = on; break;
                    case "NOCOUNT": session.NoCount = on; break;
                    case "IDENTITY_INSERT":
                        if (session.ParseOnly || session.FmtOnly) return;
                        CatalogObject table = FindObject(session, t, 2);
                        if (table.Identity == null) throw new SqlError(8106, $"Table '{table.QualifiedName}' does not have the identity property. Cannot perform SET operation.");
                        // Setting IDENTITY_INSERT ON for a second table replaces the first, and
                        // OFF for any table clears it, unlike SQL Server, which raises error 8107
                        // while another table still has it ON.
                        session.IdentityInsert = on ? table.SqliteName : null;
                        return;
                }
            }
        }

        /// <summary>Runs a statement through the rewrite on SQLite and describes its result (limit: rows to read, 0 = all).</summary>
        private StatementResult Query(Session session, List<Token> t, IReadOnlyList<Parameter> parameters, int limit, bool noCount = false)
        {
            Rewrite rw = SqlRewriter.Run(t, 0, session, parameters);
            sqlite3 db = session.Db;
            CatalogColumn identity = rw.InsertTarget?.Identity;
            bool explicitIdentity = identity != null && rw.InsertColumns.Any(c => string.Equals(c, identity.Name, StringComparison.OrdinalIgnoreCase));
            if (explicitIdentity && !string.Equals(session.IdentityInsert, rw.InsertTarget.SqliteName, StringComparison.OrdinalIgnoreCase))
                throw new SqlError(544, $"Cannot insert explicit value for identity column in table '{rw.InsertTarget.Name}' when IDENTITY_INSERT is set to OFF.");

            int hidden = 0;
            if (session.Browse && rw.Items != null && rw.FromIndex >= 0 && rw.FromObject?.PrimaryKey != null)
            {
                foreach (string key in rw.FromObject.PrimaryKey.Columns.Where(k => !rw.Items.Any(x => string.Equals(x.Column, k, StringComparison.OrdinalIgnoreCase))))
                {
                    rw.Parts.Insert(rw.FromIndex + hidden++, ", " + SqlRewriter.Quote(key));
                    rw.Items.Add(new SelectItem { Name = key, Column = key });
                }

                rw.Sql = string.Join(" ", rw.Parts);
            }

            if (rw.UsesDatabases) RefreshDatabases(db);
            var result = new StatementResult { BrowseMode = session.Browse };
            Sqlite.Check(db, raw.sqlite3_prepare_v2(db, rw.Sql, out sqlite3_stmt stmt));
            using (stmt)
            {
                for (int k = 1; k <= raw.sqlite3_bind_parameter_count(stmt); k++)
                {
                    string name = raw.sqlite3_bind_parameter_name(stmt, k).utf8_to_string();
                    Parameter parameter = parameters.First(p => p.Name == name);
                    Sqlite.Bind(stmt, k, SqlValues.ToSqlite(parameter.Value, SqlType.Of(parameter)));
                }

                int count = raw.sqlite3_column_count(stmt);
                if (count == 0)
                {
                    while (Sqlite.Step(db, stmt))
                    {
                    }

                    bool dml = t[0].IsAny("INSERT", "UPDATE", "DELETE", "MERGE", "WITH");
                    result.RowCount = dml && !noCount ? raw.sqlite3_changes(db) : -1;
                }
                else
                {
                    var types = new SqlType[count];
                    result.Columns = new ResultColumn[count];
                    List<SelectItem> items = rw.Items != null && rw.Items.Count == count ? rw.Items : null;
                    for (int k = 0; k < count; k++) result.Columns[k] = Describe(session, stmt, k, items?[k], rw.FromObject, out types[k]);
                    var values = new List<object[]>();
                    while (!session.FmtOnly && (limit == 0 || values.Count < limit) && Sqlite.Step(db, stmt))
                    {
                        values.Add(Enumerable.Range(0, count).Select(k => Sqlite.Read(stmt, k)).ToArray());
                    }

                    for (int k = 0; k < count; k++)
                    {
                        if (types[k] != null) continue;
                        types[k] = SqlValues.Infer(values.Select(v => v[k]));
                        ResultColumn inferred = types[k].ToColumn(result.Columns[k].Name);
                        result.Columns[k] = inferred;
                    }

                    for (int k = count - hidden; k < count; k++) result.Columns[k].IsHidden = true;
                    foreach (object[] row in values)
                    {
                        result.Rows.Add(row.Select((v, k) => SqlValues.FromSqlite(v, types[k])).ToArray());
                    }

                    result.RowCount = session.FmtOnly ? -1 : result.Rows.Count;
                }
            }

            if (explicitIdentity) ForgetIdentity(session, rw.InsertTarget.Id);
            session.LastRowCount = Math.Max(0, result.RowCount);
            result.RowCount = session.NoCount ? -1 : result.RowCount;
            return result;
        }

        /// <summary>Describes result column k: from the catalog when it comes from a table column, else from the rewrite's hint or the declared type.</summary>
        private static ResultColumn Describe(Session session, sqlite3_stmt stmt, int k, SelectItem item, CatalogObject from, out SqlType type)
        {
            string name = item?.Name ?? raw.sqlite3_column_name(stmt, k).utf8_to_string();
            CatalogObject table = session.Catalog.FindBySqliteName(raw.sqlite3_column_table_name(stmt, k).utf8_to_string());
            CatalogColumn column = table?.Column(raw.sqlite3_column_origin_name(stmt, k).utf8_to_string());
            if (column == null && item?.Function != null && from?.Column(item.Argument) is CatalogColumn argument)
            {
                type = argument.Type.Aggregate(item.Function);
                return type.ToColumn(name);
            }

            if (column == null && item?.Hint == null && from != null && item?.Column == null)
            {
                column = from.Column(name);
                table = null;
            }

            if (column != null)
            {
                type = column.Type;
                ResultColumn result = type.ToColumn(name, column.Nullable);
                result.IsIdentity = column.Identity;
                if (table != null)
                {
                    result.BaseTable = table.QualifiedName;
                    result.BaseColumn = column.Name;
                    result.IsKey = table.PrimaryKey?.Columns.Contains(column.Name, StringComparer.OrdinalIgnoreCase) == true;
                }

                return result;
            }

            string declared = raw.sqlite3_column_decltype(stmt, k).utf8_to_string();
            type = item?.Hint ?? (declared == null ? null : declared.Equals("TEXT", StringComparison.OrdinalIgnoreCase) ? SqlType.Parse("nvarchar(max)")
                : declared.Equals("BLOB", StringComparison.OrdinalIgnoreCase) ? SqlType.Parse("varbinary(max)") : SqlType.Parse(declared));
            return type?.ToColumn(name) ?? new ResultColumn { Name = name };
        }

        /// <summary>insert bulk [s].[t] ([c] type [COLLATE x], ...) [with (...)]: describes the columns whose rows come next.</summary>
        private StatementResult InsertBulk(Session session, List<Token> t)
        {
            int i = 2;
            CatalogObject table = FindObject(session, t, i);
            SqlRewriter.ReadObjectName(t, ref i);
            var columns = new List<ResultColumn>();
            foreach (List<Token> item in SplitList(t, i))
            {
                int j = 1;
                SqlType type = SqlRewriter.ReadType(item, ref j);
                CatalogColumn column = table.Column(item[0].Text) ?? throw new SqlError(207, $"Invalid column name '{item[0].Text}'.");
                ResultColumn result = type.ToColumn(column.Name, column.Nullable);
                result.IsIdentity = column.Identity;
                columns.Add(result);
            }

            return new StatementResult { BulkTable = "[" + table.Schema.Replace("]", "]]") + "].[" + table.Name.Replace("]", "]]") + "]", BulkColumns = columns.ToArray() };
        }

        private static CatalogObject FindObject(Session session, List<Token> t, int i)
        {
            var (schema, name) = SqlRewriter.ReadObjectName(t, ref i);
            return session.Catalog.Find(schema, name) ?? throw new SqlError(208, $"Invalid object name '{(schema == null ? name : schema + "." + name)}'.");
        }

        private static void EnsureCatalog(Session session)
        {
            string version = string.Join(".", Sqlite.Query(session.Db, "SELECT * FROM pragma_schema_version, pragma_user_version")[0]);
            if (session.Catalog?.Version != version) session.Catalog = Catalog.Load(session.Db, version);
        }

        /// <summary>The next value of an identity column (the DEFAULT of the column calls it through ss_identity()).</summary>
        private long NextIdentity(Session session, long objectId, long columnId)
        {
            string key = session.Path + "|" + objectId;
            lock (m_identities)
            {
                if (!m_identities.TryGetValue(key, out var identity))
                {
                    object[] row = Sqlite.Query(session.Db, "SELECT c.seed_value, c.increment_value, c.name, o.sqlite_name FROM _ss_columns c JOIN _ss_objects o ON o.object_id = c.object_id " +
                                                            "WHERE c.object_id = ? AND c.column_id = ?", objectId, columnId)[0];
                    object max = Sqlite.Query(session.Db, $"SELECT {((long)row[1] > 0 ? "max" : "min")}({SqlRewriter.Quote((string)row[2])}) FROM {SqlRewriter.Quote((string)row[3])}")[0][0];
                    identity = (max as long? ?? (long)row[0] - (long)row[1], (long)row[1]);
                }

                identity.Last += identity.Increment;
                m_identities[key] = identity;
                session.LastIdentity = identity.Last;
                return identity.Last;
            }
        }

        private void ForgetIdentity(Session session, int objectId)
        {
            lock (m_identities) m_identities.Remove(session.Path + "|" + objectId);
        }

        private string FindDatabase(string name, out string actualName)
        {
            actualName = name;
            if (name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || name.StartsWith(".")) return null;
            foreach (string file in Directory.EnumerateFiles(m_dataFolder, "*.db"))
            {
                string candidate = System.IO.Path.GetFileNameWithoutExtension(file);
                if (string.Equals(candidate, name, StringComparison.OrdinalIgnoreCase))
                {
                    actualName = candidate;
                    return file;
                }
            }

            return null;
        }

        private void Connect(Session session, string name, bool login)
        {
            string path = FindDatabase(name, out string actual);
            if (path == null && name.Equals("master", StringComparison.OrdinalIgnoreCase))
            {
                CreateDatabase("master");
                path = FindDatabase(name, out actual);
            }

            if (path == null)
            {
                throw login ? new SqlError(4060, $"Cannot open database \"{name}\" requested by the login. The login failed.", 11)
                    : new SqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
            }

            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false, Mode = SqliteOpenMode.ReadWrite }.ToString());
            connection.Open();
            try
            {
                RegisterFunctions(session, connection);
                Sqlite.Query(connection.Handle, "PRAGMA busy_timeout = 300000; PRAGMA foreign_keys = ON; PRAGMA synchronous = NORMAL");
                InitializeDatabase(connection.Handle);
            }
            catch (SqliteFailure failure)
            {
                connection.Dispose();
                throw Translate(session, failure);
            }

            session.Connection?.Dispose();
            session.Connection = connection;
            session.Database = actual;
            session.Path = path;
            session.Catalog = null;
        }

        private void CreateDatabase(string name)
        {
            if (FindDatabase(name, out _) != null) throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
            if (name.Length == 0 || name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || name.StartsWith("."))
                throw new SqlError(102, $"Incorrect syntax near '{name}'.", 15);
            string path = System.IO.Path.Combine(m_dataFolder, name + ".db");
            lock (m_identities)
            {
                foreach (string key in m_identities.Keys.Where(k => k.StartsWith(path + "|")).ToList()) m_identities.Remove(key);
            }

            using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString()))
            {
                connection.Open();
                Sqlite.Query(connection.Handle, "PRAGMA journal_mode = WAL");
                Sqlite.Query(connection.Handle, "BEGIN IMMEDIATE;" + MetaTables + "COMMIT");
            }
        }

        private void RefreshDatabases(sqlite3 db)
        {
            Sqlite.Query(db, "DELETE FROM temp.sys_databases");
            var files = Directory.EnumerateFiles(m_dataFolder, "*.db").Select(f => System.IO.Path.GetFileNameWithoutExtension(f))
                                 .OrderBy(n => n.Equals("master", StringComparison.OrdinalIgnoreCase) ? 0 : 1).ThenBy(n => n, StringComparer.OrdinalIgnoreCase).ToList();
            for (int i = 0; i < files.Count; i++)
            {
                string created = File.GetCreationTime(System.IO.Path.Combine(m_dataFolder, files[i] + ".db")).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                // Only the .db files in the data folder are listed, so tempdb, model and msdb are
                // absent unless such files exist, unlike SQL Server, where they are always
                // present.
                Sqlite.Query(db, "INSERT INTO temp.sys_databases VALUES (?, ?, ?, 160, ?, 0, 'ONLINE')", files[i], i == 0 ? 1 : i + 4, created, Collation);
            }
        }

        /// <summary>The T-SQL functions SQLite lacks, and the collations that compare stored values as SQL Server does.</summary>
        private void RegisterFunctions(Session session, SqliteConnection c)
        {
            string Now(string format, bool utc = false) => (utc ? DateTime.UtcNow : DateTime.Now).ToString(format, CultureInfo.InvariantCulture);
            // The date functions return formatted text rather than datetime values, and getdate
            // keeps any millisecond, unlike SQL Server's datetime, which rounds to .000, .003 or
            // .007.
            c.CreateFunction("getdate", () => Now("yyyy-MM-dd HH:mm:ss.fff"));
            c.CreateFunction("getutcdate", () => Now("yyyy-MM-dd HH:mm:ss.fff", true));
            c.CreateFunction("sysdatetime", () => Now("yyyy-MM-dd HH:mm:ss.fffffff"));
            c.CreateFunction("sysutcdatetime", () => Now("yyyy-MM-dd HH:mm:ss.fffffff", true));
            c.CreateFunction("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant());
            c.CreateFunction("db_name", () => session.Database);
            // These return the fixed text "dbo" whatever the session's Login is, unlike SQL
            // Server, which returns the caller's default schema and user name.
            c.CreateFunction("schema_name", () => "dbo");
            c.CreateFunction("user_name", () => "dbo");
            c.CreateFunction("suser_sname", () => session.Login);
            c.CreateFunction("host_name", () => Environment.MachineName);
            c.CreateFunction("serverproperty", (string p) => ServerProperty(p));
            c.CreateFunction("object_id", (string n) => ObjectId(session, n));
            // The type argument is ignored, so an object of another type still gives its id,
            // unlike SQL Server's OBJECT_ID, which returns NULL when the type does not match.
            c.CreateFunction("object_id", (string n, string type) => ObjectId(session, n));
            c.CreateFunction("scope_identity", () => session.LastIdentity);
            c.CreateFunction("ss_identity", (long o, long k) => NextIdentity(session, o, k));
            c.CreateFunction("len", (string s) => s?.TrimEnd(' ').Length);
            // Any value that is not a string or blob counts as 8 bytes, and every string counts as
            // 2 bytes per UTF-16 unit, unlike SQL Server, where int is 4 bytes and varchar is 1
            // byte per character in this collation.
            c.CreateFunction("datalength", (object v) => v == null ? null : v is byte[] b ? b.Length : v is string s ? Encoding.Unicode.GetByteCount(s) : (int?)8);
            c.CreateFunction("charindex", (string find, string s) => s == null || find == null ? null : (int?)s.IndexOf(find, StringComparison.OrdinalIgnoreCase) + 1);
            c.CreateFunction("left", (string s, long n) => s?.Substring(0, (int)Math.Min(n, s.Length)));
            c.CreateFunction("right", (string s, long n) => s?.Substring(s.Length - (int)Math.Min(n, s.Length)));
            c.CreateFunction("year", (string d) => d == null ? null : (int?)SqlValues.ParseDate(d).Year);
            c.CreateFunction("month", (string d) => d == null ? null : (int?)SqlValues.ParseDate(d).Month);
            c.CreateFunction("day", (string d) => d == null ? null : (int?)SqlValues.ParseDate(d).Day);
            foreach (string collation in new[] { "SSCI", "SSNUM", "SSDATE" }) c.CreateCollation(collation, (x, y) => SqlValues.Compare(collation, x, y));
        }

        private static object ServerProperty(string name)
        {
            switch ((name ?? string.Empty).ToLowerInvariant())
            {
                case "productversion": return ProductVersion;
                case "productlevel": return "RTM";
                case "edition": return "Developer Edition (64-bit)";
                case "engineedition": return 3L;
                case "machinename": case "servername": return Environment.MachineName;
                case "collation": return Collation;
                case "isclustered": case "isintegratedsecurityonly": case "issingleuser": return 0L;
                case "productmajorversion": return 16L;
                // Properties not listed here give NULL, including ones SQL Server answers, such as
                // ProductMinorVersion and ProductBuild.
                default: return null;
            }
        }

        private static object ObjectId(Session session, string name)
        {
            if (name == null) return null;
            int i = 0;
            var (schema, table) = SqlRewriter.ReadObjectName(SqlRewriter.Tokenize(name), ref i);
            return (object)session.Catalog?.Find(schema, table)?.Id;
        }

        /// <summary>Turns a SQLite failure into the SQL Server error a client expects.</summary>
        private static SqlError Translate(Session session, SqliteFailure failure)
        {
            string message = failure.Message;
            string detail = message.Contains(": ") ? message.Substring(message.IndexOf(": ", StringComparison.Ordinal) + 2) : message;
            // The NOT NULL message always ends "INSERT fails." even for an UPDATE, unlike SQL
            // Server, which names the statement that failed.
            string verb = "INSERT";
            CatalogObject Table(string qualified) => session.Catalog?.FindBySqliteName(qualified.Contains('.') ? qualified.Substring(0, qualified.LastIndexOf('.')) : qualified);
            switch (failure.Extended)
            {
                case 1555: case 2067:
                    string[] columns = detail.Split(", ");
                    CatalogObject table = Table(columns[0]);
                    var names = columns.Select(c => c.Substring(c.LastIndexOf('.') + 1)).ToList();
                    CatalogIndex index = table?.Indexes.FirstOrDefault(x => x.Unique && x.Columns.Count == names.Count && x.Columns.All(c => names.Contains(c, StringComparer.OrdinalIgnoreCase)));
                    string objectName = table?.QualifiedName ?? columns[0];
                    return index == null || index.Constraint
                        ? new SqlError(2627, $"Violation of {(index?.PrimaryKey != false ? "PRIMARY KEY" : "UNIQUE KEY")} constraint '{index?.Name}'. Cannot insert duplicate key in object '{objectName}'.", 14)
                        : new SqlError(2601, $"Cannot insert duplicate key row in object '{objectName}' with unique index '{index.Name}'.", 14);
                case 1299:
                    CatalogObject parent = Table(detail);
                    return new SqlError(515, $"Cannot insert the value NULL into column '{detail.Substring(detail.LastIndexOf('.') + 1)}', table '{session.Database}.{parent?.QualifiedName ?? detail}'; column does not allow nulls. {verb} fails.", 16, 2);
                case 787:
                    // The FOREIGN KEY message names no constraint, table or column, unlike SQL
                    // Server's error 547, which includes them.
                    return new SqlError(547, $"The statement conflicted with the FOREIGN KEY constraint. The conflict occurred in database \"{session.Database}\".", 16, 0);
                case 275:
                    return detail.StartsWith("_len_") ? new SqlError(8152, "String or binary data would be truncated.", 16, 14)
                        : new SqlError(547, $"The statement conflicted with the CHECK constraint \"{detail}\". The conflict occurred in database \"{session.Database}\".", 16, 0);
                case 3091:
                    string[] words = message.Split(' ');
                    string column = words.Last(), from = words.Length > 2 && words[2] == "TEXT" ? "varchar" : words.Length > 2 && words[2] == "BLOB" ? "varbinary" : "float";
                    string to = Table(column)?.Column(column.Substring(column.LastIndexOf('.') + 1))?.Type.Name ?? "int";
                    return new SqlError(245, $"Conversion failed when converting the {from} value to data type {to} (column '{column.Substring(column.LastIndexOf('.') + 1)}').");
            }

            // A busy or locked database gives 1222 once SQLite's 300-second busy_timeout has
            // passed, unlike SQL Server, which waits without limit unless SET LOCK_TIMEOUT is
            // used.
            if (failure.Code == raw.SQLITE_BUSY || failure.Code == raw.SQLITE_LOCKED) return new SqlError(1222, "Lock request time out period exceeded.");
            if (message.StartsWith("no such table: ")) return new SqlError(208, $"Invalid object name '{detail}'.");
            if (message.StartsWith("no such column: ")) return new SqlError(207, $"Invalid column name '{detail.Substring(detail.LastIndexOf('.') + 1)}'.");
            if (message.StartsWith("no such function: ")) return new SqlError(195, $"'{detail}' is not a recognized built-in function name.", 15, 10);
            if (message.StartsWith("ambiguous column name: ")) return new SqlError(209, $"Ambiguous column name '{detail}'.");
            if (message.Contains("already exists")) return new SqlError(2714, $"There is already an object named '{message.Split(' ')[1]}' in the database.");
            if (message.StartsWith("near \"") && message.EndsWith("syntax error"))
                return new SqlError(102, $"Incorrect syntax near '{message.Substring(6, message.LastIndexOf('"') - 6)}'.", 15);
            if (message.Contains("syntax error") || message.Contains("incomplete input")) return new SqlError(102, "Incorrect syntax near the end of the statement.", 15);
            return new SqlError(50000, message);
        }
    }
}
