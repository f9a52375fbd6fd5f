/*
 * Import settings for XML sources: the encoding, the name of the element that holds each data
 * record, whether values are read from attributes, and a map from attribute names to column
 * indexes. The settings extend the base XML persistence with their own elements. The attribute map
 * also converts to and from a list of serializable name/index pairs through a private property.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    [Serializable]
    public sealed class XmlImportConfiguration : ImportConfiguration
    {
        [NonSerialized] private readonly Dictionary<string, int> m_attributeMappings = new Dictionary<string, int>();
        public XmlImportConfiguration()
        {
            Encoding = TextEncoding.Utf8;
            ReadDataFromAttributes = true;
        }
        internal IReadOnlyDictionary<string, int> AttributeMappings
        {
            get { return m_attributeMappings; }
        }
        public string DataElementName { get; set; }
        public TextEncoding Encoding { get; set; }
        public bool ReadDataFromAttributes { get; set; }
        /// <summary>
        /// Each read builds a fresh list, and each set merges items into the dictionary, so editing
        /// the returned list does not change the map.
        /// </summary>
        private List<SerializableXmlAttribute> SerAttributeMapping
        {
            get { return CreateSerializableMapping(); }
            set { SetSerializableMapping(value); }
        }
        /// <summary>
        /// Adding a name that is already mapped replaces its index: ("id", 1) followed by ("id", 3)
        /// leaves id mapped to 3.
        /// </summary>
        public void AddAttributeMapping(string name, int index)
        {
            if (m_attributeMappings.ContainsKey(name))
            {
                m_attributeMappings.Remove(name);
            }
            m_attributeMappings.Add(name, index);
        }
        /// <summary>
        /// Only another XmlImportConfiguration is accepted, and any other type is ignored. Only
        /// these three settings are copied: mappings, the target table and the base options stay as
        /// they are.
        /// </summary>
        public override void Update(ImportConfiguration importConfig)
        {
            var config = importConfig as XmlImportConfiguration;
            if (config == null)
            {
                return;
            }
            DataElementName = config.DataElementName;
            Encoding = config.Encoding;
            ReadDataFromAttributes = config.ReadDataFromAttributes;
        }
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            var node = rootNode.SelectSingleNode("Encoding");
            Encoding = !Enum.TryParse(node?.InnerText, out TextEncoding encoding) ? TextEncoding.Utf8 : encoding;
            var delNode = rootNode.SelectSingleNode("DataElementName");
            // DataElementName, ReadDataAttributes and AttributeMappings are dereferenced without a
            // null check, so each must be present.
            DataElementName = delNode.InnerText;
            var rdaNode = rootNode.SelectSingleNode("ReadDataAttributes");
            ReadDataFromAttributes = bool.TryParse(rdaNode.InnerText, out var readAttributes) && readAttributes;
            var nodeList = rootNode.SelectSingleNode("AttributeMappings").ChildNodes;
            for (var i = 0; i < nodeList.Count; i++)
            {
                var attrNode = nodeList[i];
                var name = attrNode.FirstChild.InnerText;
                var index = !int.TryParse(attrNode.LastChild.InnerText, out var mapIndex) ? 0 : mapIndex;
                // Dictionary.Add is used directly here, so a name that repeats in the XML, or one
                // already in the map, throws instead of replacing the index.
                m_attributeMappings.Add(name, index);
            }
        }
        /// <summary>
        /// Mapping id→2 becomes
        /// &lt;Attribute&gt;id&lt;Value&gt;id&lt;/Value&gt;&lt;Index&gt;2&lt;/Index&gt;&lt;/Attribute&gt;.
        /// ReadXml takes the leading text node "id" as FirstChild and the Index element "2" as
        /// LastChild.
        /// </summary>
        public override void WriteToXml(XmlNode rootNode)
        {
            base.WriteToXml(rootNode);
            var encoding = CreateXmlElement(rootNode, "Encoding", Encoding.ToString());
            rootNode.AppendChild(encoding);
            var dataElementName = CreateXmlElement(rootNode, "DataElementName", DataElementName);
            rootNode.AppendChild(dataElementName);
            var readDataAttributes = CreateXmlElement(rootNode, "ReadDataAttributes", ReadDataFromAttributes.ToString());
            rootNode.AppendChild(readDataAttributes);
            var aMappings = rootNode?.OwnerDocument?.CreateElement("AttributeMappings");
            foreach (var att in m_attributeMappings)
            {
                var attNode = CreateXmlElement(aMappings, "Attribute", att.Key);
                var valueNode = CreateXmlElement(attNode, "Value", att.Key);
                var indexNode = CreateXmlElement(attNode, "Index", att.Value.ToString());
                attNode.AppendChild(valueNode);
                attNode.AppendChild(indexNode);
                aMappings?.AppendChild(attNode);
            }
            rootNode.AppendChild(aMappings);
        }
        private List<SerializableXmlAttribute> CreateSerializableMapping()
        {
            var list = new List<SerializableXmlAttribute>();
            foreach (var item in m_attributeMappings)
            {
                list.Add(new SerializableXmlAttribute {AttributeIndex = item.Value, AttributeName = item.Key});
            }
            return list;
        }
        /// <summary>
        /// Goes through AddAttributeMapping, so a later pair with the same name overwrites an
        /// earlier one instead of throwing.
        /// </summary>
        private void SetSerializableMapping(IEnumerable<SerializableXmlAttribute> attributes)
        {
            foreach (var item in attributes)
            {
                AddAttributeMapping(item.AttributeName, item.AttributeIndex);
            }

        }
    }

    /// <summary>
    /// One name/index pair of the attribute map, in the form that SerAttributeMapping hands out and
    /// accepts.
    /// </summary>
    [Serializable]
    public class SerializableXmlAttribute
    {
        public int AttributeIndex { get; set; }
        public string AttributeName { get; set; }
    }
}
