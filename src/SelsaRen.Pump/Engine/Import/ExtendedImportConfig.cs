/*
 * Adds a row limit and a value-trimming flag to import configurations. Update copies both values
 * and then hands the subclass's own fields to Update2, and the XML methods persist them as
 * ImportRowCount and TrimValues elements.
 */
using System;
using System.Xml;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Engine.Import
{
    [Serializable]
    public abstract class ExtendedImportConfig : ImportConfiguration
    {
        protected ExtendedImportConfig()
        {
            ImportRowCount = null;
            AutoTrimValues = false;
        }

        public bool AutoTrimValues { get; set; }
        public uint? ImportRowCount { get; set; }

        public override void Update(ImportConfiguration importConfig)
        {
            // A configuration of another kind leaves this one unchanged, and Update2 is not
            // called.
            if (!(importConfig is ExtendedImportConfig xmlImportConfig))
            {
                return;
            }

            ImportRowCount = xmlImportConfig.ImportRowCount;
            AutoTrimValues = xmlImportConfig.AutoTrimValues;

            Update2(importConfig);
        }

        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            var importRowCount = rootNode.SelectSingleNode("ImportRowCount");
            // Empty or unparsable text gives uint.MaxValue, not null; WriteToXml writes a null
            // count as empty text, so an unset limit reads back as uint.MaxValue.
            ImportRowCount = uint.TryParse(importRowCount.InnerText, out var rowCount) ? (uint?)rowCount : uint.MaxValue;

            var autoTrimValues = rootNode.SelectSingleNode("TrimValues");
            // A missing TrimValues element or unparsable text gives false.
            AutoTrimValues = bool.TryParse(autoTrimValues?.InnerText, out var trimValues) && trimValues;
        }

        public override void WriteToXml(XmlNode rootNode)
        {
            base.WriteToXml(rootNode);
            var node = CreateXmlElement(rootNode, "ImportRowCount", ImportRowCount.ToString());
            rootNode.AppendChild(node);

            var autoTrimValues = CreateXmlElement(rootNode, "TrimValues", AutoTrimValues.ToString());
            rootNode.AppendChild(autoTrimValues);
        }

        public abstract void Update2(ImportConfiguration importConfig);
    }
}
