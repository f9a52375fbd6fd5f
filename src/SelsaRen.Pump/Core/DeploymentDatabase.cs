namespace SelsaRen.Pump.Core {
    /// <summary>
    /// Represents simple database connection list
    /// </summary>
    public class DeploymentDatabaseList : System.Collections.Generic.IEnumerable<DeploymentDatabase> {
        /// <summary>
        /// Collection of database connections
        /// </summary>
        private System.Collections.Generic.List<DeploymentDatabase> m_dbs = new System.Collections.Generic.List<DeploymentDatabase>();
        /// <summary>
        /// Path where list is saved
        /// </summary>
        private string m_path = string.Empty;
        /// <summary>
        /// List name
        /// </summary>
        private string m_name = string.Empty;
        
        /// <summary>
        /// List file location
        /// </summary>
        /// <returns></returns>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DatabaseListPath 
        {
            get
            {
                return this.m_path;
            }
            set
            {
                this.m_path = value;
            }
        }
        
        
        /// <summary>
        /// List  name
        /// </summary>
        /// <returns></returns>
        public string Name 
       {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }
        
        
        /// <summary>
        /// Counts through Databases, which can be replaced by its setter.
        /// </summary>
        public int Count { get { return this.Databases.Count; } }
        
        
        /// <summary>
        /// Load list from xml
        /// </summary>
        /// <param name="xml"></param>
        public void LoadFromXml(string xml) {
            // The list name is read from the first node of the document. ParseToXml writes
            // DatabaseList as the first node, with no declaration before it.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            this.Name = doc.FirstChild.Attributes["Name"].Value;
            // Database elements are found at any depth and appended directly, without the
            // duplicate check that Add applies.
            foreach (System.Xml.XmlElement n in doc.GetElementsByTagName("Database")) {
                DeploymentDatabase db = new DeploymentDatabase();
                // Flags are true only for the exact text "True", the form bool values take when
                // ParseToXml formats them. A missing attribute reads as false.
                db.Checked = n.GetAttribute("Checked").Equals("True");
                db.DatabaseName = n.GetAttribute("DatabaseName");
                db.ServerName = n.GetAttribute("ServerName");
                db.Login = n.GetAttribute("Login");
                db.TrustedConnection = n.GetAttribute("TrustedConnection").Equals("True");
                db.StoreEncryptedPassword = n.GetAttribute("StoreEncryptedPassword").Equals("True");
                try {
                    // If decryption throws, the stored text is used as the password as it stands,
                    // and a warning is logged.
                    db.Password = SelsaRen.Common.Misc.Crypto2.Decrypt(n.GetAttribute("Password"));
                }
                catch (System.Exception ex) {
                    //FALLBACK
                    db.Password = n.GetAttribute("Password");
                    SelsaRen.Common.Logging.Logger.Warning("Unable do decrypt password. String will be used as password");
                    SelsaRen.Common.Logging.Logger.Exception(ex);
                }
                this.m_dbs.Add(db);
            }
        }
        
        /// <summary>
        /// Adds a database to the list
        /// </summary>
        /// <param name="db"></param>
        public void Add(DeploymentDatabase db) {
            // Duplicates are decided by AreEqualDbs and are ignored without notice.
            if (this.IsDatabaseExists(db)) return;
            this.m_dbs.Add(db);
        }
        
        /// <summary>
        /// Check whether connection already exists in the list
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public bool IsDatabaseExists(DeploymentDatabase db) {
            foreach (DeploymentDatabase d in this.m_dbs) {
                if (DeploymentDatabase.AreEqualDbs(db, d))
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Clears database list
        /// </summary>
        public void Clear() {
            this.m_dbs.Clear();
        }
        
        /// <summary>
        /// Save list to xml
        /// </summary>
        /// <param name="path">Path where list is saved</param>
        /// <returns></returns>
        public string ParseToXml(string path = "") {
            // An empty path keeps the current DatabaseListPath.
            if (!string.IsNullOrEmpty(path)) this.m_path = path;
            
            // Names are escaped with SecurityElement.Escape so quotes and angle brackets stay
            // valid inside attribute values.
            string outString = string.Format("<DatabaseList Name=\"{0}\">\r\n", System.Security.SecurityElement.Escape(this.m_name));
            foreach (DeploymentDatabase db in this.m_dbs) {
                // The password is written encrypted only when StoreEncryptedPassword is set.
                // Otherwise the Password attribute is written empty and the password is not
                // persisted.
                outString += string.Format("<Database ServerName=\"{0}\" DatabaseName=\"{1}\" Checked=\"{2}\" TrustedConnection=\"{3}\" Login=\"{4}\" StoreEncryptedPassword=\"{5}\" Password=\"{6}\"/>\r\n", System.Security.SecurityElement.Escape(db.ServerName), System.Security.SecurityElement.Escape(db.DatabaseName), db.Checked, db.TrustedConnection, System.Security.SecurityElement.Escape(db.Login), db.StoreEncryptedPassword, db.StoreEncryptedPassword ? System.Security.SecurityElement.Escape(SelsaRen.Common.Misc.Crypto2.Encrypt(db.DatabaseInfo.Password)) : string.Empty);
            }
            outString += "</DatabaseList>";
            return outString;
        }
        
        /// <summary>
        /// Gets or sets database collection
        /// </summary>
        public System.Collections.Generic.List<DeploymentDatabase> Databases 
       {
            get
            {
                return this.m_dbs;
            }
            set
            {
                this.m_dbs = value;
            }
        }
        
        public System.Collections.Generic.IEnumerator<DeploymentDatabase> GetEnumerator() {
            return this.Databases.GetEnumerator();
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.Databases.GetEnumerator();
        }
        
        /// <summary>
        /// Removes a database from the list
        /// </summary>
        /// <param name="db"></param>
        public void Remove(DeploymentDatabase db) {
            // The existence check uses AreEqualDbs, but List.Remove uses Equals, which
            // DeploymentDatabase does not override here. Only the same instance is removed.
            if (this.IsDatabaseExists(db))
                this.m_dbs.Remove(db);
        }
    }

    /// <summary>
    /// Stores a set of database connection lists
    /// </summary>
    public class DeploymentDatabaseListSet : System.Collections.Generic.IEnumerable<DeploymentDatabaseList> {
        /// <summary>
        /// Name of the current list
        /// </summary>
        private string currentListName = string.Empty;
        /// <summary>
        /// Collection of lists
        /// </summary>
        private System.Collections.Generic.List<SelsaRen.Pump.Core.DeploymentDatabaseList> lists = new System.Collections.Generic.List<DeploymentDatabaseList>();
        
        /// <summary>
        /// Gets or sets current list name
        /// </summary>
        public string CurrentListName 
        {
            get
            {
                return this.currentListName;
            }
            set
            {
                this.currentListName = value;
            }
        }
        
        /// <summary>
        /// Gets or sets lists
        /// </summary>
        public System.Collections.Generic.List<DeploymentDatabaseList> Lists 
        {
            get
            {
                return this.lists;
            }
            set
            {
                this.lists = value;
            }
        }
        
        /// <summary>
        /// Returns count of the current collection
        /// </summary>
        public int Count { get { return this.lists.Count; } }
        
        /// <summary>
        /// Flag whether a collection can change
        /// </summary>
        public bool IsReadOnly { get { return false; } }
        
        /// <summary>
        /// Loads lists from xml
        /// </summary>
        /// <param name="xml">Xml string</param>
        /// <param name="path">Path where lists are saved</param>
        public void ParseFromXml(string xml, string path) {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            
            DeploymentDatabaseList currentList = new DeploymentDatabaseList();
            currentList.DatabaseListPath = path;
            // Parsing here first means malformed XML throws before a list is built.
            doc.LoadXml(xml);
            currentList.LoadFromXml(xml);
            // The loaded list is added to the set held by GuiOptions.Instance, not to this
            // instance's Lists.
            SelsaRen.Pump.UI.GuiOptions.Instance.DeploymentDatabaseListSet.Lists.Add(currentList);
        }
        
        /// <summary>
        /// Save password to the list
        /// </summary>
        /// <param name="sbXml"></param>
        /// <param name="db"></param>
        private void SavePasswordToXml(System.Text.StringBuilder sbXml, DeploymentDatabase db) {
            bool saveEncrypted = db.StoreEncryptedPassword;
            string encryptedPassword = string.Empty;
            if (db.StoreEncryptedPassword)
                try {
                    // The first Encrypt call is a trial. A CryptographicException makes the entry
                    // be written with StoreEncryptedPassword "0" and no Password attribute.
                    SelsaRen.Common.Misc.Crypto2.Encrypt(db.Password);
                }
                catch (System.Security.Cryptography.CryptographicException) {
                    saveEncrypted = false;
                }
            sbXml.AppendFormat(" StoreEncryptedPassword=\"{0}\"", saveEncrypted ? "1" : "0");
            if (saveEncrypted)
                sbXml.AppendFormat(" Password=\"{0}\"", SelsaRen.Common.Misc.Crypto2.Encrypt(db.Password));
        }
        
        
        /// <summary>
        /// Adds list to the collection
        /// </summary>
        public void Add(DeploymentDatabaseList item) {
            // Contains relies on Equals, which DeploymentDatabaseList does not override, so only
            // the same list object is kept out.
            if (this.Contains(item) == false)
                this.lists.Add(item);
        }
        
        /// <summary>
        /// Clears the lists
        /// </summary>
        public void Clear() {
            // Clear replaces the list instead of emptying it. A reference taken earlier from Lists
            // keeps the old entries.
            this.lists = new System.Collections.Generic.List<DeploymentDatabaseList>();
        }
        
        /// <summary>
        /// Determines whether the specified list is in list
        /// </summary>
        /// <param name="item">List to be search for in the collection</param>
        /// <returns></returns>
        public bool Contains(DeploymentDatabaseList item) {
            bool listFound = false;
            for (int i = 0; i < this.lists.Count; i++)
                if (this.lists[i].Equals(item)) {
                    listFound = true;
                    break;
                }
            return listFound;
        }
        
        /// <summary>
        /// Removes the specified list from collection
        /// </summary>
        /// <param name="item">List to be removed from collection</param>
        /// <returns></returns>
        public bool Remove(DeploymentDatabaseList item) {
            return lists.Remove(item);
        }
        
        public System.Collections.Generic.IEnumerator<DeploymentDatabaseList> GetEnumerator() {
            return this.lists.GetEnumerator();
        }
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            // The non-generic enumerator goes through Lists and walks the same list as the generic
            // one.
            return this.Lists.GetEnumerator();
        }
    }

    /// <summary>
    /// Represents simple database connection
    /// </summary>
    public class DeploymentDatabase {
        /// <summary>
        /// Flag whether connection on this database failed
        /// </summary>
        private bool connectionFailed = false;
        /// <summary>
        /// Flag whether db connection is checked
        /// </summary>
        private bool chk = true;
        /// <summary>
        /// Gets the database session info
        /// </summary>
        private SelsaRen.Common.Db.IDatabaseInfo session = new SelsaRen.Common.Db.CurrentSession();
        
        
        /// <summary>
        /// Defines if connection failed
        /// </summary>
        public bool ConnectionFailed 
        {
            get
            {
                return this.connectionFailed;
            }
            set
            {
                this.connectionFailed = value;
            }
        }
        
        /// <summary>
        /// Gets or sets checked value
        /// </summary>
        public bool Checked 
        {
            get
            {
                return this.chk;
            }
            set
            {
                this.chk = value;
            }
        }
        
        /// <summary>
        /// Gets or sets database info
        /// </summary>
        public SelsaRen.Common.Db.IDatabaseInfo DatabaseInfo 
        {
            get
            {
                return this.session;
            }
            set
            {
                // ServerName, DatabaseName, Login, Password and both flags read through this
                // object, so replacing it changes all of them at once.
                this.session = value;
            }
        }
        
        /// <summary>
        /// Gets or sets server name
        /// </summary>
        public string ServerName 
        {
            get
            {
                return DatabaseInfo.ServerName;
            }
            set
            {
                DatabaseInfo.ServerName = value;
            }
        }
        
        /// <summary>
        /// Gets or sets database name
        /// </summary>
        public string DatabaseName 
        {
            get
            {
                return DatabaseInfo.DatabaseName;
            }
            set
            {
                DatabaseInfo.DatabaseName = value;
            }
        }
        
        /// <summary>
        /// Gets or sets login
        /// </summary>
        public string Login 
        {
            get
            {
                return DatabaseInfo.Login;
            }
            set
            {
                DatabaseInfo.Login = value;
            }
        }
        
        /// <summary>
        /// Gets or sets password
        /// </summary>
        public string Password 
        {
            get
            {
                return DatabaseInfo.Password;
            }
            set
            {
                DatabaseInfo.Password = value;
            }
        }
        
        /// <summary>
        /// Gets or sets trusted connection flag
        /// </summary>
        public bool TrustedConnection 
        {
            get
            {
                return DatabaseInfo.TrustedConnection;
            }
            set
            {
                DatabaseInfo.TrustedConnection = value;
            }
        }
        
        /// <summary>
        /// Gets or sets whether to store encrypted password
        /// </summary>
        public bool StoreEncryptedPassword 
        {
            get
            {
                return DatabaseInfo.StoreEncryptedPassword;
            }
            set
            {
                DatabaseInfo.StoreEncryptedPassword = value;
            }
        }
        
        /// <summary>
        /// Gets database display name
        /// </summary>
        public string DisplayName { get { return ServerName + "." + DatabaseName; } }
        
        
        /// <summary>
        /// Check whether two database connections are equal
        /// </summary>
        /// <param name="db1"></param>
        /// <param name="db2"></param>
        /// <returns></returns>
        public static bool AreEqualDbs(DeploymentDatabase db1, DeploymentDatabase db2) {
            // A null on either side gives false, so two nulls are not treated as equal.
            if ((db1 == null) || (db2 == null)) return false;
            // Only the session infos are compared. Checked and ConnectionFailed play no part.
            return SelsaRen.Common.Db.Database.DbInfoAreEqual(db1.session, db2.session);
        }
    }
}
