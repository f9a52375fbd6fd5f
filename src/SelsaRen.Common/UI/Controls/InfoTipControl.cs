using SelsaRen.Pump.UI.Controls;

namespace SelsaRen.Common.UI.Controls
{
    /// <summary>
    /// An info icon that shows a tooltip with a title and a description: the app's <see cref="InfoTip"/>
    /// with the shared library's way of setting its tooltip.
    /// </summary>
    public class InfoTipControl : InfoTip
    {
        /// <summary>Sets the tooltip.</summary>
        /// <param name="description">The text of the tooltip.</param>
        /// <param name="title">The title of the tooltip; empty for none.</param>
        public void SetTooltip(string description, string title)
        {
            CreateSuperTip(title, description);
        }
    }
}
