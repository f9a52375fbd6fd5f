/*
 * Import settings for ODS spreadsheets that add a sheet name, defaulting to Sheet1, to
 * ExtendedImportConfig. The sheet is written and read as a Sheet element after the base settings,
 * and Update2 copies it from another ODS configuration.
 */
using System;
using System.Xml;
using SelsaRen.Common.Configuration;
using SelsaRen.Pump.Engine.Import;

namespace SelsaRen.Pump.Engine.Configuration
{
    [Serializable]
    public sealed class OdsImportConfiguration : ExtendedImportConfig
    {
        public OdsImportConfiguration()
        {
            Sheet = "Sheet1";
        }

        /// <summary>
        /// Gets or sets Excel spreadsheet name
        /// </summary>
        public string Sheet { get; set; }

        public override void WriteToXml(XmlNode rootNode)
        {
            base.WriteToXml(rootNode);

            XmlElement sheetEle = CreateXmlElement(rootNode, "Sheet", Sheet);
            rootNode.AppendChild(sheetEle);
        }
        /// <summary>
        /// Only the sheet name is copied; a null or non-ODS argument changes nothing.
        /// </summary>
        public override void Update2(ImportConfiguration importConfig)
        {
            OdsImportConfiguration config = importConfig as OdsImportConfiguration;
            if (config == null)
            {
                return;
            }
            Sheet = config.Sheet;
        }

        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            XmlNode sheetEle = rootNode.SelectSingleNode("Sheet");
            // Only a missing Sheet element restores Sheet1; an element that is present but empty
            // gives an empty name.
            Sheet = sheetEle?.InnerText ?? "Sheet1";
        }
    }
}
