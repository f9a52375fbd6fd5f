/*
 * Contract exposing an ExportConfiguration together with validate, new-configuration, defaults,
 * import and export operations.
 */
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump
{
	internal interface IExportConfigurationProvider
	{
		ExportConfiguration Configuration { get; }

		bool ValidateConfiguration();

		void SetNewConfiguration();

		void Import();

		void Export();

		void Defaults();
	}
}
