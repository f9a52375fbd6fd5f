/*
 * Keeps the in-memory lists behind the pump UI and converts them to and from XML: a list of script
 * files with their text, a list of saved server connections, and the header and row data of an
 * import preview. ScriptFileList reads an XML list file and loads each listed script's text from
 * disk, using the encoding chosen in GuiOptions. It writes the list back as hand-built XML and
 * exposes a BindingList that UI controls can bind to. ServerList builds and parses a ServerList
 * XML string and stores passwords through Crypto2. ImportData turns byte-array cells into
 * shortened hex text, and TooltipProvider builds one-line DevExpress tooltips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using SelsaRen.Common.Db;
using SelsaRen.Common.Misc;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.UI;

namespace SelsaRen.Pump.Core
{
    #region ScriptFileList

    //=========================================
    public class ScriptFileList : IEnumerable<ScriptFileListItem>
    {
        /// <summary>
        /// Backing list. Scripts, Load, Add, Clear and enumeration all work on whichever instance
        /// this field holds at the time. Replacing it through the Scripts setter or NewList leaves
        /// anything still bound to the old instance detached from later changes.
        /// </summary>
        private BindingList<ScriptFileListItem> items =
            new BindingList<ScriptFileListItem>();

        /// <summary>
        /// Path of the last list file loaded or saved, exposed as FileName. Save keeps the name as
        /// passed, even when it writes the file under an added extension.
        /// </summary>
        private string m_filename = string.Empty;

        public BindingList<ScriptFileListItem> Scripts
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        /// <summary>
        /// Replaces the contents with the entries of an XML list file whose root element is
        /// ScriptFileList, compared case-insensitively; any other root leaves the list empty. The
        /// list is cleared before the file is read, so a failed load never keeps the previous
        /// entries.
        /// </summary>
        public void Load(string filename)
        {
            ScriptFileListItem s = null;

            items.Clear();

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(filename);
                // Set only once the XML has parsed, so an unreadable file leaves the previous name
                // in place.
                m_filename = filename;
                XmlElement root = (XmlElement)doc.FirstChild;
                if (String.Compare(root.Name, "ScriptFileList", true) != 0)
                {
                    return;
                }
                foreach (XmlElement xmlScript in root.GetElementsByTagName("ScriptFile"))
                {
                    XmlNode nChecked = xmlScript.Attributes.GetNamedItem("checked");
                    XmlNode nFilename = xmlScript.Attributes.GetNamedItem("filename");

                    s = new ScriptFileListItem();
                    // checked="1" marks the item checked and any other value unchecks it. A
                    // ScriptFile element lacking either attribute makes this throw, which ends the
                    // load.
                    s.Checked = String.Compare(nChecked.Value, "1", true) == 0;
                    s.Filename = nFilename.Value;
                    // Each script's text is read at load time from its own path, using the code
                    // page named by GuiOptions.PumpEncoding.
                    s.ScriptText = File.ReadAllText(s.Filename, Encoding.GetEncoding(GuiOptions.Instance.PumpEncoding));
                    items.Add(s);

                }
            }
            catch (Exception ex)
            {
                // Any failure stops the loop and is shown to the user as a warning; items added
                // before it stay in the list.
                MetroMessage.Message(null, ex.Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Writes the given list, not the held items, to filename exactly as given, and makes that
        /// the current file name. Only the checked flag and the path are stored; script text is not
        /// written.
        /// </summary>
        public void SaveAll(string filename, BindingList<ScriptFileListItem> items)
        {
            m_filename = filename;
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("<ScriptFileList>\r\n");
            foreach (ScriptFileListItem item in items)
            {
                // Each entry becomes one self-closing element; for example, a checked item for
                // a.sql gives <ScriptFile checked="1" filename="a.sql"/>. The path passes through
                // StrUtils.XmlEncode before it is inserted.
                sb.AppendFormat("<ScriptFile checked=\"{0}\" filename=\"{1}\"/>\r\n",
                                    item.Checked ? "1" : "0",
                                    StrUtils.XmlEncode(item.Filename));
            }

            sb.AppendFormat("</ScriptFileList>\r\n");

            using (StreamWriter sw = new StreamWriter(filename))
            {
                sw.Write(sb.ToString());
            }
        }

        /// <summary>
        /// Same XML as SaveAll, but built from the held items.
        /// </summary>
        public void Save(string filename)
        {
            m_filename = filename;
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("<ScriptFileList>\r\n");
            foreach (ScriptFileListItem item in items)
            {
                sb.AppendFormat("<ScriptFile checked=\"{0}\" filename=\"{1}\"/>\r\n",
                                    item.Checked ? "1" : "0",
                                    StrUtils.XmlEncode(item.Filename));
            }

            sb.AppendFormat("</ScriptFileList>\r\n");


            string ext = Path.GetExtension(filename);
            string fn = string.Empty;
            // A name without an extension gets .axslf, so "list" is written as "list.axslf", while
            // "list.xml" is written unchanged.
            if (string.IsNullOrEmpty(ext))
            {
                fn = filename + ".axslf";
            }
            else
            {
                fn = filename;
            }

            using (StreamWriter sw = new StreamWriter(fn))
            {
                sw.Write(sb.ToString());
            }
        }

        /// <summary>
        /// Case-insensitive search by Filename; items without a path compare by their generated
        /// default path.
        /// </summary>
        public bool IsScriptListExists(string filename)
        {
            foreach (ScriptFileListItem item in items)
            {
                if (String.Compare(item.Filename, filename, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #region IList Members

        /// <summary>
        /// Ignores an item whose Filename is already in the list (case-insensitive), so a path
        /// added through here is held only once.
        /// </summary>
        public void Add(ScriptFileListItem item)
        {
            if (IsScriptListExists(item.Filename))
            {
                return;
            }

            items.Add(item);
        }

        internal void ClearItems()
        {
            items.Clear();
        }

        #endregion

        /// <summary>
        /// Appends the entries of another list file to the current items without clearing them or
        /// changing FileName. Entries go straight into the backing list without Add's duplicate
        /// check. Any failure ends the read silently, keeping the entries read so far.
        /// </summary>
        public void AddToExistingList(string filename)
        {
            ScriptFileListItem s = null;

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(filename);
                XmlElement root = (XmlElement)doc.FirstChild;
                if (String.Compare(root.Name, "ScriptFileList", true) != 0)
                {
                    return;
                }
                foreach (XmlElement xmlScript in root.GetElementsByTagName("ScriptFile"))
                {
                    XmlNode nChecked = xmlScript.Attributes.GetNamedItem("checked");
                    XmlNode nFilename = xmlScript.Attributes.GetNamedItem("filename");

                    s = new ScriptFileListItem();
                    s.Checked = String.Compare(nChecked.Value, "1", true) == 0;
                    s.Filename = nFilename.Value;
                    s.ScriptText = File.ReadAllText(s.Filename, Encoding.GetEncoding(GuiOptions.Instance.PumpEncoding));
                    items.Add(s);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts a fresh BindingList instead of clearing the current one, so controls bound to the
        /// previous Scripts instance keep showing the old entries; Clear empties the list in place
        /// instead.
        /// </summary>
        public void NewList()
        {
            items = new BindingList<ScriptFileListItem>();
        }

        #region ICollection Members

        public void Clear()
        {
            items.Clear();
        }

        public string FileName
        {
            get
            {
                return m_filename;
            }
            set
            {
                m_filename = value;
            }
        }
        /// <summary>
        /// Membership is decided by Filename, not by reference, unlike Remove.
        /// </summary>
        public bool Contains(ScriptFileListItem item)
        {
            return IsScriptListExists(item.Filename);
        }

        public void CopyTo(ScriptFileListItem[] array, int arrayIndex)
        {

        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the given item object itself, using BindingList's equality, which for this class
        /// is reference equality.
        /// </summary>
        public bool Remove(ScriptFileListItem item)
        {
            return items.Remove(item);
        }

        #endregion

        #region IEnumerable<ScriptFileListItem> Members

        public IEnumerator<ScriptFileListItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion
    }

    public class ScriptFileListItem
    {
        /// <summary>
        /// Number used to build the default name; it is set through NumberOfNewScripts.
        /// </summary>
        private int m_count = 0;
        private bool m_modified = false;
        private bool m_readOnly = false;
        private bool chk = true;
        private string filename = string.Empty;
        private string scriptText = "/* script */";

        public ScriptFileListItem() { }

        public bool Modified
        {
            get
            {
                if (m_modified)
                {
                    return m_modified;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                m_modified = value;
            }
        }

        public ScriptFileListItem(bool chk, string filename)
        {
            this.chk = chk;
            this.filename = filename;
        }
        public bool Checked
        {
            get { return chk; }
            set { chk = value; }
        }

        /// <summary>
        /// With no stored path, returns DefaultSaveLocation joined to ShortFilename by a backslash;
        /// for example, D:\Scripts and count 3 give D:\Scripts\script3.sql. Any exception yields an
        /// empty string.
        /// </summary>
        public string Filename
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(filename))
                    {
                        return string.Format("{0}\\{1}",
                                                GuiOptions.Instance.DefaultSaveLocation,
                                                ShortFilename);
                    }
                    else
                    {
                        return filename;
                    }
                }
                catch
                {
                    return string.Empty;
                }
            }
            set { filename = value; }
        }

        /// <summary>
        /// With no path, gives script{count}.sql with the extension kept, such as script3.sql for
        /// count 3. With a path, gives the name without directory or extension, so C:\q\report.sql
        /// gives report. If Path throws ArgumentException, the result is an empty string.
        /// </summary>
        public string ShortFilename
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(filename))
                    {
                        return string.Format("script{0}.sql", m_count);
                    }
                    return Path.GetFileNameWithoutExtension(filename);
                }
                catch (ArgumentException)
                {
                    return string.Empty;
                }
            }
        }

        public string ScriptText
        {
            get { return scriptText; }
            set { scriptText = value; }
        }

        public int NumberOfNewScripts
        {
            get
            {
                return m_count;
            }
            set
            {
                m_count = value;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return m_readOnly;
            }
            set
            {
                m_readOnly = value;
            }
        }
    }
    #endregion

    #region ServerList

    //=========================================
    public class ServerList
    {
        /// <summary>
        /// Saved connections; AddServer keeps them unique as judged by Database.DbInfoAreEqual.
        /// </summary>
        private List<IDatabaseInfo> servers = new List<IDatabaseInfo>();
        #region Public
        public ServerList() { }

        /// <summary>
        /// Returns the list itself, so callers adding to it directly skip the duplicate check.
        /// </summary>
        public List<IDatabaseInfo> Servers
        {
            get { return servers; }
        }

        public bool IsServerExists(IDatabaseInfo dbi)
        {
            foreach (IDatabaseInfo info in servers)
            {
                if (Database.DbInfoAreEqual(dbi, info))
                {
                    return true;
                }
            }
            return false;
        }

        public void AddServer(IDatabaseInfo server)
        {
            if (IsServerExists(server))
            {
                return;
            }

            servers.Add(server);
        }

        public void RemoveServer(IDatabaseInfo server)
        {
            servers.Remove(server);
        }

        #region SAVE
        /// <summary>
        /// Adds each Server element of a ServerList XML string as a CurrentSession, skipping
        /// duplicates through AddServer and keeping existing servers. A parse or decrypt failure
        /// ends the read silently, keeping the servers added before it.
        /// </summary>
        public void LoadFromXmlString(string xmlString)
        {
            IDatabaseInfo ci = null;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xmlString);
                XmlElement root = (XmlElement)doc.FirstChild;
                foreach (XmlElement elem in root.GetElementsByTagName("Server"))
                {
                    ci = new CurrentSession();
                    ci.ServerName = elem.GetAttribute("ServerName");
                    ci.Login = elem.GetAttribute("Login");
                    // Only the exact text "1" enables it; an absent attribute reads as empty and
                    // gives false.
                    ci.StoreEncryptedPassword = 0 == String.Compare(elem.GetAttribute("StoreEncryptedPassword"), "1");
                    if (elem.HasAttribute("TrustedConnection"))
                    {
                        ci.TrustedConnection = 0 == String.Compare(elem.GetAttribute("TrustedConnection"), "1");
                    }
                    else
                    {
                        // Without the attribute, an empty login means a trusted connection:
                        // Login="" gives true and Login="user1" gives false.
                        ci.TrustedConnection = String.IsNullOrEmpty(ci.Login);
                    }
                    if (elem.HasAttribute("Password"))
                    {
                        // The Password attribute is written only when encryption succeeded, so its
                        // presence means the value can be handed to Crypto2.Decrypt.
                        ci.Password = Crypto2.Decrypt(elem.GetAttribute("Password"));
                    }
                    AddServer(ci);

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one Server element per stored connection, in list order. Names and logins are
        /// XML-encoded, and password handling is left to SavePasswordToXml.
        /// </summary>
        public string SaveToXmlString()
        {
            StringBuilder sbXml = new StringBuilder();

            sbXml.AppendFormat("<ServerList>\r\n");
            foreach (IDatabaseInfo dbi in servers)
            {
                sbXml.AppendFormat("<Server");
                sbXml.AppendFormat(" ServerName=\"{0}\"", StrUtils.XmlEncode(dbi.ServerName));
                sbXml.AppendFormat(" TrustedConnection=\"{0}\"",dbi.TrustedConnection?"1":"0");
                sbXml.AppendFormat(" Login=\"{0}\"", StrUtils.XmlEncode(dbi.Login));

                SavePasswordToXml(sbXml, dbi);

                sbXml.AppendFormat(" />\r\n");
            }
            sbXml.AppendFormat("</ServerList>\r\n");
            return sbXml.ToString();
        }

        /// <summary>
        /// Writes StoreEncryptedPassword and, when it is set, the encrypted Password attribute. If
        /// Crypto2.Encrypt throws CryptographicException, the flag is written as 0 and no password
        /// is written, so loading gives back the connection without a password.
        /// </summary>
        private void SavePasswordToXml(StringBuilder sbXml, IDatabaseInfo server)
        {
            bool blnStoreEncryptedPassword = server.StoreEncryptedPassword;
            string strEncPass = string.Empty;
            if (server.StoreEncryptedPassword)
            {
                try
                {
                    strEncPass = Crypto2.Encrypt(server.Password);
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                    blnStoreEncryptedPassword = false;
                }
            }
            sbXml.AppendFormat(" StoreEncryptedPassword=\"{0}\"", blnStoreEncryptedPassword ? "1" : "0");
        
            if (blnStoreEncryptedPassword)
            {
                sbXml.AppendFormat(" Password=\"{0}\"", Crypto2.Encrypt(server.Password));
            }
        }

        #endregion

        #endregion
    }

    //=========================================
    #endregion

    #region ImportData

    public class ImportData
    {
        private readonly List<string> m_headers = new List<string>();
        /// <summary>
        /// Each stored row is the lazy sequence from ConvertValues, so the source row is read again
        /// every time the stored row is enumerated.
        /// </summary>
        private readonly List<IEnumerable<object>> m_dataRows = new List<IEnumerable<object>>();

        public void AddHeader(string header)
        {
            m_headers.Add(header);
        }

        public void AddDataRow(IEnumerable<object> row)
        {
            m_dataRows.Add(ConvertValues(row));
        }

        /// <summary>
        /// Returns -1 for a header that was never added.
        /// </summary>
        public int IndexOfHeader(string header)
        {
            return m_headers.IndexOf(header);
        }

        public IReadOnlyList<string> Headers => m_headers;

        public IReadOnlyCollection<IEnumerable<object>> DataRows => m_dataRows;

        /// <summary>
        /// Passes values through unchanged, except byte arrays, which become hex text.
        /// </summary>
        private static IEnumerable<object> ConvertValues(IEnumerable<object> row)
        {
            foreach (var item in row)
            {
                if (item is byte[])
                {
                    yield return ToHexBinaryString((byte[])item);
                }
                else
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Formats at most 39 bytes as 0x-prefixed uppercase hex, because j counts output
        /// characters from 2 in steps of 2 and must stay under 80. For example, {0x01,0xAB} gives
        /// "0x01AB". A 50-byte array gives "0x", 78 hex digits and "...". An empty array gives an
        /// empty string.
        /// </summary>
        private static string ToHexBinaryString(byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            sb.Append("0x");
            var i = 0;
            for (var j = 2; i < bytes.Length && j < 80; i++, j += 2)
            {
                sb.Append(bytes[i].ToString("X2"));
            }
            if (i < bytes.Length)
            {
                sb.Append("...");
            }
            return sb.ToString();
        }
    }


    #endregion

    /// <summary>
    /// Wraps plain text in a DevExpress SuperToolTip that holds a single ToolTipItem.
    /// </summary>
    internal class TooltipProvider
    {
        public static DevExpress.Utils.SuperToolTip CreateSuperTooltip(string text)
        {
            var tooltip = new DevExpress.Utils.SuperToolTip();
            var item = new DevExpress.Utils.ToolTipItem() { Text = text };
            tooltip.Items.Add(item);
            return tooltip;
        }
    }
}
