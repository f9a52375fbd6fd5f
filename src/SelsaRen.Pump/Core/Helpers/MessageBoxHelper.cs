/*
 * Shows error, warning and information message boxes with localized captions. The Form-based
 * methods check InvokeRequired and, when called from another thread, call themselves again on the
 * form's UI thread through Invoke.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Pump.Properties;

namespace SelsaRen.Pump.Core.Helpers
{
	internal static class MessageBoxHelper
	{
		public static void ShowError(Form form, string message)
		{
			if (form.InvokeRequired)
			{
				Action action = () => ShowError(form, message);
				form.Invoke(action);
			}
			else
				MessageBox.Show(form, message, GuiStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static DialogResult ShowErrorPrompt(Form form, string message, MessageBoxDefaultButton defaultButton)
		{
			if (form.InvokeRequired)
			{
				Func<DialogResult> action = () => ShowErrorPrompt(form, message, defaultButton);
				// Invoke waits until the prompt closes and returns the user's choice boxed as an
				// object, so it is cast back to DialogResult.
				return (DialogResult)form.Invoke(action);
			}
			else
				return MessageBox.Show(form, message, GuiStrings.Error, MessageBoxButtons.YesNo, MessageBoxIcon.Error, defaultButton);
		}

		/// <summary>
		/// Takes a user control instead of a form and shows the box directly, without the thread
		/// check the other methods make.
		/// </summary>
		public static void ShowInformation(XtraUserControl form, string message)
		{
			MessageBox.Show(form, message, GuiStrings.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static void ShowWarning(Form form, string message)
		{
			if (form.InvokeRequired)
			{
				Action action = () => ShowWarning(form, message);
				form.Invoke(action);
			}
			else
				MessageBox.Show(form, message, GuiStrings.Warning, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
		}

	}
}
