namespace SelsaRen.Common.Db
{
    /// <summary>What is needed to connect to a SQL Server database.</summary>
    public interface IDatabaseInfo
    {
        /// <summary>Gets or sets the server (instance) name.</summary>
        string ServerName { get; set; }

        /// <summary>Gets or sets the database name; empty for the login's default database.</summary>
        string DatabaseName { get; set; }

        /// <summary>Gets or sets whether Windows authentication is used instead of <see cref="Login"/> and <see cref="Password"/>.</summary>
        bool TrustedConnection { get; set; }

        /// <summary>Gets or sets the SQL Server login.</summary>
        string Login { get; set; }

        /// <summary>Gets or sets the password of the login.</summary>
        string Password { get; set; }

        /// <summary>Gets or sets whether the password is stored, encrypted, with the saved connection.</summary>
        bool StoreEncryptedPassword { get; set; }

        /// <summary>Gets or sets the timeout of the commands, in seconds (0 = no limit).</summary>
        int ExecutionTimeout { get; set; }

        /// <summary>Gets or sets the timeout of the connection, in seconds.</summary>
        uint Timeout { get; set; }
    }
}
