/*
 * Task kinds Export (0), Import (1) and None (2).
 */
namespace SelsaRen.Pump.Core
{
	public enum TaskType
	{
		Export = 0,
		Import = 1,
		None = 2
	}
}
