/*
 * Import source described by server, database and login details or by a connection string, all
 * held as plain settable properties.
 */
namespace SelsaRen.Pump.Core.ImportType
{
	internal class ImportLiveType : IImportType
	{
		#region Properties

		public string DatabaseName { get; set; }
		public string Password { get; set; }
		public string ServerName { get; set; }
		public string Username { get; set; }
		public string ConnectionString { get; set; } 

		#endregion // Properties
	}
}
