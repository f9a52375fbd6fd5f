/*
 * XML import options stored as attributes: the input encoding name and whether values come from
 * attributes.
 */
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class XmlImportSettings : ImportSettings
    {
        #region Serializable properties

        [XmlAttribute]
        public string Encoding { get; set; }

        [XmlAttribute]
        public bool ReadDataFromAttributes { get; set; }

        #endregion
    }
}
