/*
 * Holds the settings for importing from a database: server, database, credentials, source table,
 * custom query and connection string. ReadXml and WriteToXml round-trip these settings as named
 * child elements after the base class's own data, and the password is encrypted on write and
 * decrypted on read. Update copies every setting from another instance. The credential comparison
 * looks only at the connection identity.
 */
using System;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
	[Serializable]
	public sealed class DatabaseImportConfiguration : ImportConfiguration
	{
		#region public section

		public string CustomQuery
		{
			get;
			set;
		}

		public string Database
		{
			get;
			set;
		}

		public string Password
		{
			get;
			set;
		}

		public string ServerName
		{
			get;
			set;
		}

		public string SourceTable
		{
			get;
			set;
		}

		public string Username
		{
			get;
			set;
		}

		public string ConnectionString
		{
			get;
			set;
		}
		#endregion
		#region internal section

		public override void Update(ImportConfiguration importConfig)
		{
		   // A null or differently typed configuration is ignored and leaves every property
		   // unchanged; otherwise all seven values are overwritten, nulls included.
		   if(!(importConfig is DatabaseImportConfiguration config))
            {
               return;
            }

			CustomQuery = config.CustomQuery;
			Database = config.Database;
			Password = config.Password;
			ServerName = config.ServerName;
			SourceTable = config.SourceTable;
			Username = config.Username;
			ConnectionString = config.ConnectionString;
		}

		public override void ReadXml(XmlNode rootNode)
		{
			// Base data is read first; each lookup selects by element name, so element order in
			// the XML does not matter.
			base.ReadXml(rootNode);

			var customQueryNode = rootNode.SelectSingleNode("CustomQuery");
			CustomQuery = customQueryNode?.InnerText;

			var databaseNode = rootNode.SelectSingleNode("Database");
			Database = databaseNode?.InnerText;

			var passwordNode = rootNode.SelectSingleNode("Password");
			// Stored text is ciphertext written by Encrypt in WriteToXml; a missing element passes
			// null to Decrypt.
			Password = SelsaRen.Common.Misc.Crypto2.Decrypt(passwordNode?.InnerText);

			var serverNode = rootNode.SelectSingleNode("ServerName");
			ServerName = serverNode?.InnerText;

			var sourceTableNode = rootNode.SelectSingleNode("SourceTable");
			SourceTable = sourceTableNode?.InnerText;

			var usernameNode = rootNode.SelectSingleNode("Username");
			Username = usernameNode?.InnerText;

            var connectionStringNode = rootNode.SelectSingleNode("ConnectionString");
            ConnectionString = connectionStringNode?.InnerText;
		}

		public override void WriteToXml(XmlNode rootNode)
		{
			// Element names here must match the ones ReadXml selects, or values are lost on
			// reload.
			base.WriteToXml(rootNode);

			var queryNode = CreateXmlElement(rootNode, "CustomQuery", CustomQuery);
			rootNode.AppendChild(queryNode);

			var databaseNode = CreateXmlElement(rootNode, "Database", Database);
			rootNode.AppendChild(databaseNode);

			var passNode = CreateXmlElement(rootNode, "Password", SelsaRen.Common.Misc.Crypto2.Encrypt(Password));
			rootNode.AppendChild(passNode);

			var serverNode = CreateXmlElement(rootNode, "ServerName", ServerName);
			rootNode.AppendChild(serverNode);

			var sourceNode = CreateXmlElement(rootNode, "SourceTable", SourceTable);
			rootNode.AppendChild(sourceNode);

			var usernameNode = CreateXmlElement(rootNode, "Username", Username);
			rootNode.AppendChild(usernameNode);

			var connectionStringNode = CreateXmlElement(rootNode, "ConnectionString", ConnectionString);
			rootNode.AppendChild(connectionStringNode);
		}

		/// <summary>
		/// True only for a DatabaseImportConfiguration whose server, database, username and
		/// password match by ordinal string equality. CustomQuery, SourceTable and ConnectionString
		/// are not compared, so configs that differ only in ConnectionString still count as equal.
		/// </summary>
		public bool CreditsAreaEqual(ImportConfiguration config)
		{
			if (null == config)
			{
				return false;
			}

			if (!(config is DatabaseImportConfiguration dbConfig))
				return false;

			if (ServerName != dbConfig.ServerName)
				return false;

			if (Database != dbConfig.Database)
				return false;

			if (Username != dbConfig.Username)
				return false;

			if (Password != dbConfig.Password)
				return false;

			return true;
		}
		#endregion
	}
}
