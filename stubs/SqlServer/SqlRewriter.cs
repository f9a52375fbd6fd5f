// Stand-in for Microsoft SQL Server, written for this project: the T-SQL tokenizer, the batch splitter and the
// light rewrite of one T-SQL statement into SQLite's dialect.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    internal enum TokenKind
    {
        Word, Name, String, Number, Binary, Variable, Symbol
    }

    /// <summary>One T-SQL token; for a quoted name or a string, Text is the unescaped value.</summary>
    internal sealed class Token
    {
        private static readonly HashSet<string> s_keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ADD", "ALL", "ALTER", "AND", "ANY", "APPLY", "AS", "ASC", "BEGIN", "BETWEEN", "BY", "CASE", "CAST", "CHECK", "CLUSTERED",
            "COLLATE", "COMMIT", "CONSTRAINT", "CONVERT", "CREATE", "CROSS", "CURRENT_TIMESTAMP", "DECLARE", "DEFAULT", "DELETE", "DESC",
            "DISTINCT", "DROP", "ELSE", "END", "EXCEPT", "EXEC", "EXECUTE", "EXISTS", "FETCH", "FOR", "FOREIGN", "FROM", "FULL", "GROUP",
            "HAVING", "IDENTITY", "IN", "INDEX", "INNER", "INSERT", "INTERSECT", "INTO", "IS", "JOIN", "KEY", "LEFT", "LIKE", "NONCLUSTERED",
            "NOT", "NULL", "OFFSET", "ON", "OPTION", "OR", "ORDER", "OUTER", "OVER", "PARTITION", "PERCENT", "PRIMARY", "PRINT",
            "REFERENCES", "RIGHT", "ROLLBACK", "SELECT", "SET", "TABLE", "THEN", "TOP", "TRAN", "TRANSACTION", "TRUNCATE", "UNION",
            "UNIQUE", "UPDATE", "USE", "VALUES", "VIEW", "WHEN", "WHERE", "WITH",
        };

        public TokenKind Kind;
        public string Text;
        public bool Unicode;

        public bool IsName => Kind == TokenKind.Name || (Kind == TokenKind.Word && !s_keywords.Contains(Text));

        public bool Is(string word) => Kind == TokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);

        public bool IsAny(params string[] words) => Kind == TokenKind.Word && words.Any(Is);

        public bool IsSymbol(string symbol) => Kind == TokenKind.Symbol && Text == symbol;

        public override string ToString() => Kind == TokenKind.Name ? "[" + Text.Replace("]", "]]") + "]" : Kind == TokenKind.String ? (Unicode ? "N'" : "'") + Text.Replace("'", "''") + "'" : Text;
    }

    /// <summary>What the rewrite of one statement learned about it.</summary>
    internal sealed class Rewrite
    {
        public string Sql;
        public List<string> Parts = new List<string>();

        /// <summary>The items of the main SELECT, or null (SELECT * or no SELECT).</summary>
        public List<SelectItem> Items;

        /// <summary>The one object of the main FROM clause, or null.</summary>
        public CatalogObject FromObject;

        /// <summary>Index in Parts of the main FROM, where browse mode adds the hidden key columns.</summary>
        public int FromIndex = -1;

        public CatalogObject InsertTarget;
        public List<string> InsertColumns = new List<string>();
        public bool UsesDatabases;
    }

    /// <summary>An item of a select list: its result name, the column it names, the type of its expression if known.</summary>
    internal sealed class SelectItem
    {
        public string Name, Column;
        public SqlType Hint;

        /// <summary>For MIN/MAX/SUM/AVG(column): the function and the column, typed later from the FROM table.</summary>
        public string Function, Argument;
    }

    /// <summary>Tokenizes and splits T-SQL batches and rewrites statements for SQLite.</summary>
    internal sealed class SqlRewriter
    {
        private static readonly string[] s_sysViews =
        {
            "objects", "tables", "views", "schemas", "columns", "types", "indexes", "index_columns", "foreign_keys", "foreign_key_columns", "databases"
        };

        private static readonly string[] s_tableHints =
        {
            "NOLOCK", "READUNCOMMITTED", "UPDLOCK", "HOLDLOCK", "TABLOCK", "TABLOCKX", "ROWLOCK", "PAGLOCK", "READPAST", "XLOCK", "NOWAIT",
            "SERIALIZABLE", "REPEATABLEREAD", "READCOMMITTED", "INDEX", "FORCESEEK"
        };

        private readonly List<Token> m_tokens;
        private readonly Session m_session;
        private readonly IReadOnlyList<Parameter> m_parameters;
        private readonly Rewrite m_result = new Rewrite();
        private readonly Dictionary<int, string> m_limits = new Dictionary<int, string>();
        private readonly Stack<int> m_casts = new Stack<int>();
        private readonly Dictionary<int, string> m_aliasEnds = new Dictionary<int, string>();
        private int m_depth;
        private string m_tableContext;
        private bool m_inFrom, m_mainSelect, m_join, m_isQuery;
        private readonly List<CatalogObject> m_fromObjects = new List<CatalogObject>();

        private SqlRewriter(List<Token> tokens, Session session, IReadOnlyList<Parameter> parameters)
        {
            m_tokens = tokens;
            m_session = session;
            m_parameters = parameters;
        }

        private Catalog Catalog => m_session.Catalog;

        /// <summary>Splits a batch into tokens, dropping white space and comments.</summary>
        public static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                char next = i + 1 < sql.Length ? sql[i + 1] : '\0';
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '-' && next == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                }
                else if (c == '/' && next == '*')
                {
                    int nesting = 0;
                    do
                    {
                        if (i + 1 >= sql.Length) throw new SqlError(113, "Missing end comment mark '*/'.", 15);
                        nesting += sql[i] == '/' && sql[i + 1] == '*' ? 1 : sql[i] == '*' && sql[i + 1] == '/' ? -1 : 0;
                        i += sql[i] == '/' && sql[i + 1] == '*' || sql[i] == '*' && sql[i + 1] == '/' ? 2 : 1;
                    }
                    while (nesting > 0);
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && next == '\''))
                {
                    bool unicode = c != '\'';
                    i += unicode ? 1 : 0;
                    tokens.Add(new Token { Kind = TokenKind.String, Text = ReadQuoted(sql, ref i, '\'', '\''), Unicode = unicode });
                }
                else if (c == '[' || c == '"')
                {
                    tokens.Add(new Token { Kind = TokenKind.Name, Text = ReadQuoted(sql, ref i, c, c == '[' ? ']' : '"') });
                }
                else if (c == '0' && (next == 'x' || next == 'X'))
                {
                    i += 2;
                    while (i < sql.Length && Uri.IsHexDigit(sql[i])) i++;
                    string hex = sql.Substring(start + 2, i - start - 2);
                    tokens.Add(new Token { Kind = TokenKind.Binary, Text = hex.Length % 2 == 1 ? "0" + hex : hex });
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(next)))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < sql.Length && (sql[i] == 'e' || sql[i] == 'E'))
                    {
                        i += i + 1 < sql.Length && (sql[i + 1] == '+' || sql[i + 1] == '-') ? 2 : 1;
                        while (i < sql.Length && char.IsDigit(sql[i])) i++;
                    }

                    tokens.Add(new Token { Kind = TokenKind.Number, Text = sql.Substring(start, i - start) });
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    string word = sql.Substring(start, i - start);
                    tokens.Add(new Token { Kind = c == '@' ? TokenKind.Variable : c == '#' ? TokenKind.Name : TokenKind.Word, Text = word });
                }
                else
                {
                    string two = sql.Substring(i, Math.Min(2, sql.Length - i));
                    bool pair = two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>" || two == "||";
                    i += pair ? 2 : 1;
                    tokens.Add(new Token { Kind = TokenKind.Symbol, Text = pair ? two : c.ToString() });
                }
            }

            return tokens;
        }

        /// <summary>Splits the tokens of a batch into statements, at semicolons and where a new statement begins.</summary>
        public static List<List<Token>> Split(List<Token> tokens)
        {
            var statements = new List<List<Token>>();
            var current = new List<Token>();
            int depth = 0;
            foreach (Token token in tokens)
            {
                if (depth == 0 && (token.IsSymbol(";") || (current.Count > 0 && StartsStatement(current, token))))
                {
                    if (current.Count > 0) statements.Add(current);
                    current = new List<Token>();
                    if (token.IsSymbol(";")) continue;
                }

                depth += token.IsSymbol("(") ? 1 : token.IsSymbol(")") ? -1 : 0;
                current.Add(token);
            }

            if (current.Count > 0) statements.Add(current);
            return statements;
        }

        /// <summary>Rewrites one statement (from the start token on) for SQLite.</summary>
        public static Rewrite Run(List<Token> tokens, int start, Session session, IReadOnlyList<Parameter> parameters)
        {
            var rewriter = new SqlRewriter(tokens, session, parameters);
            Rewrite result = rewriter.m_result;
            rewriter.m_isQuery = tokens.Count > start && tokens[start].IsAny("SELECT", "WITH");
            rewriter.Emit(start, tokens.Count);
            rewriter.EndAlias(tokens.Count);
            rewriter.FlushLimit();
            if (rewriter.m_fromObjects.Count == 1 && !rewriter.m_join)
            {
                result.FromObject = rewriter.m_fromObjects[0];
            }

            result.Sql = string.Join(" ", result.Parts);
            return result;
        }

        /// <summary>Reads a [schema].[name] (or db.schema.name) at position i; returns (schema or null, name).</summary>
        public static (string Schema, string Name) ReadObjectName(List<Token> tokens, ref int i)
        {
            var parts = new List<string>();
            while (i < tokens.Count)
            {
                if (tokens[i].IsSymbol("."))
                {
                    parts.Add(string.Empty);
                    i++;
                    continue;
                }

                parts.Add(tokens[i++].Text);
                if (i < tokens.Count && tokens[i].IsSymbol(".")) i++;
                else break;
            }

            string schema = parts.Count > 1 ? parts[parts.Count - 2] : null;
            return (string.IsNullOrEmpty(schema) ? null : schema, parts.LastOrDefault() ?? string.Empty);
        }

        /// <summary>Index of the parenthesis closing the one at open.</summary>
        public static int Close(List<Token> tokens, int open)
        {
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                depth += tokens[i].IsSymbol("(") ? 1 : tokens[i].IsSymbol(")") ? -1 : 0;
                if (depth == 0) return i;
            }

            throw new SqlError(102, "Incorrect syntax near '('.", 15);
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        public static string Literal(string text) => "'" + text.Replace("'", "''") + "'";

        /// <summary>The types that take a length, precision or scale in parentheses.</summary>
        private static readonly HashSet<string> s_sizedTypes = new HashSet<string>
        {
            "char", "character", "varchar", "nchar", "nvarchar", "binary", "varbinary", "decimal", "dec", "numeric", "float", "time", "datetime2", "datetimeoffset"
        };

        /// <summary>Parses a type written as tokens (int, nvarchar(50), decimal(18, 2), varbinary(max)) from position i.</summary>
        public static SqlType ReadType(List<Token> tokens, ref int i, bool lenient = true)
        {
            string name = tokens[i++].Text;
            var args = new List<string>();
            if (i < tokens.Count && tokens[i].IsSymbol("("))
            {
                int close = Close(tokens, i);
                args.AddRange(tokens.Skip(i + 1).Take(close - i - 1).Where(t => !t.IsSymbol(",")).Select(t => t.Text));
                i = close + 1;
            }

            SqlType type = SqlType.Create(name, args);
            if (type == null && !lenient) throw new SqlError(2715, $"Column, parameter, or variable: Cannot find data type {name}.");
            if (!lenient && args.Count > 0 && !s_sizedTypes.Contains(name.ToLowerInvariant()))
                throw new SqlError(2716, $"Column, parameter, or variable: Cannot specify a column width on data type {name}.");
            // With lenient set, an unknown type name falls back to nvarchar(max), whereas SQL
            // Server raises error 2715.
            return type ?? SqlType.Parse("nvarchar(max)");
        }

        private static bool StartsStatement(List<Token> current, Token token)
        {
            if (token.Kind != TokenKind.Word) return false;
            Token first = current[0], previous = current[current.Count - 1];
            switch (token.Text.ToUpperInvariant())
            {
                case "SELECT":
                    if (previous.IsAny("UNION", "ALL", "EXCEPT", "INTERSECT", "AS", "FOR")) return false;
                    return !first.IsAny("INSERT", "WITH") || HasTopLevel(current, "SELECT", "VALUES");
                case "INSERT": case "DELETE": case "UPDATE":
                    return !previous.IsAny("ON", "FOR") && !first.Is("MERGE");
                case "SET":
                    return !previous.IsAny("DELETE", "UPDATE") && !first.Is("MERGE") && !(first.Is("UPDATE") && !HasTopLevel(current, "SET"));
                case "DROP":
                    return !first.Is("ALTER");
                case "EXEC": case "EXECUTE":
                    return !first.Is("INSERT");
                case "CREATE": case "ALTER": case "USE": case "BEGIN": case "COMMIT": case "ROLLBACK": case "PRINT": case "DECLARE":
                case "TRUNCATE": case "SAVE": case "MERGE":
                    return true;
                default:
                    return false;
            }
        }

        private static bool HasTopLevel(List<Token> tokens, params string[] words)
        {
            int depth = 0;
            foreach (Token token in tokens)
            {
                depth += token.IsSymbol("(") ? 1 : token.IsSymbol(")") ? -1 : 0;
                if (depth == 0 && token.IsAny(words)) return true;
            }

            return false;
        }

        private static string ReadQuoted(string sql, ref int i, char open, char close)
        {
            var text = new StringBuilder();
            for (i++; i < sql.Length; i++)
            {
                if (sql[i] == close)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == close)
                    {
                        i++;
                    }
                    else
                    {
                        i++;
                        return text.ToString();
                    }
                }

                text.Append(sql[i]);
            }

            throw new SqlError(105, $"Unclosed quotation mark after the character string '{text}'.", 15);
        }

        private void Out(string text) => m_result.Parts.Add(text);

        /// <summary>Closes a select item written "alias = expression" as "expression AS alias".</summary>
        private void EndAlias(int i)
        {
            if (m_aliasEnds.TryGetValue(i, out string alias)) Out("AS " + Quote(alias));
        }

        private Token At(int i) => i < m_tokens.Count ? m_tokens[i] : new Token { Kind = TokenKind.Symbol, Text = string.Empty };

        private void Emit(int from, int to)
        {
            for (int i = from; i < to; i++)
            {
                EndAlias(i);
                if (m_aliasEnds.ContainsKey(-i)) i += 2;
                Token t = m_tokens[i];
                string context = m_tableContext;
                m_tableContext = null;
                switch (t.Kind)
                {
                    case TokenKind.String:
                        Out(Literal(t.Text));
                        break;
                    case TokenKind.Binary:
                        Out("X'" + t.Text + "'");
                        break;
                    case TokenKind.Number:
                        Out(t.Text);
                        break;
                    case TokenKind.Variable:
                        Out(Variable(t.Text));
                        break;
                    case TokenKind.Symbol:
                        i = EmitSymbol(i);
                        break;
                    default:
                        i = t.IsName ? EmitName(i, context) : EmitKeyword(i);
                        break;
                }
            }
        }

        private int EmitSymbol(int i)
        {
            Token t = m_tokens[i];
            switch (t.Text)
            {
                case "(":
                    m_depth++;
                    Out("(");
                    break;
                case ")":
                    FlushLimit();
                    if (m_casts.Count > 0 && m_casts.Peek() == m_depth) m_casts.Pop();
                    m_depth--;
                    Out(")");
                    break;
                case ",":
                    Out(",");
                    if (m_inFrom && m_depth == 0) m_tableContext = "FROM";
                    break;
                case "+":
                    // The + becomes concatenation only when a neighboring token is a string
                    // literal; SQL Server chooses concatenation from the types of the operands, so
                    // two character columns added together concatenate there but are emitted as a
                    // plain + here.
                    Out(At(i - 1).Kind == TokenKind.String || At(i + 1).Kind == TokenKind.String ? "||" : "+");
                    break;
                case "!<":
                    Out(">=");
                    break;
                case "!>":
                    Out("<=");
                    break;
                default:
                    Out(t.Text);
                    break;
            }

            return i;
        }

        private int EmitKeyword(int i)
        {
            Token t = m_tokens[i];
            string word = t.Text.ToUpperInvariant();
            bool call = At(i + 1).IsSymbol("(");
            switch (word)
            {
                case "SELECT":
                    Out(t.Text);
                    if (m_depth == 0 && !m_mainSelect && m_isQuery)
                    {
                        m_mainSelect = true;
                        m_result.Items = ReadSelectItems(i + 1);
                    }

                    if (At(i + 1).IsAny("DISTINCT", "ALL")) Out(m_tokens[++i].Text);
                    if (At(i + 1).Is("TOP")) i = ReadTop(i + 1);
                    return i;
                case "FROM": case "JOIN": case "INTO": case "UPDATE": case "TABLE": case "VIEW":
                    if (word == "FROM" && m_depth == 0 && m_mainSelect && m_result.FromIndex < 0) m_result.FromIndex = m_result.Parts.Count;
                    m_inFrom |= word == "FROM" && m_depth == 0;
                    m_join |= word == "JOIN" && m_depth == 0;
                    Out(t.Text);
                    m_tableContext = word;
                    return i;
                case "WHERE": case "GROUP": case "ORDER": case "HAVING": case "UNION": case "EXCEPT": case "INTERSECT":
                    m_inFrom &= m_depth != 0;
                    m_join |= word != "WHERE" && word != "GROUP" && word != "ORDER" && word != "HAVING" && m_depth == 0;
                    Out(t.Text);
                    return i;
                case "DELETE":
                    Out(t.Text);
                    if (!At(i + 1).Is("FROM")) Out("FROM");
                    m_tableContext = "INTO";
                    return i;
                case "INSERT":
                    Out(t.Text + " INTO");
                    m_tableContext = "INSERT";
                    return At(i + 1).Is("INTO") ? i + 1 : i;
                case "OFFSET":
                    return ReadOffset(i);
                case "CAST":
                    Out("CAST");
                    if (call) m_casts.Push(m_depth + 1);
                    return i;
                case "AS" when m_casts.Count > 0 && m_casts.Peek() == m_depth:
                    i++;
                    Out("AS " + ReadType(m_tokens, ref i).CastType);
                    return i - 1;
                case "CONVERT":
                    return call ? EmitConvert(i) : Keep(i);
                case "CURRENT_TIMESTAMP":
                    Out("getdate()");
                    return i;
                // Table hints such as WITH (NOLOCK) and query hints in OPTION (...) are skipped
                // whole, so they change neither locking nor the plan, unlike SQL Server, which
                // applies them.
                case "WITH" when call && At(i + 2).IsAny(s_tableHints):
                case "OPTION" when call:
                    return Close(m_tokens, i + 1);
                case "COLLATE":
                    // A collation whose name contains _CS maps to BINARY here and any other
                    // collation maps to SSCI; SQL Server follows the named collation's own
                    // culture, accent and width rules, so a case-sensitive collation there still
                    // sorts by language rules, not by code point.
                    Out("COLLATE " + (At(i + 1).Text.IndexOf("_CS", StringComparison.OrdinalIgnoreCase) >= 0 ? "BINARY" : "SSCI"));
                    return i + 1;
                default:
                    return Keep(i);
            }
        }

        private int Keep(int i)
        {
            Out(m_tokens[i].Text);
            return i;
        }

        private int EmitName(int i, string context)
        {
            Token t = m_tokens[i];
            string lower = t.Text.ToLowerInvariant();
            if (t.Kind == TokenKind.Word && At(i + 1).IsSymbol("("))
            {
                if (lower == "isnull" || lower == "count_big" || lower == "try_cast")
                {
                    Out(lower == "isnull" ? "ifnull" : lower == "count_big" ? "count" : "CAST");
                    if (lower == "try_cast") m_casts.Push(m_depth + 1);
                    return i;
                }

                if (lower == "try_convert") return EmitConvert(i);
                Out(t.Text);
                return i;
            }

            var parts = new List<string> { t.Text };
            bool quoted = t.Kind == TokenKind.Name;
            while (At(i + 1).IsSymbol(".") && (At(i + 2).Kind == TokenKind.Word || At(i + 2).Kind == TokenKind.Name || At(i + 2).IsSymbol(".")))
            {
                parts.Add(At(i + 2).IsSymbol(".") ? string.Empty : At(i + 2).Text);
                i += At(i + 2).IsSymbol(".") ? 1 : 2;
            }

            if (parts.Count >= 3 && (parts[0].Length == 0 || string.Equals(parts[0], m_session.Database, StringComparison.OrdinalIgnoreCase))
                && Catalog.Find(parts[0], parts[1]) == null)
            {
                parts.RemoveAt(0);
            }

            if (parts[0].Length == 0) parts[0] = "dbo";
            string prefix = parts[0].ToLowerInvariant();
            if (parts.Count >= 2 && prefix == "sys")
            {
                string view = parts[1].ToLowerInvariant();
                if (s_sysViews.Contains(view))
                {
                    m_result.UsesDatabases |= view == "databases";
                    Out(string.Join(".", new[] { Quote(prefix + "_" + view) }.Concat(parts.Skip(2).Select(Quote))));
                    return i;
                }
            }

            bool table = context != null;
            CatalogObject obj = parts.Count == 1 ? (table ? Catalog.Find("dbo", parts[0]) : null) : Catalog.HasSchema(parts[0]) ? Catalog.Find(parts[0], parts[1]) : null;
            if (table && parts.Count <= 2 && m_depth == 0 && (context == "FROM" || context == "JOIN")) m_fromObjects.Add(obj);

            if (parts.Count >= 2 && (obj != null || (table && parts.Count == 2 && Catalog.HasSchema(parts[0]))))
            {
                string sqliteName = obj?.SqliteName ?? Catalog.SqliteNameOf(parts[0], parts[1]);
                bool dbo = sqliteName.Equals(parts[1], StringComparison.OrdinalIgnoreCase);
                bool alias = (context == "FROM" || context == "JOIN") && parts.Count == 2 && !dbo && !(At(i + 1).IsName || At(i + 1).Is("AS"));
                Out(string.Join(".", new[] { Quote(parts.Count > 2 && m_isQuery && !dbo ? parts[1] : sqliteName) }.Concat(parts.Skip(2).Select(Quote)))
                    + (alias ? " AS " + Quote(parts[1]) : string.Empty) + ReadInsertTarget(context == "INSERT" ? obj : null, i + 1));
                return i;
            }

            Out((parts.Count == 1 && !quoted ? t.Text : string.Join(".", parts.Select(Quote))) + ReadInsertTarget(context == "INSERT" ? obj : null, i + 1));
            return i;
        }

        /// <summary>Notes the target and the columns of an INSERT; without a column list, names the columns but the identity.</summary>
        private string ReadInsertTarget(CatalogObject target, int i)
        {
            if (target == null) return string.Empty;
            m_result.InsertTarget = target;
            if (At(i).IsSymbol("("))
            {
                int close = Close(m_tokens, i);
                m_result.InsertColumns.AddRange(m_tokens.Skip(i + 1).Take(close - i - 1).Where(t => t.IsName).Select(t => t.Text));
                return string.Empty;
            }

            bool keep = string.Equals(m_session.IdentityInsert, target.SqliteName, StringComparison.OrdinalIgnoreCase);
            return target.Identity == null || keep || At(i).Is("DEFAULT") ? string.Empty
                : " (" + string.Join(", ", target.Columns.Where(c => !c.Identity).Select(c => Quote(c.Name))) + ")";
        }

        private int EmitConvert(int i)
        {
            int close = Close(m_tokens, i + 1);
            int j = i + 2;
            SqlType type = ReadType(m_tokens, ref j);
            int end = j + 1, depth = 0;
            for (; end < close; end++)
            {
                depth += m_tokens[end].IsSymbol("(") ? 1 : m_tokens[end].IsSymbol(")") ? -1 : 0;
                if (depth == 0 && m_tokens[end].IsSymbol(",")) break;
            }

            Out("CAST (");
            m_depth++;
            Emit(j + 1, end);
            m_depth--;
            Out("AS " + type.CastType + " )");
            return close;
        }

        private int ReadTop(int i)
        {
            int start = i + 1, end = start;
            if (At(start).IsSymbol("(")) end = Close(m_tokens, start);
            string count = string.Join(" ", m_tokens.Skip(start).Take(end - start + 1).Select(t => t.Kind == TokenKind.Variable ? Variable(t.Text) : t.Text));
            i = end;
            // TOP n PERCENT is written as LIMIT n, so it yields at most n rows, whereas SQL Server
            // returns that percentage of the result's rows.
            if (At(i + 1).Is("PERCENT")) i++;
            // WITH TIES is dropped, so rows that tie with the last row on the ORDER BY key are not
            // added the way SQL Server adds them.
            if (At(i + 1).Is("WITH") && At(i + 2).Is("TIES")) i += 2;
            m_limits[m_depth] = "LIMIT " + count;
            return i;
        }

        private int ReadOffset(int i)
        {
            int j = i + 1;
            var offset = new List<string>();
            var fetch = new List<string>();
            for (; j < m_tokens.Count && !m_tokens[j].IsAny("ROW", "ROWS"); j++) offset.Add(Value(m_tokens[j]));
            if (At(j + 1).Is("FETCH"))
            {
                for (j += 3; j < m_tokens.Count && !m_tokens[j].IsAny("ROW", "ROWS"); j++) fetch.Add(Value(m_tokens[j]));
                j++;
            }

            Out("LIMIT " + (fetch.Count > 0 ? string.Join(" ", fetch) : "-1") + " OFFSET " + string.Join(" ", offset));
            return j;
        }

        private string Value(Token t) => t.Kind == TokenKind.Variable ? Variable(t.Text) : t.Text;

        private void FlushLimit()
        {
            if (m_limits.TryGetValue(m_depth, out string limit))
            {
                Out(limit);
                m_limits.Remove(m_depth);
            }
        }

        private string Variable(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@TRANCOUNT": return m_session.TranCount.ToString(CultureInfo.InvariantCulture);
                case "@@ROWCOUNT": return m_session.LastRowCount.ToString(CultureInfo.InvariantCulture);
                case "@@SPID": return m_session.Id.ToString(CultureInfo.InvariantCulture);
                // @@IDENTITY is mapped to scope_identity(); in SQL Server, @@IDENTITY is the last
                // identity value made in any scope of the session, triggers included, so it can
                // differ from SCOPE_IDENTITY().
                case "@@IDENTITY": return "scope_identity()";
                // @@ERROR is always 0 here; SQL Server gives the error number of the statement
                // just run.
                case "@@ERROR": return "0";
                case "@@VERSION": return Literal(SqlEngine.VersionText);
                // @@SERVERNAME is the machine name here; SQL Server's value also carries the
                // instance name for a named instance.
                case "@@SERVERNAME": return Literal(Environment.MachineName);
                // @@LANGUAGE, @@DATEFIRST, @@LOCK_TIMEOUT and @@OPTIONS are fixed values here,
                // while SQL Server reports the session's current settings, which SET LANGUAGE, SET
                // DATEFIRST, SET LOCK_TIMEOUT and the other SET options change.
                case "@@LANGUAGE": return "'us_english'";
                case "@@MAX_PRECISION": return "38";
                case "@@DATEFIRST": return "7";
                case "@@LOCK_TIMEOUT": return "-1";
                case "@@OPTIONS": return "5496";
            }

            Parameter parameter = m_parameters.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (parameter == null) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15, 2);
            return parameter.Name;
        }

        private List<SelectItem> ReadSelectItems(int i)
        {
            if (At(i).IsAny("DISTINCT", "ALL")) i++;
            if (At(i).Is("TOP"))
            {
                i = At(i + 1).IsSymbol("(") ? Close(m_tokens, i + 1) + 1 : i + 2;
                if (At(i).Is("PERCENT")) i++;
                if (At(i).Is("WITH") && At(i + 1).Is("TIES")) i += 2;
            }

            var items = new List<SelectItem>();
            int start = i, depth = 0;
            for (; ; i++)
            {
                Token t = At(i);
                bool end = t.Text.Length == 0 || (depth == 0 && (t.IsAny("FROM", "INTO", "WHERE", "GROUP", "HAVING", "ORDER", "UNION", "EXCEPT", "INTERSECT", "OPTION", "FOR")
                                                               || t.IsSymbol(")")));
                if (end || (depth == 0 && t.IsSymbol(",")))
                {
                    SelectItem item = ReadSelectItem(start, i);
                    if (item == null) return null;
                    items.Add(item);
                    start = i + 1;
                    if (end) return items;
                }

                depth += t.IsSymbol("(") ? 1 : t.IsSymbol(")") ? -1 : 0;
            }
        }

        private SelectItem ReadSelectItem(int a, int b)
        {
            if (b <= a || m_tokens[b - 1].IsSymbol("*")) return null;
            var item = new SelectItem { Name = string.Empty };
            if (b - a >= 3 && m_tokens[b - 2].Is("AS") && (m_tokens[b - 1].IsName || m_tokens[b - 1].Kind == TokenKind.String))
            {
                item.Name = m_tokens[b - 1].Text;
                b -= 2;
            }
            else if (b - a >= 3 && m_tokens[a].IsName && m_tokens[a + 1].IsSymbol("="))
            {
                item.Name = m_tokens[a].Text;
                m_aliasEnds[-a] = m_aliasEnds[b] = item.Name;
                a += 2;
            }
            else if (b - a >= 2 && m_tokens[b - 1].IsName && (m_tokens[b - 2].IsName || m_tokens[b - 2].Is("END") || m_tokens[b - 2].IsSymbol(")")
                                                            || m_tokens[b - 2].Kind == TokenKind.Number || m_tokens[b - 2].Kind == TokenKind.String))
            {
                item.Name = m_tokens[b - 1].Text;
                b -= 1;
            }

            if (IsChain(a, b))
            {
                item.Column = m_tokens[b - 1].Text;
                item.Name = item.Name.Length > 0 ? item.Name : item.Column;
                return item;
            }

            if (b - a >= 4 && m_tokens[a].IsAny("MIN", "MAX", "SUM", "AVG") && m_tokens[a + 1].IsSymbol("(") && IsChain(a + 2, b - 1))
            {
                item.Function = m_tokens[a].Text.ToLowerInvariant();
                item.Argument = m_tokens[b - 2].Text;
            }

            item.Hint = Hint(a, b);
            return item;
        }

        private bool IsChain(int a, int b)
        {
            bool chain = (b - a) % 2 == 1;
            for (int i = a; i < b; i++) chain &= (i - a) % 2 == 0 ? m_tokens[i].IsName : m_tokens[i].IsSymbol(".");
            return chain;
        }

        private SqlType Hint(int a, int b)
        {
            Token t = m_tokens[a];
            if (b - a == 2 && t.IsSymbol("-")) t = m_tokens[++a];
            if (b - a == 1)
            {
                switch (t.Kind)
                {
                    case TokenKind.Number:
                        string digits = t.Text.Replace(".", string.Empty).TrimStart('0');
                        int scale = t.Text.Contains('.') ? t.Text.Length - t.Text.IndexOf('.') - 1 : 0;
                        // An integer literal above the int range is typed bigint here, whereas SQL
                        // Server types it as a decimal (numeric) whose precision is its count of
                        // digits.
                        return t.Text.IndexOfAny(new[] { 'e', 'E' }) >= 0 ? SqlType.Parse("float")
                            : scale > 0 || digits.Length > 18 ? SqlType.Parse($"numeric({Math.Max(digits.Length, scale + 1)},{scale})")
                            : SqlType.Parse(long.Parse(t.Text, CultureInfo.InvariantCulture) > int.MaxValue ? "bigint" : "int");
                    case TokenKind.String:
                        return SqlType.Parse((t.Unicode ? "nvarchar(" : "varchar(") + Math.Max(1, t.Text.Length) + ")");
                    case TokenKind.Variable:
                        string name = t.Text.ToUpperInvariant();
                        Parameter parameter = m_parameters.FirstOrDefault(p => string.Equals(p.Name, t.Text, StringComparison.OrdinalIgnoreCase));
                        return parameter != null ? SqlType.Of(parameter)
                            : name == "@@VERSION" ? SqlType.Parse("nvarchar(300)") : name == "@@SERVERNAME" || name == "@@LANGUAGE" ? SqlType.Parse("sysname")
                            : name == "@@SPID" ? SqlType.Parse("smallint") : name == "@@IDENTITY" ? SqlType.Parse("numeric(38,0)") : SqlType.Parse("int");
                    default:
                        return t.Is("NULL") ? SqlType.Parse("int") : t.Is("CURRENT_TIMESTAMP") ? SqlType.Parse("datetime") : null;
                }
            }

            if (!(t.Kind == TokenKind.Word && m_tokens[a + 1].IsSymbol("(") && Close(m_tokens, a + 1) == b - 1)) return null;
            switch (t.Text.ToLowerInvariant())
            {
                // LEN and DATALENGTH are always typed int here; SQL Server returns bigint for them
                // when the argument is varchar(max), nvarchar(max) or varbinary(max).
                case "count": case "len": case "datalength": case "charindex": case "object_id": case "year": case "month": case "day":
                    return SqlType.Parse("int");
                case "count_big": return SqlType.Parse("bigint");
                case "getdate": case "getutcdate": return SqlType.Parse("datetime");
                case "sysdatetime": case "sysutcdatetime": return SqlType.Parse("datetime2");
                case "newid": return SqlType.Parse("uniqueidentifier");
                case "db_name": case "schema_name": case "user_name": case "suser_sname": case "object_name": case "host_name": case "app_name":
                    return SqlType.Parse("sysname");
                case "scope_identity": return SqlType.Parse("numeric(38,0)");
                case "convert": case "try_convert":
                    int j = a + 2;
                    return ReadType(m_tokens, ref j);
                case "cast": case "try_cast":
                    for (int i = a + 2, depth = 0; i < b; i++)
                    {
                        depth += m_tokens[i].IsSymbol("(") ? 1 : m_tokens[i].IsSymbol(")") ? -1 : 0;
                        if (depth == 0 && m_tokens[i].Is("AS"))
                        {
                            i++;
                            return ReadType(m_tokens, ref i);
                        }
                    }

                    return null;
                default:
                    return null;
            }
        }
    }
}
