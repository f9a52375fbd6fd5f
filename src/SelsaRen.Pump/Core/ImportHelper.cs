using System;
using System.Drawing;
using SelsaRen.Common.UI;
using SelsaRen.Pump.UI.Controls.Import;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Core
{
    /// <summary>
    /// Class used for providing parameters related to import file
    /// </summary>
    public class ImportHelper
    {
        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public Type Configuration { get; internal set; }

        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        /// <value>The type of the control.</value>
        public Type ControlType { get; internal set; }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public Bitmap Icon { get; internal set; }
    }
}
