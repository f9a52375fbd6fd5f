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
		#endregion
	}
}
