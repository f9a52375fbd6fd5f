/*
 * Collects blob export mappings for tables and for custom queries in two separate lists. Callers
 * fill the lists through the Add methods and read them through the enumerable properties.
 */
using System.Collections.Generic;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class BlobExportConfiguration : ExportConfiguration
    {
        private readonly List<BlobTableMapping> m_tableMappings = new List<BlobTableMapping>();
        private readonly List<BlobCustomQueryMapping> m_queryMappings = new List<BlobCustomQueryMapping>();

        public void AddTableMapping(BlobTableMapping mapping)
        {
            m_tableMappings.Add(mapping);
        }

        public void AddQueryMapping(BlobCustomQueryMapping mapping)
        {
            m_queryMappings.Add(mapping);
        }

        public IEnumerable<BlobTableMapping> TableMappings => m_tableMappings;

        public IEnumerable<BlobCustomQueryMapping> QueryMappings => m_queryMappings;

        public override void SaveXml(System.Xml.XmlNode rootNode)
        {
            base.SaveXml(rootNode);
            // Only the base settings and the Format marker are written, so neither the table
            // mappings nor the query mappings appear in the saved XML.
            CreateXmlElement(rootNode, "Format", ExportFileFormat.Blob.GetDescription());
        }
    }
}
