/*
 * Export settings for JSON output. They add a single array/non-array switch, persisted after the
 * shared export settings under a Json Format marker.
 */
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class JsonExportConfiguration : ExportConfiguration
    {
        public JsonExportConfiguration()
        {
            ExportAsArray = true;
        }
        public bool ExportAsArray { get; set; }
        public override void SaveXml(XmlNode rootNode)
        {
            base.SaveXml(rootNode);
            CreateXmlElement(rootNode, "Format", ExportFileFormat.Json.GetDescription());
            CreateXmlElement(rootNode, "ExportAsArray", ExportAsArray.ToString());
        }
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            string exportAsArray = rootNode.SelectSingleNode("ExportAsArray")?.InnerText;
            // A missing or unparseable element gives false, not the constructor's default of true.
            ExportAsArray = bool.TryParse(exportAsArray, out var n) && n;
        }
    }
}
