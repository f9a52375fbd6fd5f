/*
 * Contract pairing GetGuiOptions and SetGuiOptions, neither of which takes arguments or returns a
 * value.
 */
namespace SelsaRen.Pump.UI.Classes
{
	internal interface IOptions
	{
		void GetGuiOptions();

		void SetGuiOptions();
	}
}
