/*
 * Contract for any type that supplies an ExportSettings instance on request.
 */
using SelsaRen.Pump.Core.Settings;

namespace SelsaRen.Pump
{
	internal interface IExportSettingsProvider
	{
		ExportSettings GetSettings();
	}
}
