/*
 * Tree object kinds Views (0) and Tables (1), each with Description text attached.
 */
using System.ComponentModel;

namespace SelsaRen.Pump.UI.Controls.Import
{
	public enum ObjectTypeForTree
	{
		[Description("Views")]
		Views = 0,

		[Description("Tables")]
		Tables = 1
	}
}
