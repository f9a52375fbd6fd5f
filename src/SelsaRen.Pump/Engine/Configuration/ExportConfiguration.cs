/*
 * Base for export settings. It holds the tables and custom queries to export, a row range or
 * filter, and optional data formats, and it writes and reads the shared settings as child elements
 * of an XML node. Subclasses override SaveXml and ReadXml and call the base first, so the shared
 * elements come before their own. The export tables, custom queries and pre- and post-queries live
 * only in memory: neither SaveXml nor ReadXml touches them.
 */
using SelsaRen.Pump.Engine.Database;

using System.Collections.Generic;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    public abstract class ExportConfiguration
    {
        private readonly List<ITableInfo> m_exportTables = new List<ITableInfo>();
        private readonly List<CustomQuery> m_customQueries = new List<CustomQuery>();
        /// <summary>
        /// PreQueries and PostQueries expose these lists directly, so callers add and remove items
        /// on them rather than through methods.
        /// </summary>
        private List<CustomQuery> m_preQueries = new List<CustomQuery>();
        private List<CustomQuery> m_postQueries = new List<CustomQuery>();

        public ExportConfiguration()
        {
            // This default holds for objects built in code. ReadXml sets ExportAllRows to false
            // when the element is missing or unparseable.
            ExportAllRows = true;
        }
        public IEnumerable<ITableInfo> ExportTables
        {
            get { return m_exportTables; }
        }
        public List<CustomQuery> PreQueries
        {
            get { return m_preQueries; }
        }
        public List<CustomQuery> PostQueries
        {
            get { return m_postQueries; }
        }

        public IEnumerable<CustomQuery> CustomQueries
        {
            get { return m_customQueries; }
        }
        public string ExportDirectory { get; set; }
        public bool ExportAllRows { get; set; }
        public string ExportFilter { get; set; }
        public int ExportFromRow { get; set; }
        public int ExportToRow { get; set; }

        public ExportDataFormats DataFormats { get; set; }

        public void AddExportTable(ITableInfo table)
        {
            m_exportTables.Add(table);
        }
        public void ClearExportedTables()
        {
            m_exportTables.Clear();
        }
        public void AddCustomQuery(CustomQuery query)
        {
            m_customQueries.Add(query);
        }
        public void AddCustomQuery(string name, string text)
        {
            m_customQueries.Add(new CustomQuery(name, text));
        }

        /// <summary>
        /// The scalar settings are always written. The DataFormats subtree is written only when
        /// DataFormats is set, and it is built on a detached element that is appended to rootNode
        /// last.
        /// </summary>
        public virtual void SaveXml(XmlNode rootNode)
        {
            CreateXmlElement(rootNode, "ExportDirectory", ExportDirectory);
            CreateXmlElement(rootNode, "ExportAllRows", ExportAllRows.ToString());
            CreateXmlElement(rootNode, "ExportFilter", ExportFilter);
            CreateXmlElement(rootNode, "ExportFromRow", ExportFromRow.ToString());
            CreateXmlElement(rootNode, "ExportToRow", ExportToRow.ToString());
            if (DataFormats == null)
            {
                return;
            }
            var dataFormats = rootNode?.OwnerDocument?.CreateElement("DataFormats");
            CreateXmlElement(dataFormats, "IntegerFormat", DataFormats?.IntegerFormat);
            CreateXmlElement(dataFormats, "FloatFormat", DataFormats?.FloatFormat);
            CreateXmlElement(dataFormats, "CurrencyFormat", DataFormats?.CurrencyFormat);
            CreateXmlElement(dataFormats, "DateFormat", DataFormats?.DateFormat);
            CreateXmlElement(dataFormats, "DateTimeFormat", DataFormats?.DateTimeFormat);
            CreateXmlElement(dataFormats, "TimeFormat", DataFormats?.TimeFormat);
            // DataFormats is known to be non-null here, so the ?. never short-circuits. The bool
            // is written as "True" or "False".
            CreateXmlElement(dataFormats, "IsBooleanUppercase", DataFormats?.IsBooleanUppercase.ToString());
            CreateXmlElement(dataFormats, "IsNullUppercase", DataFormats?.IsNullUppercase.ToString());
            rootNode.AppendChild(dataFormats);
        }
        /// <summary>
        /// rootNode must belong to a document, because the new element comes from its
        /// OwnerDocument. The element is appended straight to root, whereas the import side's
        /// helper returns the element for the caller to append.
        /// </summary>
        protected void CreateXmlElement(XmlNode root, string eleName, string value)
        {
            var eleNode = root?.OwnerDocument?.CreateElement(eleName);
            eleNode.InnerText = value;
            root.AppendChild(eleNode);
        }
        /// <summary>
        /// A missing element gives null for the strings, false for ExportAllRows and 0 for the row
        /// bounds. Any DataFormats already set is kept unless the saved subtree carries at least
        /// one value.
        /// </summary>
        public virtual void ReadXml(XmlNode rootNode)
        {
            var expDirNode = rootNode.SelectSingleNode("ExportDirectory");
            ExportDirectory = expDirNode?.InnerText;
            var expAllNode = rootNode.SelectSingleNode("ExportAllRows");
            ExportAllRows = bool.TryParse(expAllNode?.InnerText, out var allRows) && allRows;
            var expFilterNode = rootNode.SelectSingleNode("ExportFilter");
            ExportFilter = expFilterNode?.InnerText;
            var expFromNode = rootNode.SelectSingleNode("ExportFromRow");
            ExportFromRow = !int.TryParse(expFromNode?.InnerText, out var fromRow) ? 0 : fromRow;
            var expToNode = rootNode.SelectSingleNode("ExportToRow");
            ExportToRow = !int.TryParse(expToNode?.InnerText, out var toRow) ? 0 : toRow;
            var dataFormats = rootNode.SelectSingleNode("DataFormats");
            if (dataFormats != null)
            {
                var integerFormat = dataFormats?.SelectSingleNode("IntegerFormat")?.InnerText;
                var floatFormat = dataFormats?.SelectSingleNode("FloatFormat")?.InnerText;
                var currencyFormat = dataFormats?.SelectSingleNode("CurrencyFormat")?.InnerText;
                var dateFormat = dataFormats?.SelectSingleNode("DateFormat")?.InnerText;
                var dateTimeFormat = dataFormats?.SelectSingleNode("DateTimeFormat")?.InnerText;
                var timeFormat = dataFormats?.SelectSingleNode("TimeFormat")?.InnerText;
                var isbool = bool.TryParse(dataFormats?.SelectSingleNode("IsBooleanUppercase")?.InnerText, out var boolValue) && boolValue;
                var isnull = bool.TryParse(dataFormats?.SelectSingleNode("IsNullUppercase")?.InnerText, out var nullValue) && nullValue;
                // An empty element such as <IntegerFormat/> reads as "" rather than null, so it
                // still counts as present. A subtree holding only IsNullUppercase set to False
                // changes nothing, because every string is null and both flags are false.
                if (integerFormat != null || floatFormat != null || currencyFormat != null || dateFormat != null || dateTimeFormat != null || timeFormat != null || isbool || isnull)
                {
                    DataFormats = new ExportDataFormats
                    {
                        IntegerFormat = integerFormat,
                        FloatFormat = floatFormat,
                        CurrencyFormat = currencyFormat,
                        DateFormat = dateFormat,
                        DateTimeFormat = dateTimeFormat,
                        TimeFormat = timeFormat,
                        IsBooleanUppercase = isbool,
                        IsNullUppercase = isnull
                    };
                }
            }
        }
    }
}
