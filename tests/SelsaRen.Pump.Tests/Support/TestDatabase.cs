/*
 * Gives each test its own SQL Server database, built from an optional script, plus a temp folder
 * of the same name for the files the test writes. Connection details come from environment
 * variables. Configuration feeds the engine's DatabaseConnector, while ConnectionString feeds
 * plain SqlClient calls such as Scalar and Execute. Dispose removes the folder only.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Tests.Support
{
    /// <summary>
    /// A fresh database on the SQL Server stand-in that tests/run starts (PUMP_TEST_SERVER, PUMP_TEST_LOGIN,
    /// PUMP_TEST_PASSWORD), created with the given script, and a folder for the files a test writes.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        private static int s_counter;

        public TestDatabase(string script = null)
        {
            // The name joins the current ticks in hex with an atomically incremented counter, so
            // databases created in the same tick by parallel tests still get distinct names.
            Name = "Test" + DateTime.Now.Ticks.ToString("x") + System.Threading.Interlocked.Increment(ref s_counter);
            // The database is created through master, since it can't be the initial catalog before
            // it exists.
            Execute("master", "CREATE DATABASE [" + Name + "]");
            if (script != null)
            {
                // The script is sent as a single command, so it can't contain GO batch separators.
                Execute(Name, script);
            }
            Folder = Path.Combine(Path.GetTempPath(), Name);
            Directory.CreateDirectory(Folder);
        }

        /// <summary>
        /// The getter throws on first use when the variable is unset, so a run started some other
        /// way fails with this message rather than with a connection error.
        /// </summary>
        public static string Server => Environment.GetEnvironmentVariable("PUMP_TEST_SERVER")
            ?? throw new InvalidOperationException("Run the tests with bash tests/run: it starts the SQL Server stand-in.");

        public static string Login => Environment.GetEnvironmentVariable("PUMP_TEST_LOGIN");

        public static string Password => Environment.GetEnvironmentVariable("PUMP_TEST_PASSWORD");

        public string Name { get; }

        public string Folder { get; }

        public ConnectionConfiguration Configuration
        {
            get
            {
                var configuration = new ConnectionConfiguration { ServerName = Server, InitialCatalog = Name, UserId = Login, Password = Password };
                // Setting ConnectRetryCount to 0 turns off SqlClient's attempts to reconnect a
                // broken idle connection.
                configuration.AddParameter("ConnectRetryCount", "0");
                return configuration;
            }
        }

        public DatabaseConnector Connect() => new DatabaseConnector(Configuration);

        /// <summary>
        /// The database defaults to this test's own; the private Execute passes "master" in order
        /// to create it.
        /// </summary>
        public string ConnectionString(string database = null) => new SqlConnectionStringBuilder
        {
            DataSource = Server, InitialCatalog = database ?? Name, UserID = Login, Password = Password
        }.ConnectionString;

        public void Execute(string script) => Execute(Name, script);

        public object Scalar(string query)
        {
            using (var connection = new SqlConnection(ConnectionString()))
            using (var command = new SqlCommand(query, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public string File(string name) => Path.Combine(Folder, name);

        public void Dispose()
        {
            // Deletes the folder and all files in it. An IOException, for instance from a file
            // still open, is ignored so that disposing doesn't fail the test. The database itself
            // is not dropped.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        private void Execute(string database, string script)
        {
            using (var connection = new SqlConnection(ConnectionString(database)))
            using (var command = new SqlCommand(script, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
