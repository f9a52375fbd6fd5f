using System;
using System.Xml;
// ReSharper disable once RedundantUsingDirective
using SelsaRen.Pump.Engine.Properties;

namespace SelsaRen.Pump.Engine.Configuration
{
    /// <summary>
    /// Encapsulates serialized XML data export settings.
    /// </summary>
    public sealed class XmlExportConfiguration : ExportConfiguration
    {
        /// <summary>
        /// ReadXml uses these same values as fallbacks, so a saved node that lacks an element reads
        /// back as UTF-8 without a schema.
        /// </summary>
        public XmlExportConfiguration()
        {
            Encoding = TextEncoding.Utf8;
            WriteSchema = false;
        }

        /// <summary>
        /// Gets or sets encoding of the XML file to be exported.
        /// </summary>
        public TextEncoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets value which specifies if schema should be included in exported xml table/query result.
        /// </summary>
        public bool WriteSchema { get; set; }

        /// <summary>
        /// Creates node that describes this <see cref="XmlExportConfiguration"/> instance using the specified XML node.
        /// </summary>
        /// <param name="rootNode">Root node.</param>
        public override void SaveXml(XmlNode rootNode)
        {
            base.SaveXml(rootNode);

            CreateXmlElement(rootNode, "Format", ExportFileFormat.Xml.GetDescription());
            CreateXmlElement(rootNode, "Encoding", Encoding.ToString());
            CreateXmlElement(rootNode, "WriteSchema", WriteSchema.ToString());
        }

        /// <summary>
        /// Sets the value of this <see cref="XmlExportConfiguration"/> instance using the specified XML node.
        /// </summary>
        /// <param name="rootNode">Root node.</param>
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);

            // Missing or unparseable text gives UTF-8. Numeric text outside the declared members
            // is kept, and EncodingConverter.Convert would reject it.
            Encoding = Enum.TryParse<TextEncoding>(rootNode.SelectSingleNode("Encoding")?.InnerText, out var result) ? result : TextEncoding.Utf8;
            // Anything other than parseable true text, including a missing element, leaves the
            // schema out.
            WriteSchema = bool.TryParse(rootNode.SelectSingleNode("WriteSchema")?.InnerText, out var schema) && schema;
        }
    }
}
