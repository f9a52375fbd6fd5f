using System;
using System.Drawing.Printing;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information about the print margins
    /// </summary>
    [Serializable]
    public sealed class MarginSettings
    {
        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public MarginSettings()
        {
        }

        /// <summary>
        /// Constructor containing Margins
        /// </summary>
        /// <param name="margins">Contains the current margin values</param>
        public MarginSettings(Margins margins)
        {
            // A null margins argument throws NullReferenceException here. The four ints are
            // copied, so later changes to the Margins object do not reach these settings.
            Bottom = margins.Bottom;
            Left = margins.Left;
            Right = margins.Right;
            // The values keep the Margins unit of hundredths of an inch, so 100 stands for one
            // inch. Nothing is converted on the way in.
            Top = margins.Top;
        }
        #endregion

        /// <summary>
        /// Gets or sets a value containing the bottom margin
        /// </summary>
        [XmlAttribute]
        public int Bottom { get; set; }

        /// <summary>
        /// Gets or sets a value containing the left margin
        /// </summary>
        [XmlAttribute]
        public int Left { get;set; }

        /// <summary>
        /// Gets or sets a value containing the right margin
        /// </summary>
        [XmlAttribute]
        public int Right { set; get; }

        /// <summary>
        /// Gets or sets a value containing the top margin
        /// </summary>
        [XmlAttribute]
        public int Top { get; set; }
    }
}
