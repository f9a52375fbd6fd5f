namespace SelsaRen.Common.Db
{
    /// <summary>The connection details of a database session.</summary>
    public class CurrentSession : IDatabaseInfo
    {
        /// <summary>Initializes a new session with Windows authentication and the default timeouts.</summary>
        public CurrentSession()
        {
            TrustedConnection = true;
            Timeout = 15;
        }

        /// <summary>Initializes a new session.</summary>
        public CurrentSession(string serverName, string databaseName, bool trustedConnection, string login, string password)
            : this()
        {
            ServerName = serverName;
            DatabaseName = databaseName;
            TrustedConnection = trustedConnection;
            Login = login;
            Password = password;
        }

        /// <inheritdoc />
        public string ServerName { get; set; }

        /// <inheritdoc />
        public string DatabaseName { get; set; }

        /// <inheritdoc />
        public bool TrustedConnection { get; set; }

        /// <inheritdoc />
        public string Login { get; set; }

        /// <inheritdoc />
        public string Password { get; set; }

        /// <inheritdoc />
        public bool StoreEncryptedPassword { get; set; }

        /// <inheritdoc />
        public int ExecutionTimeout { get; set; }

        /// <inheritdoc />
        public uint Timeout { get; set; }
    }
}
