/*
 * Pairs an import configuration with one of its column headers and that header's index, for use as
 * a selectable item.
 */
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Helpers;

namespace SelsaRen.Pump.UI.Classes.Models
{
	[System.Diagnostics.DebuggerDisplay("{Config.ImportFile} - {Header}")] 
	public class MappingCbModel
	{
		public IImportConfiguration Config { get; set; }
		public string Header { get; set; }
		public int HeaderIndex { get; set; }

		/// <summary>
		/// Lists and combo boxes that call ToString show just the header text.
		/// </summary>
		public override string ToString()
		{
			return Header;
		}
	}
}
