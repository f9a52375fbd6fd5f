/*
 * Contract for a control with a single parameterless Load step.
 */
namespace SelsaRen.Pump.UI.Classes
{
	internal interface ILoadControl
	{
		void Load();
	}
}
