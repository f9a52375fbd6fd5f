/*
 * Holds the settings for exporting into a database: the target server, database, credentials and
 * whether to create a new table. These are persisted alongside the shared export settings. The
 * password is stored in XML as the output of Crypto2.Encrypt, and ReadXml passes that stored text
 * to Crypto2.Decrypt before setting Password.
 */
using SelsaRen.Common.Misc;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class DatabaseExportConfiguration : ExportConfiguration
    {
        public bool CreateNewTable { get; set; }
        public string Database { get; set; }
        public string Password { get; set; }
        public string ServerName { get; set; }
        public string Username { get; set; }

        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            ServerName = rootNode.SelectSingleNode("ServerName")?.InnerText;
            Database = rootNode.SelectSingleNode("Database")?.InnerText;
            Username = rootNode.SelectSingleNode("Username")?.InnerText;
            var password = rootNode.SelectSingleNode("Password")?.InnerText;
            Password = Crypto2.Decrypt(password);
            string createNewTable = rootNode.SelectSingleNode("CreateNewTable")?.InnerText;
            // A missing or unparseable CreateNewTable element yields false.
            CreateNewTable = bool.TryParse(createNewTable, out var n) && n;
        }

        public override void SaveXml(XmlNode rootNode)
        {
            base.SaveXml(rootNode);
            // The Format element identifies this configuration as a database export in the saved
            // XML.
            CreateXmlElement(rootNode, "Format", ExportFileFormat.Database.GetDescription());
            CreateXmlElement(rootNode, "ServerName", ServerName);
            CreateXmlElement(rootNode, "Database", Database);
            CreateXmlElement(rootNode, "Username", Username);
            var passEncrypted = Crypto2.Encrypt(Password);
            CreateXmlElement(rootNode, "Password", passEncrypted);
            CreateXmlElement(rootNode, "CreateNewTable", CreateNewTable.ToString());
        }
    }
}
