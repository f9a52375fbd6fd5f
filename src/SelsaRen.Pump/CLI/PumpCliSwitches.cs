/*
 * Declares the one command-line switch the tool reads: a string switch with short name pr and long
 * name project, placed in a Specific category and exposed through ProjectFile.
 */
using SelsaRen.Common.Cli;
using SelsaRen.Pump.Properties;

namespace SelsaRen.Pump.CLI
{
	/// <summary>
	/// Container for all CLI switches and categories
	/// </summary>
	internal class PumpCliSwitches : CliSwitchCollection
	{
		private readonly CliStringSwitch m_swProjectFile;

		internal CliStringSwitch ProjectFile
		{
			get { return m_swProjectFile; }
		}

		private readonly CliCategory m_catSpecific;

		public PumpCliSwitches() : base()
		{
			m_catSpecific = AddCategory("Specific", CliStrings.CatSpecific);

			m_swProjectFile = new CliStringSwitch("pr", "project", CliStrings.SwProjectFile);
			m_catSpecific.Add(m_swProjectFile);
		}
	}
}
