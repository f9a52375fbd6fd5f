using System.Drawing;

namespace SelsaRen.Common.UI
{
    /// <summary>
    /// Draws the icons of <see cref="Icons"/> at the sizes the UI uses. Each call returns a new image
    /// that the caller owns (and may change).
    /// </summary>
    public static class IconsExtensions
    {
        private const int SMALL_SIZE = 16;
        private const int MEDIUM_SIZE = 24;
        private const int LARGE_SIZE = 32;
        private const int LARGE64_SIZE = 64;

        /// <summary>Draws the icon at 16 x 16, with an optional overlay in a corner.</summary>
        public static Bitmap Small(this IconImage icon, IconImage overlay = null, OverlayDock dock = OverlayDock.LowerRight,
            OverlaySize size = OverlaySize.Small)
        {
            return AddOverlay(icon.Draw(SMALL_SIZE), overlay, dock, size);
        }

        /// <summary>Draws the icon at 24 x 24, in the variant of its artwork made for the given background.</summary>
        public static Bitmap Medium(this IconImage icon, BackColorType backColor)
        {
            return icon.Draw(MEDIUM_SIZE, backColor);
        }

        /// <summary>Draws the icon at 32 x 32, with an optional overlay in a corner.</summary>
        public static Bitmap Large(this IconImage icon, IconImage overlay = null, OverlayDock dock = OverlayDock.LowerRight,
            OverlaySize size = OverlaySize.Small)
        {
            return AddOverlay(icon.Draw(LARGE_SIZE), overlay, dock, size);
        }

        /// <summary>Draws the icon at 64 x 64, in the variant of its artwork made for the given background.</summary>
        public static Bitmap Large64(this IconImage icon, BackColorType backColor = BackColorType.Transparent)
        {
            return icon.Draw(LARGE64_SIZE, backColor);
        }

        /// <summary>Draws the icon for a large ribbon button (32 x 32).</summary>
        public static Bitmap Ribbon(this IconImage icon)
        {
            return icon.Draw(LARGE_SIZE);
        }

        /// <summary>Draws the icon for a small ribbon button (16 x 16).</summary>
        public static Bitmap RibbonSmall(this IconImage icon)
        {
            return icon.Draw(SMALL_SIZE);
        }

        private static Bitmap AddOverlay(Bitmap image, IconImage overlay, OverlayDock dock, OverlaySize size)
        {
            if (overlay == null)
            {
                return image;
            }

            // OverlaySize.Small: half the size of the image
            var overlaySize = image.Width / 2;
            var location = dock == OverlayDock.UpperLeft
                ? Point.Empty
                : new Point(image.Width - overlaySize, image.Height - overlaySize);
            using (var overlayImage = overlay.Draw(overlaySize))
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.DrawImage(overlayImage, new Rectangle(location, new Size(overlaySize, overlaySize)));
            }

            return image;
        }
    }
}
