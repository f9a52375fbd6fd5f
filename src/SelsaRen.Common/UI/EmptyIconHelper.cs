using DevExpress.LookAndFeel;
using DevExpress.Skins.XtraForm;
using DevExpress.XtraBars.Ribbon;

namespace SelsaRen.Common.UI
{
    /// <summary>Helpers for forms that show no icon in their caption.</summary>
    public static class EmptyIconHelper
    {
        /// <summary>
        /// The border painter of a ribbon form that leaves the icon out of the caption. The window
        /// system draws the border here, so the painter has nothing more to do than the base painter.
        /// </summary>
        public class RibbonFormPainterEx : FormPainter
        {
            /// <summary>Initializes a new instance for a ribbon form.</summary>
            /// <param name="form">The form whose border is painted.</param>
            /// <param name="provider">The look and feel of the form.</param>
            public RibbonFormPainterEx(RibbonForm form, UserLookAndFeel provider)
                : base(form, provider)
            {
            }
        }
    }
}
