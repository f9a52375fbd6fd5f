/*
 * Collects DBF table mappings for export in the order they are added. SaveXml writes only the base
 * settings and the Dbf Format marker, so the table mappings are not stored in the XML.
 */
using System.Collections.Generic;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class DbfExportConfiguration : ExportConfiguration
    {
        #region local variables
        private readonly List<DbfTableMapping> m_tableMappings = new List<DbfTableMapping>();
        #endregion
        #region public section

        public void AddTableMapping(DbfTableMapping mapping)
        {
            m_tableMappings.Add(mapping);
        }

        public IEnumerable<DbfTableMapping> TableMappings => m_tableMappings;

        public override void SaveXml(System.Xml.XmlNode rootNode)
        {
            base.SaveXml(rootNode);
            CreateXmlElement(rootNode, "Format", ExportFileFormat.Dbf.GetDescription());
        }
        #endregion
    }
}
