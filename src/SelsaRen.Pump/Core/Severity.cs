/*
 * Four ascending severity levels, from Low (0) to Critical (3).
 */
namespace SelsaRen.Pump.Core
{
	public enum Severity
	{
		Low = 0,
		Medium = 1,
		High = 2,
		Critical = 3
	}
}
