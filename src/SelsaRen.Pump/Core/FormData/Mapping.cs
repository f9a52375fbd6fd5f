/*
 * Settable record linking a source to a named, typed target, with a primary-key flag.
 */
namespace SelsaRen.Pump.Core.FormData
{
	internal sealed class Mapping
	{
        public string TargetName { get; set; }

        public string TargetType { get; set; }

        public string Source { get; set; }

        public bool IsPrimaryKey { get; set; }
	}
}
