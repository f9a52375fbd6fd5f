/*
 * Two error-handling choices: Continue (0) and Abort (1).
 */
namespace SelsaRen.Pump.Core
{
	public enum ErrorAction
	{
		Continue = 0,
		Abort = 1
	}
}
