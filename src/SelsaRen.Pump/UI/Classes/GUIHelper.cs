/*
 * Builds composite bitmaps by drawing one image, or two side by side, onto a new canvas sized from
 * their widths and the first image's height.
 */
using SelsaRen.Pump.Properties;
using System.Drawing;
using SelsaRen.Pump.Engine.Helpers;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Pump.Engine.Configuration;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Pump.UI.Classes.Models;
using SelsaRen.Common.UI.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using HtmlAgilityPack;

namespace SelsaRen.Pump.UI.Classes
{
	internal static class GUIHelper
	{
		#region Methods

		/// <summary>
		/// With a second image, the first is drawn at x = 1 + offset and the second at x =
		/// firstImg.Width - offset. For example, widths 16 and 16 with offset 2 give a 32-pixel
		/// canvas, the first image at x = 3 and the second at x = 14. Without a second image, the
		/// first is drawn at (1 + offset, 1) on a canvas of its own size.
		/// </summary>
		public static Bitmap CombineImages(Bitmap firstImg, Bitmap secImg = null, int offset = 0)
		{
			int width = firstImg.Width;
			int height = firstImg.Height;

			if (secImg != null)
			{
				width = width + secImg.Width;
			}

			Bitmap img = new Bitmap(width, height);
			var g = Graphics.FromImage(img);

			if (secImg != null)
			{
				g.DrawImage(firstImg, 1 + offset, 0, firstImg.Width, firstImg.Height);
				g.DrawImage(secImg, firstImg.Width - offset, 0);
				return img;
			}
			else
			{
				g.DrawImage(firstImg, 1 + offset, 1, firstImg.Width, firstImg.Height);
				return img;
			}
		}

		#endregion
	}
}
