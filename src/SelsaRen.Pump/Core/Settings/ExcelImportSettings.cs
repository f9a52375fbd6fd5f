using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information from the user to the Excel import command
    /// </summary>
    [Serializable]
    public sealed class ExcelImportSettings : ImportSettings
    {
        /// <summary>
        /// Gets or sets an auto detect range flag where if set to true, a range definition is not required
        /// as the file is processed in order to determine the range, otherwise, set to false.
        /// </summary>
        [XmlAttribute]
        public bool AutoDetectRange { get; set; }

        /// <summary>
        /// Gets or sets a flag to import by rows or columns
        /// </summary>
        [XmlAttribute]
        public bool ImportByRows { get; set; }

        /// <summary>
        /// Gets or sets a flag that is used to determine if there is a header row
        /// </summary>
        [XmlAttribute]
        public bool HasHeader { get; set; }

        /// <summary>
        /// Gets or sets a value containing the header position.
        /// 1 - The first header row
        /// 2 - The second header row
        /// 3 - The third header row, and so on
        /// </summary>
        [XmlAttribute]
        public uint HeaderPosition { get; set; }
    }
}
