/*
 * Holds the source table name for an Access import; Update copies that name from another Access
 * import configuration and ignores any other configuration type.
 */
namespace SelsaRen.Pump.Engine.Configuration
{
	public sealed class AccessImportConfiguration : ImportConfiguration
	{
		#region public section

		public string ImportTable
		{
			get;
			set;
		}

	    public override void Update(ImportConfiguration importConfig)
	    {
			if(!(importConfig is AccessImportConfiguration config))
            {
               return;
            }

			ImportTable = config.ImportTable;
	    }
        #endregion
	}
}
