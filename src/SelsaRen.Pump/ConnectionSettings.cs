using System.Collections;
using System.Collections.Generic;
using SelsaRen.Common.Db;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump
{
    /// <summary>
    /// A saved SQL Server connection of the application: a name and the auto-connect flag around the
    /// engine's <see cref="Engine.Configuration.ConnectionConfiguration"/>, which holds the connection itself.
    /// </summary>
    public class ConnectionSettings
    {
        private readonly ConnectionConfiguration m_configuration = new ConnectionConfiguration();

        /// <summary>Initializes new, empty settings.</summary>
        public ConnectionSettings()
        {
            AdditionalParameters = new ParameterCollection(m_configuration);
        }

        /// <summary>Initializes the settings from a database session; a <c>null</c> session gives empty settings.</summary>
        public ConnectionSettings(CurrentSession session)
            : this()
        {
            if (session == null)
            {
                return;
            }

            ServerName = session.ServerName;
            InitialCatalog = session.DatabaseName;
            IntegratedSecurity = session.TrustedConnection;
            UserId = session.Login;
            Password = session.Password;
        }

        /// <summary>Gets or sets the name the connection is saved under.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets whether the application connects with these settings at start-up.</summary>
        public bool AutoConnect { get; set; }

        /// <summary>Gets the engine's configuration of the connection (handed to <c>DatabaseConnector</c>).</summary>
        public ConnectionConfiguration ConnectionConfiguration
        {
            get { return m_configuration; }
        }

        /// <summary>Gets or sets the server name.</summary>
        public string ServerName
        {
            get { return m_configuration.ServerName; }
            set { m_configuration.ServerName = value; }
        }

        /// <summary>Gets or sets the database name.</summary>
        public string InitialCatalog
        {
            get { return m_configuration.InitialCatalog; }
            set { m_configuration.InitialCatalog = value; }
        }

        /// <summary>Gets or sets whether Windows authentication is used.</summary>
        public bool IntegratedSecurity
        {
            get { return m_configuration.IntegratedSecurity; }
            set { m_configuration.IntegratedSecurity = value; }
        }

        /// <summary>Gets or sets the SQL Server login.</summary>
        public string UserId
        {
            get { return m_configuration.UserId; }
            set { m_configuration.UserId = value; }
        }

        /// <summary>Gets or sets the password of the login.</summary>
        public string Password
        {
            get { return m_configuration.Password; }
            set { m_configuration.Password = value; }
        }

        /// <summary>Gets the further connection-string parameters, kept in the engine's configuration.</summary>
        public ParameterCollection AdditionalParameters { get; }

        /// <summary>The additional parameters of a <see cref="Engine.Configuration.ConnectionConfiguration"/>, which can be added to.</summary>
        public sealed class ParameterCollection : IEnumerable<KeyValuePair<string, string>>
        {
            private readonly ConnectionConfiguration m_configuration;

            internal ParameterCollection(ConnectionConfiguration configuration)
            {
                m_configuration = configuration;
            }

            /// <summary>Gets the number of parameters.</summary>
            public int Count
            {
                get { return m_configuration.AdditionalParameters.Count; }
            }

            /// <summary>Adds a parameter.</summary>
            public void Add(string name, string value)
            {
                m_configuration.AddParameter(name, value);
            }

            /// <inheritdoc />
            public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
            {
                return m_configuration.AdditionalParameters.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
