/*
 * Lets the user pick a ColorEdit's color in the standard Windows color dialog, and converts colors
 * to and from HTML color strings.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SelsaRen.Pump.Core.Helpers
{
	internal static class ColorHelper
	{
		public static void SelectColor(ColorEdit color)
		{
			using (ColorDialog colorDialog = new ColorDialog())
			{
				colorDialog.Color = color.BackColor;
				// Cancelling the dialog leaves the editor's color unchanged.
				if (colorDialog.ShowDialog() == DialogResult.OK)
					color.BackColor = colorDialog.Color;
			}
		}
		public static Color Convert(string value)
		{
			return ColorTranslator.FromHtml(value);
		}
		public static string Convert(Color value)
		{
			return ColorTranslator.ToHtml(value);
		}
	}
}
