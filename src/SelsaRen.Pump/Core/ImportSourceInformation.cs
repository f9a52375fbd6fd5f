using SelsaRen.Pump.UI.Controls.Import;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Core
{
    /// <summary>
    /// Class that contains properties about 
    /// file selected for import
    /// </summary>
    public class ImportSourceInformation
    {
        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public ImportConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>The control.</value>
        public ImportControl Control { get; set; }

        /// <summary>
        /// Gets or sets the display string.
        /// </summary>
        /// <value>The display string.</value>
        public string DisplayString { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the extension
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ImportSourceInformation"/> is predefined.
        /// </summary>
        /// <value><c>true</c> if predefined; otherwise, <c>false</c>.</value>
        public bool Predefined { get; set; }
    }
}
