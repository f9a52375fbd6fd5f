using System;
using System.Linq;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Used to pass information from the user to the HTML import command
    /// </summary>
    [Serializable]
    public sealed class HtmlImportSettings : ImportSettings
    {
        /// <summary>
        /// Gets or sets a value containing the number of rows to import
        /// </summary>
        [XmlAttribute]
        public uint ImportRowCount
        {
            get
            {
                // An unset count reads as 0, so this property cannot tell "not set" from an
                // explicit 0. Check ImportRowCountValue to tell them apart.
                if (!ImportRowCountValue.HasValue)
                {
                    return 0;
                }
                return ImportRowCountValue.Value;
            }
            set
            {
                ImportRowCountValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a value containing the number of rows to import
        /// </summary>
        [XmlIgnore]
        public uint? ImportRowCountValue { get; set; }

        /// <summary>
        /// Gets or sets a value whether to import all rows or just a portion of rows
        /// </summary>
        [XmlIgnore]
        public bool ImportRowCountSpecified
        {
            get
            {
                // XmlSerializer consults this Specified property and leaves the ImportRowCount
                // attribute out while the count is null. Any assignment to ImportRowCount makes it
                // true.
                return ImportRowCountValue != null;
            }
        }

        /// <summary>
        /// Gets or sets a value whether to auto trim all values or not
        /// </summary>
        [XmlAttribute]
        public bool AutoTrimValues { get; set; }
    }
}
