/*
 * Fills a lookup editor with the names of all font families installed on the system, as a plain
 * list of strings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using DevExpress.XtraEditors;

namespace SelsaRen.Pump.Core.Helpers
{
	internal static class FontsHelper
	{
		public static void FillFontsComboBox(LookUpEdit comboBox)
		{
			List<string> fonts = new List<string>();
			foreach (FontFamily font in FontFamily.Families)
			{
				fonts.Add(font.Name);
			}

			comboBox.Properties.DataSource = fonts;
		}
	}
}
