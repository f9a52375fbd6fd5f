/*
 * Three task states, Waiting, Executing and Failed, numbered 0 to 2.
 */
namespace SelsaRen.Pump.Core.FormData
{
	internal enum TaskStatus
	{
		Waiting = 0,
		Executing = 1,
		Failed = 2
	}
}
