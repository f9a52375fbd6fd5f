/*
 * Import settings for JSON input that add a text encoding, defaulting to Utf8, to the base
 * ImportConfiguration. WriteToXml and ReadXml store it as an Encoding element after the base
 * settings, and Update copies it from another JSON configuration.
 */
using SelsaRen.Common.Configuration;
using System;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    [Serializable]
    public sealed class JsonImportConfiguration : ImportConfiguration
    {
        public JsonImportConfiguration()
        {
            Encoding = TextEncoding.Utf8;
        }
        /// <summary>
        /// Gets text output encoding
        /// </summary>
        public TextEncoding Encoding { get; set; }


        public override void WriteToXml(XmlNode rootNode)
        {
            base.WriteToXml(rootNode);

            XmlElement encodingEle = CreateXmlElement(rootNode, "Encoding", Encoding.ToString());
            rootNode.AppendChild(encodingEle);
        }

        /// <summary>
        /// An argument that is not a JsonImportConfiguration, including null, leaves this instance
        /// unchanged.
        /// </summary>
        public override void Update(ImportConfiguration importConfig)
        {
            JsonImportConfiguration config = importConfig as JsonImportConfiguration;
            if (config == null)
            {
                return;
            }
            this.Encoding = config.Encoding;
        }

        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            XmlNode encodingEle = rootNode.SelectSingleNode("Encoding");
            // A missing or unknown encoding name falls back to Utf8, the same value the
            // constructor sets.
            Encoding = Enum.TryParse(encodingEle?.InnerText, out TextEncoding encoding) 
                ? encoding : TextEncoding.Utf8;
        }
    }
}
