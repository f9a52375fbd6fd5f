/*
 * Returns the activation manager by calling ActivationManager.Instance with a null argument.
 */
using SelsaRen.Activation;
using SelsaRen.Pump.UI.Forms;

// ReSharper disable once CheckNamespace  
namespace SelsaRen.Pump.Core.Activation
{	
	public class PumpActivator
	{
		public static ActivationManager GetActivationManager()
		{
			var server = MainForm.Instance.Project?.DatabaseConnector?.CurrentServer;
			return ActivationManager.Instance(null);
		}
	}
}
