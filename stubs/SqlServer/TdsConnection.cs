// Stand-in for Microsoft SQL Server, written for this project: one client connection (MS-TDS 2.2.6, 2.2.7), from
// PRELOGIN and LOGIN7 to SQL batches, RPC (sp_executesql), transaction requests, bulk load and attention.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>Serves one TDS connection: reads the client's requests, runs them through <see cref="SqlEngine"/> and writes the replies.</summary>
    internal sealed class TdsConnection
    {
        private const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        private const int More = 0x01, Failed = 0x02, Counted = 0x10, Attention = 0x20;
        private static readonly System.Version s_version = System.Version.Parse(SqlEngine.ProductVersion);
        private static long s_lastTransaction;

        private readonly TcpClient m_client;
        private readonly SqlEngine m_engine;
        private readonly string m_login, m_password;
        private TdsReader m_in;
        private TdsWriter m_out;
        private Session m_session;
        private string m_database;
        private long m_transaction;
        private StatementResult m_bulk;
        private bool m_attention;

        public TdsConnection(TcpClient client, SqlEngine engine, string login, string password)
        {
            m_client = client;
            m_engine = engine;
            m_login = login;
            m_password = password;
        }

        /// <summary>Serves requests until the client goes or sends something that is not TDS; then closes the session.</summary>
        public void Run()
        {
            try
            {
                NetworkStream stream = m_client.GetStream();
                m_in = new TdsReader(stream);
                m_out = new TdsWriter(stream);
                while (m_in.NextMessage())
                {
                    byte type = m_in.Type;
                    if (type == 0x12)
                        PreLogin();
                    else if (type == 0x10)
                    {
                        if (m_session != null || !Login())
                            break;
                    }
                    else if (m_session == null)
                        break;
                    else if (type == 0x06)
                    {
                        DoneToken(Done, Attention, 0, 0);
                        m_out.Flush(true);
                    }
                    else if (type == 0x07)
                        BulkLoad();
                    else if (type == 0x01 || type == 0x03 || type == 0x0E)
                        Request(type);
                    else
                        break;
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"connection {m_out.Spid}: {e}");
            }
            finally
            {
                try
                {
                    if (m_session != null)
                        m_engine.Close(m_session);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"connection {m_out.Spid}: {e.Message}");
                }
                m_client.Close();
            }
        }

        private void PreLogin()
        {
            m_in.SkipMessage();
            // VERSION, ENCRYPTION = NOT_SUP (no TLS), INSTOPT = the default instance, MARS off.
            byte[] tokens = { 0, 1, 2, 4 };
            byte[][] values = { VersionBytes(0, 0), new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            int offset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                m_out.Byte(tokens[i]);
                m_out.Byte(offset >> 8);
                m_out.Byte(offset);
                m_out.Byte(0);
                m_out.Byte(values[i].Length);
                offset += values[i].Length;
            }
            m_out.Byte(0xFF);
            foreach (byte[] value in values)
                m_out.Bytes(value);
            m_out.Flush(true);
        }

        private bool Login()
        {
            byte[] d = m_in.Rest();
            string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
            string user = Field(40), database = Field(68);
            // The password is scrambled: each byte had its nibbles swapped, then was XORed with 0xA5.
            int start = BitConverter.ToUInt16(d, 44);
            var password = new byte[BitConverter.ToUInt16(d, 46) * 2];
            for (int i = 0; i < password.Length; i++)
            {
                int b = d[start + i] ^ 0xA5;
                password[i] = (byte)(b << 4 | b >> 4);
            }
            if (!string.Equals(user, m_login, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(password) != m_password)
                return LoginFailed(new SqlError(18456, $"Login failed for user '{user}'.", 14));
            try
            {
                m_session = m_engine.Open(database);
            }
            catch (SqlError e) when (e.Number == 4060)
            {
                return LoginFailed(new SqlError(4060, $"Cannot open database \"{database}\" requested by the login. The login failed.", 11));
            }
            catch (Exception e)
            {
                return LoginFailed(e);
            }
            int packetSize = BitConverter.ToInt32(d, 8);
            packetSize = Math.Clamp(packetSize == 0 ? 4096 : packetSize, 512, 32767);
            m_session.Login = user;
            m_out.Spid = m_session.Id;
            m_database = m_session.Database;
            EnvChange(1, m_database, "master");
            EnvChange(7, TdsType.Collation, new byte[0]);
            EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
            m_out.Byte(0xAD);
            int mark = m_out.Mark();
            m_out.Byte(1);
            // The TDS version in the LOGINACK is fixed here, whatever version the client's LOGIN7
            // asked for; SQL Server answers with the version it agrees on with the client.
            m_out.Bytes(new byte[] { 0x74, 0, 0, 4 });
            m_out.BVarChar("Microsoft SQL Server");
            m_out.Bytes(VersionBytes());
            m_out.Patch(mark);
            DoneToken(Done, 0, 0, 0);
            m_out.Flush(true);
            m_out.PacketSize = packetSize;
            return true;
        }

        private bool LoginFailed(Exception error)
        {
            ErrorToken(error);
            DoneToken(Done, Failed, 0, 0);
            m_out.Flush(true);
            return false;
        }

        /// <summary>A SQL batch, an RPC or a transaction manager request; each starts with ALL_HEADERS.</summary>
        private void Request(byte type)
        {
            m_attention = false;
            try
            {
                if ((m_in.Status & 0x08) != 0)
                {
                    m_bulk = null;
                    m_transaction = 0;
                    m_engine.Reset(m_session);
                    m_database = m_session.Database;
                }
                int total = m_in.Int32();
                // ALL_HEADERS, including the transaction descriptor and the outstanding request
                // count, is skipped unread here, while SQL Server reads and uses these headers.
                for (int read = 4, length; read < total; read += length)
                {
                    length = Math.Max(m_in.Int32(), 4);
                    m_in.Bytes(length - 4);
                }
                if (type == 0x01)
                    Execute(Encoding.Unicode.GetString(m_in.Rest()), Array.Empty<Parameter>(), Done);
                else if (type == 0x03)
                    Rpc();
                else
                    TransactionRequest();
            }
            catch (SqlError e)
            {
                m_in.SkipMessage();
                ErrorToken(e);
                DoneToken(Done, Failed, 0, 0);
            }
            m_out.Flush(true);
        }

        /// <summary>
        /// Runs statements and writes their results; each ends with DONE (a batch) or DONEINPROC (in a procedure),
        /// with MORE on all but the batch's last. A failing statement ends the batch with ERROR + DONE(ERROR).
        /// </summary>
        private bool Execute(string text, IReadOnlyList<Parameter> parameters, byte doneToken)
        {
            int last = doneToken == Done ? 0 : More;
            StatementResult pending = null;
            IEnumerator<StatementResult> results = null;
            try
            {
                results = m_engine.Execute(m_session, text, parameters).GetEnumerator();
                while (true)
                {
                    if (!results.MoveNext())
                        break;
                    if (pending != null)
                        DoneFor(doneToken, pending, More);
                    pending = null;
                    TransactionChanged(text);
                    Send(results.Current);
                    pending = results.Current;
                    if (m_attention)
                    {
                        DoneToken(Done, Attention, 0, 0);
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                if (pending != null)
                    DoneFor(doneToken, pending, More);
                TransactionChanged(text);
                ErrorToken(e);
                DoneToken(doneToken, Failed | last, 0, 0);
                return false;
            }
            finally
            {
                results?.Dispose();
            }
            if (pending == null)
                DoneToken(doneToken, last, 0, 0);
            else
                DoneFor(doneToken, pending, last);
            if (pending?.BulkTable != null)
                m_bulk = pending;
            return true;
        }

        /// <summary>A result set: COLMETADATA, TABNAME and COLINFO when there is key information, ROWs; then a database change.</summary>
        private void Send(StatementResult result)
        {
            ResultColumn[] columns = result.Columns;
            if (columns != null && columns.Length > 0)
            {
                var types = new TdsType[columns.Length];
                var nullable = new bool[columns.Length];
                for (int i = 0; i < columns.Length; i++)
                {
                    nullable[i] = columns[i].Nullable || result.Rows.Exists(row => i >= row.Length || row[i] == null || row[i] is DBNull);
                    types[i] = TdsType.FromColumn(columns[i], nullable[i]);
                }
                ColumnMetadata(columns, types, nullable, result.BrowseMode);
                int count = 0;
                foreach (object[] row in result.Rows)
                {
                    int start = m_out.Position;
                    try
                    {
                        m_out.Byte(0xD1);
                        for (int i = 0; i < types.Length; i++)
                            types[i].Write(m_out, i < row.Length ? row[i] : null);
                    }
                    catch
                    {
                        m_out.Truncate(start);
                        throw;
                    }
                    if (++count % 100 == 0)
                    {
                        m_out.Flush(false);
                        if (AttentionArrived())
                            return;
                    }
                }
            }
            if (result.NewDatabase != null)
            {
                EnvChange(1, result.NewDatabase, m_database);
                m_database = result.NewDatabase;
            }
        }

        private void ColumnMetadata(ResultColumn[] columns, TdsType[] types, bool[] nullable, bool browseMode)
        {
            m_out.Byte(0x81);
            m_out.UInt16(columns.Length);
            for (int i = 0; i < columns.Length; i++)
            {
                ResultColumn c = columns[i];
                m_out.Int32(types[i].UserType);
                m_out.UInt16((nullable[i] ? 0x0001 : 0) | (c.IsReadOnly ? 0 : 0x0008) | (c.IsIdentity ? 0x0010 : 0)
                    | (c.IsHidden ? 0x2000 : 0) | (c.IsKey ? 0x4000 : 0));
                types[i].WriteInfo(m_out);
                if (types[i].IsText)
                    TableName(c.BaseTable ?? "");
                m_out.BVarChar(c.Name);
            }
            if (!browseMode || !columns.Any(c => c.BaseTable != null || c.IsKey || c.IsHidden))
                return;
            // Key information, in browse mode (SET NO_BROWSETABLE ON) only: the base tables, then for each column its table and status.
            List<string> tables = columns.Select(c => c.BaseTable).Where(t => t != null).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            m_out.Byte(0xA4);
            int mark = m_out.Mark();
            foreach (string table in tables)
                TableName(table);
            m_out.Patch(mark);
            m_out.Byte(0xA5);
            mark = m_out.Mark();
            for (int i = 0; i < columns.Length; i++)
            {
                ResultColumn c = columns[i];
                bool renamed = c.BaseColumn != null && c.BaseColumn != c.Name;
                m_out.Byte(i + 1);
                m_out.Byte(c.BaseTable == null ? 0 : tables.FindIndex(t => t.Equals(c.BaseTable, StringComparison.OrdinalIgnoreCase)) + 1);
                m_out.Byte((c.BaseTable == null ? 0x04 : 0) | (c.IsKey ? 0x08 : 0) | (c.IsHidden ? 0x10 : 0) | (renamed ? 0x20 : 0));
                if (renamed)
                    m_out.BVarChar(c.BaseColumn);
            }
            m_out.Patch(mark);
        }

        private void TableName(string table)
        {
            string[] parts = table.Split('.');
            m_out.Byte(parts.Length);
            foreach (string part in parts)
                m_out.UsVarChar(part);
        }

        /// <summary>RPC requests; only sp_executesql (by id 10 or by name): statement, declarations, then the values.</summary>
        private void Rpc()
        {
            while (!m_in.AtEnd)
            {
                int nameLength = m_in.UInt16();
                string procedure = nameLength == 0xFFFF ? "#" + m_in.UInt16() : m_in.Unicode(nameLength);
                m_in.UInt16();
                var parameters = new List<Parameter>();
                while (!m_in.AtEnd && m_in.Peek() < 0x80)
                {
                    string name = m_in.BVarChar();
                    // The parameter's status byte is read and dropped, so output parameters never
                    // come back as RETURNVALUE tokens here, unlike SQL Server.
                    m_in.Byte();
                    TdsType type = TdsType.Read(m_in);
                    parameters.Add(new Parameter
                    {
                        Name = name, TypeName = type.Name, MaxLength = type.Length, Precision = type.Precision, Scale = type.Scale,
                        Value = type.Read(m_in, false),
                    });
                }
                if (!m_in.AtEnd)
                    m_in.Byte();
                bool more = !m_in.AtEnd, ok = false;
                string bare = procedure.Replace("[", "").Replace("]", "");
                // Only sp_executesql runs here: every other procedure, including other special ids
                // such as sp_prepare, fails with 2812, and sp_executesql's second argument, the
                // parameter declarations, is skipped, so parameter types come from the RPC
                // metadata, where SQL Server types them by those declarations.
                if ((procedure == "#10" || bare.Substring(bare.LastIndexOf('.') + 1).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    && parameters.Count > 0 && parameters[0].Value is string statement)
                    ok = Execute(statement, parameters.Skip(2).ToList(), DoneInProc);
                else
                    ErrorToken(new SqlError(2812, $"Could not find stored procedure '{procedure}'."));
                if (m_attention)
                    return;
                if (ok)
                {
                    m_out.Byte(0x79);
                    m_out.Int32(0);
                }
                DoneToken(DoneProc, (ok ? 0 : Failed) | (more ? More : 0), 0, 0);
            }
        }

        /// <summary>Transaction manager requests: begin (5), commit (7) and rollback (8), the last two optionally beginning a new one.</summary>
        private void TransactionRequest()
        {
            int request = m_in.UInt16();
            try
            {
                if (request == 5)
                    Begin();
                else if (request == 7 || request == 8)
                {
                    m_in.BVarChar();
                    bool beginNew = !m_in.AtEnd && (m_in.Byte() & 0x01) != 0;
                    if (request == 7)
                        m_engine.Commit(m_session);
                    else
                        m_engine.Rollback(m_session);
                    TransactionEnded(request == 7 ? 9 : 10);
                    if (beginNew)
                        Begin();
                }
                else
                    throw new SqlError(40000, $"The transaction manager request {request} is not supported by this server.");
                DoneToken(Done, 0, 0, 0);
            }
            catch (Exception e)
            {
                ErrorToken(e);
                DoneToken(Done, Failed, 0, 0);
            }
        }

        private void Begin()
        {
            if (!m_in.AtEnd)
            {
                // The isolation level and the transaction name are read and ignored here, where
                // SQL Server applies the level and names the transaction.
                m_in.Byte();
                if (!m_in.AtEnd)
                    m_in.BVarChar();
            }
            m_engine.Begin(m_session);
            TransactionBegun();
        }

        /// <summary>A statement that began or ended a transaction (BEGIN TRAN, COMMIT in SQL) is told to the client too.</summary>
        private void TransactionChanged(string text)
        {
            bool inTransaction = m_session.InTransaction, told = m_transaction != 0;
            if (inTransaction && !told)
                TransactionBegun();
            else if (!inTransaction && told)
                TransactionEnded(text.IndexOf("rollback", StringComparison.OrdinalIgnoreCase) >= 0 ? 10 : 9);
        }

        private void TransactionBegun()
        {
            m_transaction = Interlocked.Increment(ref s_lastTransaction);
            EnvChange(8, BitConverter.GetBytes(m_transaction), new byte[0]);
        }

        private void TransactionEnded(int envChange)
        {
            EnvChange(envChange, new byte[0], BitConverter.GetBytes(m_transaction));
            m_transaction = 0;
        }

        /// <summary>The BULKLOAD message after "insert bulk": the client's COLMETADATA, then ROWs and a DONE.</summary>
        private void BulkLoad()
        {
            StatementResult bulk = m_bulk;
            m_bulk = null;
            try
            {
                if (bulk == null || m_in.Byte() != 0x81)
                    throw new SqlError(4804, "The bulk load data was not expected, or does not start with its column metadata.");
                var types = new TdsType[m_in.UInt16()];
                var columns = new ResultColumn[types.Length];
                for (int i = 0; i < types.Length; i++)
                {
                    m_in.Int32();
                    int flags = m_in.UInt16();
                    TdsType type = types[i] = TdsType.Read(m_in);
                    if (type.IsText)
                        m_in.Unicode(m_in.UInt16()); // the table name, as one US_VARCHAR (as Mono's client sends it)
                    columns[i] = new ResultColumn
                    {
                        Name = m_in.BVarChar(), TypeName = type.Name, MaxLength = type.Length, Precision = type.Precision, Scale = type.Scale,
                        Nullable = (flags & 0x01) != 0,
                    };
                }
                if (bulk.BulkColumns != null && bulk.BulkColumns.Length == columns.Length)
                    columns = bulk.BulkColumns;
                long count = m_engine.BulkInsert(m_session, bulk.BulkTable, columns, BulkRows(types));
                m_in.SkipMessage();
                DoneToken(Done, Counted, 0, count);
            }
            catch (Exception e)
            {
                m_in.SkipMessage();
                ErrorToken(e);
                DoneToken(Done, Failed, 0, 0);
            }
            m_out.Flush(true);
        }

        private IEnumerable<object[]> BulkRows(TdsType[] types)
        {
            while (!m_in.AtEnd)
            {
                byte token = m_in.Byte();
                if (token == Done)
                    yield break;
                if (token != 0xD1)
                    throw new SqlError(4804, $"Unexpected token 0x{token:X2} in the bulk load data.");
                var row = new object[types.Length];
                for (int i = 0; i < types.Length; i++)
                    row[i] = types[i].Read(m_in, true);
                yield return row;
            }
        }

        /// <summary>While a result streams, an attention packet from the client stops it.</summary>
        private bool AttentionArrived()
        {
            if (m_client.Available > 0 && m_in.AtEnd && m_in.NextMessage() && m_in.Type == 0x06)
                m_attention = true;
            return m_attention;
        }

        /// <summary>The server version, major.minor.build, as PRELOGIN and LOGINACK carry it.</summary>
        private static byte[] VersionBytes(params byte[] more) =>
            new byte[] { (byte)s_version.Major, (byte)s_version.Minor, (byte)(s_version.Build >> 8), (byte)s_version.Build }.Concat(more).ToArray();

        private void DoneFor(byte token, StatementResult result, int more)
        {
            int curCmd = result.Columns != null ? 0xC1 : result.RowCount >= 0 ? 0xC3 : 0;
            DoneToken(token, more | (result.RowCount >= 0 ? Counted : 0), curCmd, Math.Max(result.RowCount, 0));
        }

        private void DoneToken(byte token, int status, int curCmd, long count)
        {
            m_out.Byte(token);
            m_out.UInt16(status);
            m_out.UInt16(curCmd);
            m_out.Int64(count);
        }

        private void ErrorToken(Exception e)
        {
            var error = e as SqlError ?? new SqlError(50000, e.Message);
            if (!(e is SqlError))
                Console.Error.WriteLine($"connection {m_out.Spid}: {e}");
            string message = error.Message.Length > 4000 ? error.Message.Substring(0, 4000) : error.Message;
            m_out.Byte(0xAA);
            int mark = m_out.Mark();
            m_out.Int32(error.Number);
            m_out.Byte(error.State);
            m_out.Byte(error.Severity);
            m_out.UsVarChar(message);
            m_out.BVarChar(Environment.MachineName);
            // The procedure name is always empty and the line number always 1 here, where SQL
            // Server names the procedure that failed and gives the line of the failing statement.
            m_out.BVarChar("");
            m_out.Int32(1);
            m_out.Patch(mark);
        }

        private void EnvChange(int type, string newValue, string oldValue)
        {
            m_out.Byte(0xE3);
            int mark = m_out.Mark();
            m_out.Byte(type);
            m_out.BVarChar(newValue);
            m_out.BVarChar(oldValue);
            m_out.Patch(mark);
        }

        private void EnvChange(int type, byte[] newValue, byte[] oldValue)
        {
            m_out.Byte(0xE3);
            int mark = m_out.Mark();
            m_out.Byte(type);
            m_out.Byte(newValue.Length);
            m_out.Bytes(newValue);
            m_out.Byte(oldValue.Length);
            m_out.Bytes(oldValue);
            m_out.Patch(mark);
        }
    }
}
