/*
 * Shows the wait cursor on a form for the lifetime of a using block and restores the previous
 * cursor on Dispose; a null form makes both steps do nothing.
 */
namespace SelsaRen.Pump.UI
	{
	using System;
	using System.Windows.Forms;

	public class WaitingOperation : IDisposable
		{
		readonly Form form;
		readonly Cursor cursor;

		#region Constructors

		public WaitingOperation(Form form)
			{
			this.form = form;

			if (form != null)
				{
				cursor = form.Cursor;
				form.Cursor = Cursors.WaitCursor;
				}
			}

		public WaitingOperation(Control control)
			: this(control.FindForm())
			{
			}

		#endregion

		public void Dispose()
			{
			if (form != null)
				{
				form.Cursor = cursor;
				}
			}
		}
	}
