/*
 * Keeps an in-memory list of server connection settings and stores it as an XML file. LoadSettings
 * reads the file, when it exists, into the shared static list. SaveSettings replaces that list and
 * rewrites the whole file from it. Connections, AutoConnection and both the load and save paths
 * all work on that one static list. ActiveConnection is a separate slot that callers set; it is
 * neither loaded nor saved here.
 */
namespace SelsaRen.Pump
    {
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    internal static class SettingsManager
        {
        #region Constants

        /// <summary>
        /// A relative name, so .NET resolves it against the process's current working directory,
        /// not the executable's folder.
        /// </summary>
        private const string m_settingsFileName = "Settings.xml";
        private const string m_rootElementName = "Settings";
        private const string m_connectionsElementName = "Connections";

        private const string m_connectionElementName = "Connection";
        private const string m_connectionNameAttributeName = "Name";
        private const string m_serverNameAttributeName = "ServerName";
        private const string m_initialCatalogAttributeName = "InitialCatalog";
        private const string m_integratedSecurityAttributeName = "IntegratedSecurity";
        private const string m_userIdAttributeName = "UserId";
        private const string m_passwordAttributeName = "Password";
        private const string m_autoConnectAttributeName = "AutoConnect";

        private const string m_additionalParametersElementName = "AdditionalParameters";
        private const string m_additionalParameterElementName = "Parameter";
        private const string m_additionalParameterNameAttributeName = "Name";
        private const string m_additionalParameterValueAttributeName = "Value";

        #endregion

        #region Fields

        /// <summary>
        /// Loading clears and refills this list in place, but saving assigns a new list. A
        /// reference taken earlier from Connections therefore keeps the old entries after a save.
        /// </summary>
        private static List<ConnectionSettings> m_connections = new List<ConnectionSettings>();

        #endregion

        #region Properties

        public static IReadOnlyList<ConnectionSettings> Connections
            {
            // Returns the list object itself rather than a copy, so a later load shows through any
            // reference already handed out.
            get { return m_connections; }
            }

        public static ConnectionSettings ActiveConnection { get; set; }

        public static ConnectionSettings AutoConnection
            {
            // When several entries set AutoConnect, the first one in list order wins. When none
            // does, the result is the type's default.
            get { return m_connections.FirstOrDefault(connection => connection.AutoConnect); }
            }

        #endregion

        #region Methods

        public static void LoadSettings()
            {
            // A missing file is not treated as an error; the list keeps what it held, which is
            // empty at startup.
            if (File.Exists(m_settingsFileName))
                {
                // Any exception from reading or parsing is caught here and not rethrown.
                // LoadConnectionSettings clears the list first, so entries added before the throw
                // stay in it.
                try
                    {
                    LoadConnectionSettings(XDocument.Load(m_settingsFileName).Root);
                    }
                catch
                    {

                    }
                }
            }

        public static void SaveSettings(IEnumerable<ConnectionSettings> connections)
            {
            // ToList copies the sequence, so later changes to the caller's collection do not reach
            // the stored list until the next save.
            m_connections = connections.ToList();

            SaveSettings();
            }

        private static void SaveSettings()
            {
            // The file is rebuilt from scratch on each save, so content from the old file that is
            // not in the list is not kept.
            var rootElement = new XElement(m_rootElementName);
            SaveConnectionSettings(rootElement);

            var doc = new XDocument(rootElement);
            doc.Save(m_settingsFileName);
            }

        private static void SaveConnectionSettings(XElement rootElement)
            {
            var connectionsElement = new XElement(m_connectionsElementName);
            foreach (var setting in m_connections)
                {
                var connectionElement = new XElement(m_connectionElementName);
                // SetAttributeValue with a null value writes no attribute, so null strings are
                // left out of the file and load reads them back as null.
                connectionElement.SetAttributeValue(m_connectionNameAttributeName, setting.Name);
                connectionElement.SetAttributeValue(m_serverNameAttributeName, setting.ServerName);
                connectionElement.SetAttributeValue(m_initialCatalogAttributeName, setting.InitialCatalog);
                // LINQ to XML writes booleans as "true" or "false", which GetBoolValue parses
                // back.
                connectionElement.SetAttributeValue(m_integratedSecurityAttributeName, setting.IntegratedSecurity);
                connectionElement.SetAttributeValue(m_userIdAttributeName, setting.UserId);
                // The password is stored only in the form returned by Crypto2.Encrypt.
                // LoadConnectionSettings passes the stored text through Crypto2.Decrypt.
                connectionElement.SetAttributeValue(m_passwordAttributeName, SelsaRen.Common.Misc.Crypto2.Encrypt(setting.Password));
                connectionElement.SetAttributeValue(m_autoConnectAttributeName, setting.AutoConnect);
                SaveAdditionalParameters(connectionElement, setting);

                connectionsElement.Add(connectionElement);
                }

            rootElement.Add(connectionsElement);
            }

        private static void SaveAdditionalParameters(XElement connectionElement, ConnectionSettings settings)
            {
            // An empty parameter set writes no AdditionalParameters element. On load, a missing
            // element is read back as no parameters.
            if (settings.AdditionalParameters.Count > 0)
                {
                var parametersElement = new XElement(m_additionalParametersElementName);
                foreach (var parameter in settings.AdditionalParameters)
                    {
                    // The XAttribute constructor rejects null, so each parameter name and value
                    // must be non-null here.
                    parametersElement.Add(new XElement(m_additionalParameterElementName,
                        new XAttribute(m_additionalParameterNameAttributeName, parameter.Key),
                        new XAttribute(m_additionalParameterValueAttributeName, parameter.Value)));
                    }
                connectionElement.Add(parametersElement);
                }
            }

        private static void LoadConnectionSettings(XElement rootElement)
            {
            m_connections.Clear();
            // If the root has no Connections element, Element returns null and this line throws.
            // LoadSettings catches the exception.
            foreach (var element in
                rootElement.Element(m_connectionsElementName).Elements(m_connectionElementName))
                {
                var setting = new ConnectionSettings();
                setting.Name = GetStringValue(element.Attribute(m_connectionNameAttributeName));

                // An entry with a missing or empty Name is dropped, together with all its other
                // attributes.
                if (!string.IsNullOrEmpty(setting.Name))
                    {
                    setting.ServerName = GetStringValue(element.Attribute(m_serverNameAttributeName));
                    setting.InitialCatalog = GetStringValue(element.Attribute(m_initialCatalogAttributeName));
                    var integratedSecurity = GetBoolValue(element.Attribute(m_integratedSecurityAttributeName));
                    // A missing or unparseable value keeps the default from new
                    // ConnectionSettings. For example, AutoConnect="yes" fails TryParse,
                    // GetBoolValue returns null, and AutoConnect is left unchanged.
                    if (integratedSecurity.HasValue)
                        {
                        setting.IntegratedSecurity = integratedSecurity.Value;
                        }
                    setting.UserId = GetStringValue(element.Attribute(m_userIdAttributeName));
                    setting.Password = SelsaRen.Common.Misc.Crypto2.Decrypt(GetStringValue(element.Attribute(m_passwordAttributeName)));
                    var autoConnect = GetBoolValue(element.Attribute(m_autoConnectAttributeName));
                    if (autoConnect.HasValue)
                        {
                        setting.AutoConnect = autoConnect.Value;
                        }

                    LoadAdditionalParameters(element, setting);

                    m_connections.Add(setting);
                    }
                }
            }

        private static void LoadAdditionalParameters(XElement connectionElement, ConnectionSettings settings)
            {
            var parametersElement = connectionElement.Element(m_additionalParametersElementName);
            if (parametersElement == null)
                {
                return;
                }

            foreach (var element in parametersElement.Elements(m_additionalParameterElementName))
                {
                var name = GetStringValue(element.Attribute(m_additionalParameterNameAttributeName));
                var value = GetStringValue(element.Attribute(m_additionalParameterValueAttributeName));
                // Parameters with a missing or empty name or value are skipped. A parameter saved
                // with an empty value therefore does not come back on load.
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value))
                    {
                    settings.AdditionalParameters.Add(name, value);
                    }
                }
            }

        /// <summary>
        /// Returns null for a missing attribute, which callers can tell apart from a present but
        /// empty one.
        /// </summary>
        private static string GetStringValue(XAttribute attribute)
            {
            if (attribute != null)
                {
                return attribute.Value;
                }

            return null;
            }

        /// <summary>
        /// Returns null when the attribute is missing or unparseable. bool.TryParse accepts "true"
        /// or "false" in any letter case, with surrounding whitespace.
        /// </summary>
        private static bool? GetBoolValue(XAttribute attribute)
            {
            if (attribute != null)
                {
                bool value;
                if (bool.TryParse(attribute.Value, out value))
                    {
                    return value;
                    }
                }

            return null;
            }

        #endregion
        }
    }
