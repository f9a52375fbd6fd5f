using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SelsaRen.Common.Db
{
    /// <summary>
    /// A connection to a SQL Server database: what the server is (version, Azure, Linux) and the
    /// checking of scripts without running them.
    /// </summary>
    public class Database
    {
        /// <summary>The engine edition (5 Azure SQL Database, 6 Azure Synapse, 8 Azure SQL Managed Instance) and the version text.</summary>
        private const string SERVER_INFO_QUERY = "SELECT CAST(SERVERPROPERTY('EngineEdition') AS int), @@VERSION";

        /// <summary>A batch separator: a line with only GO (and an optional repeat count or comment).</summary>
        private static readonly Regex s_batchSeparator = new Regex(@"^\s*GO(\s+\d+)?\s*(--.*)?$", RegexOptions.IgnoreCase);

        private readonly int m_commandTimeout = 30;
        private bool m_serverInfoRead;
        private string m_serverVersion;
        private int m_dbVersion;
        private bool m_isSqlAzure;
        private bool m_isSqlOnLinux;
        private int m_batchFirstLine = 1;

        /// <summary>Initializes a new instance; set the connection string of <see cref="Connection"/> before connecting.</summary>
        public Database()
        {
            Connection.InfoMessage += Connection_InfoMessage;
        }

        /// <summary>Initializes a new instance for the database that <paramref name="info"/> describes.</summary>
        public Database(IDatabaseInfo info)
            : this()
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = info.ServerName ?? string.Empty,
                IntegratedSecurity = info.TrustedConnection
            };
            if (!string.IsNullOrEmpty(info.DatabaseName))
            {
                builder.InitialCatalog = info.DatabaseName;
            }

            if (!info.TrustedConnection)
            {
                builder.UserID = info.Login ?? string.Empty;
                builder.Password = info.Password ?? string.Empty;
            }

            if (info.Timeout > 0)
            {
                builder.ConnectTimeout = (int)info.Timeout;
            }

            Connection.ConnectionString = builder.ConnectionString;
            m_commandTimeout = info.ExecutionTimeout;
        }

        /// <summary>Gets the connection.</summary>
        public SqlConnection Connection { get; } = new SqlConnection();

        /// <summary>Gets the messages the server sent for the last <see cref="CompileScript"/>.</summary>
        public List<ServerMessageBase> SQLServerMessages { get; } = new List<ServerMessageBase>();

        /// <summary>Gets the server's version, e.g. "15.00.2000"; <c>null</c> if the server cannot be reached.</summary>
        public string ServerVersion
        {
            get
            {
                EnsureServerInfo();
                return m_serverVersion;
            }
        }

        /// <summary>Gets the major version of the database engine, e.g. 15 for SQL Server 2019; 0 if the server cannot be reached.</summary>
        public int DBVersion
        {
            get
            {
                EnsureServerInfo();
                return m_dbVersion;
            }
        }

        /// <summary>Gets whether the server is an Azure SQL service.</summary>
        public bool IsSQLAzure
        {
            get
            {
                EnsureServerInfo();
                return m_isSqlAzure;
            }
        }

        /// <summary>Gets whether the server runs on Linux.</summary>
        public bool IsSQLOnLinux
        {
            get
            {
                EnsureServerInfo();
                return m_isSqlOnLinux;
            }
        }

        /// <summary>Gets whether two connection details name the same server, database and login.</summary>
        public static bool DbInfoAreEqual(IDatabaseInfo info1, IDatabaseInfo info2)
        {
            if (ReferenceEquals(info1, info2))
            {
                return true;
            }

            if (info1 == null || info2 == null)
            {
                return false;
            }

            return NamesAreEqual(info1.ServerName, info2.ServerName)
                && NamesAreEqual(info1.DatabaseName, info2.DatabaseName)
                && info1.TrustedConnection == info2.TrustedConnection
                && (info1.TrustedConnection || NamesAreEqual(info1.Login, info2.Login));
        }

        /// <summary>Opens the connection, if it is not open, and reads what the server is.</summary>
        /// <exception cref="SqlException">The server cannot be reached or refuses the login.</exception>
        public void Connect()
        {
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }

            if (!m_serverInfoRead)
            {
                ReadServerInfo();
            }
        }

        /// <summary>Closes the connection.</summary>
        public void CloseConnection()
        {
            Connection.Close();
        }

        /// <summary>
        /// Checks a script without running it: each of its batches (separated by GO lines) is sent
        /// with SET PARSEONLY ON. The messages are in <see cref="SQLServerMessages"/>.
        /// </summary>
        /// <returns>The errors, one "Line n: text" a line; empty if the script has none.</returns>
        public string CompileScript(string script)
        {
            SQLServerMessages.Clear();
            Connect();
            Execute("SET PARSEONLY ON");
            try
            {
                foreach (var batch in SplitBatches(script ?? string.Empty))
                {
                    m_batchFirstLine = batch.FirstLine;
                    try
                    {
                        Execute(batch.Text);
                    }
                    catch (SqlException e)
                    {
                        SQLServerMessages.AddRange(e.Errors.Cast<SqlError>()
                            .Select(error => new ServerMessageBase(error, batch.FirstLine)));
                    }
                }
            }
            finally
            {
                if (Connection.State == ConnectionState.Open)
                {
                    Execute("SET PARSEONLY OFF");
                }
            }

            return string.Join(Environment.NewLine, SQLServerMessages.Where(m => m.IsError));
        }

        private static bool NamesAreEqual(string name1, string name2)
        {
            return string.Equals(name1 ?? string.Empty, name2 ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Splits a script at its GO lines into batches, with the script line each starts on.</summary>
        private static IEnumerable<(int FirstLine, string Text)> SplitBatches(string script)
        {
            var lines = script.Replace("\r\n", "\n").Split('\n');
            var batch = new StringBuilder();
            var firstLine = 1;
            for (var i = 0; i <= lines.Length; i++)
            {
                if (i < lines.Length && !s_batchSeparator.IsMatch(lines[i]))
                {
                    batch.AppendLine(lines[i]);
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(batch.ToString()))
                {
                    yield return (firstLine, batch.ToString());
                }

                batch.Clear();
                firstLine = i + 2;
            }
        }

        private void Execute(string sql)
        {
            using (var command = new SqlCommand(sql, Connection) { CommandTimeout = m_commandTimeout })
            {
                command.ExecuteNonQuery();
            }
        }

        private void ReadServerInfo()
        {
            using (var command = new SqlCommand(SERVER_INFO_QUERY, Connection) { CommandTimeout = m_commandTimeout })
            using (var reader = command.ExecuteReader())
            {
                reader.Read();
                var engineEdition = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
                m_isSqlAzure = engineEdition == 5 || engineEdition == 6 || engineEdition == 8;
                m_isSqlOnLinux = reader.GetString(1).IndexOf(" on Linux", StringComparison.OrdinalIgnoreCase) >= 0;
            }

            m_serverVersion = Connection.ServerVersion;
            int.TryParse(m_serverVersion.Split('.')[0], out m_dbVersion);
            m_serverInfoRead = true;
        }

        /// <summary>Reads what the server is on first use, connecting for it if needed; an unreachable server leaves the defaults.</summary>
        private void EnsureServerInfo()
        {
            if (m_serverInfoRead)
            {
                return;
            }

            var wasOpen = Connection.State == ConnectionState.Open;
            try
            {
                Connect();
            }
            catch (SqlException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                if (!wasOpen)
                {
                    CloseConnection();
                }
            }
        }

        private void Connection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            SQLServerMessages.AddRange(e.Errors.Cast<SqlError>().Select(error => new ServerMessageBase(error, m_batchFirstLine)));
        }
    }
}
