/*
 * Holds the settings for one database connection: server, catalog, whether integrated security is
 * used, and a user and password. Any other connection parameters go in a name/value dictionary
 * that callers can only read.
 */
using System.Collections.Generic;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class ConnectionConfiguration
    {
        public string ServerName { get; set; }
        public string InitialCatalog { get; set; }
        public bool IntegratedSecurity { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }

        private readonly Dictionary<string, string> m_additionalParameters = new Dictionary<string, string>();
        public IReadOnlyDictionary<string, string> AdditionalParameters
        {
            get { return m_additionalParameters; }
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException if the name is already present, so each
        /// parameter name can be added only once.
        /// </summary>
        public void AddParameter(string name, string value)
        {
            m_additionalParameters.Add(name, value);
        }
    }
}
