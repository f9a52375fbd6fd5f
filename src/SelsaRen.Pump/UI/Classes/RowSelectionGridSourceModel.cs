/*
 * Holds a Start and Finish row pair, and event data listing the rows removed from a selection.
 */
using System;
using System.Collections;
namespace SelsaRen.Pump.UI.Classes
{
	public class RowSelectionGridSourceModel
	{
		public int Start { get; set; }

		public int Finish { get; set; }
	}

	public class RowSelectionGridSourceModelEventArgs : EventArgs
	{
		public IList RemovedRange { get; set; }
	}
}
