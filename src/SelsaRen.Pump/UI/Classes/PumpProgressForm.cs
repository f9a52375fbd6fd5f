/*
 * Sets up a progress run with one named step and a work handler, then opens the shared progress
 * dialog over the main form. For a non-manage import with no mapped columns, it warns and returns
 * without showing the dialog.
 */
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelsaRen.Pump.UI.Classes
{
	public class PumpProgressForm
	{
		public void StartProgressForm(bool isManage, string step, PumpProgressInfo progressInfo, EventHandler eventHandler)
		{
			progressInfo.Steps = new List<string>() { step };
			// The handler is subscribed before the mapping check, so it stays attached even when
			// the method returns early.
			progressInfo.StartWorkInternal += eventHandler;
			if (MainForm.Instance.Project.MappedColumnsCount == 0 && MainForm.Instance.Project.SelectedActionType == ActionType.Import)
			{
				// Manage mode skips the warning and opens the dialog even with zero mapped
				// columns.
				if (!isManage)
				{
					MetroMessage.Warning(MainForm.Instance, GuiStrings.NO_TABLES_WERE_MAPPED, MessageBoxButtons.OK);
					return;
				}
			}
			ProgressForm.ShowProgress(MainForm.Instance, progressInfo, true, null, null);
		}
	}
}
