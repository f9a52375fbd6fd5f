/*
 * Four project states, from None (0) through Opened (3).
 */
namespace SelsaRen.Pump.Core
{
	public enum ProjectState
	{
		None = 0,
		New = 1,
		Modified = 2,
		Opened = 3
	}
}
