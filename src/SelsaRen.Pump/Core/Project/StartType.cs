/*
 * Startup choices NewProject, LastProject and None, numbered 0 to 2.
 */
namespace SelsaRen.Pump.Core.Project
{
	public enum StartType
	{
		NewProject = 0,
		LastProject = 1,
		None = 2
	}
}
