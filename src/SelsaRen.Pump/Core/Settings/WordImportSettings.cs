/*
 * Word import settings with an optional row limit. The nullable ImportRowCountValue holds it,
 * ImportRowCount exposes it to XmlSerializer and reads 0 when unset. ImportRowCountSpecified
 * follows the NameSpecified convention, so the attribute is left out when no limit is set.
 */
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class WordImportSettings : ImportSettings
    {
        #region Serializable properties

        [XmlAttribute]
        public uint ImportRowCount
        {
            get => ImportRowCountValue.HasValue ? ImportRowCountValue.Value : 0;
            set => ImportRowCountValue = value;
        }

        [XmlIgnore]
        public uint? ImportRowCountValue { get; set; }

        [XmlIgnore]
        public bool ImportRowCountSpecified { get => ImportRowCountValue.HasValue; }

        [XmlAttribute]
        public bool AutoTrimValues { get; set; }

        #endregion
    }
}
