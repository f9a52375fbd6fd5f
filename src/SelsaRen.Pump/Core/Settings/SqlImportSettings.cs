/*
 * SQL import settings that add one attribute: a non-negative count of leading lines to skip.
 */
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class SqlImportSettings : ImportSettings
    {
        #region Serializable properties
        [XmlAttribute]
        public uint SkipLinesCount { get; set; }

        #endregion
    }
}
