/*
 * Holds the settings for exporting to an Access database file: the password, the file format and
 * whether everything goes into one file. SaveXml writes these after the base settings, together
 * with a Format marker. ReadXml reads them back and uses the defaults wherever a value is missing.
 */
namespace SelsaRen.Pump.Engine.Configuration
{
	public sealed class AccessExportConfiguration : ExportConfiguration
	{
		#region construction / decostruction

		public AccessExportConfiguration()
		{
			DatabaseFormat = AccessDatabaseFormat.Mdb;
			ExportToSingleFile = false;
		    Password = string.Empty;
		}
		#endregion

		#region public section
		public string Password { get; set; }

		/// <summary>
		/// Database file format
		/// </summary>
		public AccessDatabaseFormat DatabaseFormat { get; set; }

        public bool ExportToSingleFile { get; set; }

		public override void SaveXml(System.Xml.XmlNode rootNode)
		{
			base.SaveXml(rootNode);
			CreateXmlElement(rootNode, "Format", ExportFileFormat.Access.GetDescription());
			// The password is written to the XML only after it passes through Crypto2.Encrypt, and
			// ReadXml reverses this with Crypto2.Decrypt.
			CreateXmlElement(rootNode, "Password", SelsaRen.Common.Misc.Crypto2.Encrypt(Password));
			CreateXmlElement(rootNode, "DatabaseFormat", DatabaseFormat.ToString());
			CreateXmlElement(rootNode, "ExportToSingleFile", ExportToSingleFile.ToString());
		}

		public override void ReadXml(System.Xml.XmlNode rootNode)
		{
			base.ReadXml(rootNode);
			Password = SelsaRen.Common.Misc.Crypto2.Decrypt(rootNode.SelectSingleNode("Password")?.InnerText);
			// A missing or unparseable DatabaseFormat falls back to Mdb, which is the
			// constructor's default, and a missing ExportToSingleFile reads as false.
			DatabaseFormat = System.Enum.TryParse(rootNode.SelectSingleNode("DatabaseFormat")?.InnerText, out AccessDatabaseFormat format) ? format : AccessDatabaseFormat.Mdb;
			ExportToSingleFile = bool.TryParse(rootNode.SelectSingleNode("ExportToSingleFile")?.InnerText, out bool single) && single;
		}
		#endregion
	}
}
