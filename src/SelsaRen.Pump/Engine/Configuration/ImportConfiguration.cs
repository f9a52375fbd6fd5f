/*
 * Holds the settings for one import (source file, target table, append mode, row count,
 * transaction and bulk flags, and source-to-target column mappings) and saves or loads them as
 * child elements of a caller-supplied XML node. WriteToXml and ReadXml use the same element names,
 * so a node written by one can be read back by the other. Column mappings live in a private list
 * that callers can only read. They change only through the add and remove methods, which recreate
 * the list if it is null.
 */
using SelsaRen.Pump.Engine.Database;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Engine.Configuration
{
    [Serializable]
    public abstract class ImportConfiguration : IImportConfiguration
    {
        /// <summary>
        /// Binary serialization skips this list and does not run the constructor, so it can be null
        /// after deserialization; that is why the mapping methods check for null first.
        /// </summary>
        [NonSerialized]
        private List<ColumnMapping> m_columnMappings;
        private string m_targetTableName;
        public abstract void Update(ImportConfiguration importConfig);
        /// <summary>
        /// Defaults: append mode and no new table; RowCount, the flags and the names keep their
        /// type defaults until set or read.
        /// </summary>
        public ImportConfiguration()
        {
            Mode = ImportMode.Append;
            CreateNewTable = false;
            m_columnMappings = new List<ColumnMapping>();
        }
        /// <summary>
        /// XmlSerializer ignores the mappings; they are persisted only through WriteToXml and
        /// ReadXml as ColumnMapped/ColumnInfo elements.
        /// </summary>
        [XmlIgnore]
        public IReadOnlyCollection<ColumnMapping> ColumnMappings
        {
            get
            {
                return m_columnMappings;
            }
        }
        public bool CreateNewTable { get; set; }
        public bool IsBulkInsert { get; set; }
        public bool IsSingleTransaction { get; set; }

        public ImportMode Mode { get; set; }
        public string NewTableName { get; set; }
        public string PostScriptFilePath { get; set; }
        public string PreScriptFilePath { get; set; }
        public int RowCount { get; set; }
        [field: NonSerialized] public ITableInfo TargetTable { get; set; }
        public string TargetTableName
        {
            // A live TargetTable takes precedence, so the stored name is returned only while no
            // table object is attached.
            get { return TargetTable?.FullName ?? m_targetTableName; }
            set { m_targetTableName = value; }
        }
        public string ImportFile { get; set; }

        /// <summary>
        /// Duplicates are not rejected, so adding the same target name twice yields two mappings;
        /// callers can test with IsAlreadyMapped first.
        /// </summary>
        public void AddColumnMapping(string targetColumnName, int sourceColumnIndex)
        {
            if (targetColumnName == null)
            {
                throw new ArgumentNullException(nameof(targetColumnName));
            }
            // Null gets ArgumentNullException, while the empty string falls through to
            // ArgumentException with the resource message.
            if (string.IsNullOrEmpty(targetColumnName))
            {
                throw new ArgumentException(Resources.EmptyTargetColumnName);
            }
            if (m_columnMappings == null)
            {
                m_columnMappings = new List<ColumnMapping>();
            }
            m_columnMappings.Add(new ColumnMapping
            {
                TargetColumnName = targetColumnName,
                SourceColumnIndex = sourceColumnIndex
            });
        }
        /// <summary>
        /// Same as the untyped overload, but the column type is also required to be non-null and
        /// non-empty.
        /// </summary>
        public void AddColumnMapping(string targetColumnName, string targetColumnType, int sourceColumnIndex, bool isPrimaryKey = false)
        {
            if (targetColumnName == null)
            {
                throw new ArgumentNullException(nameof(targetColumnName));
            }
            if (string.IsNullOrEmpty(targetColumnName))
            {
                throw new ArgumentException(Resources.EmptyTargetColumnName);
            }
            if (targetColumnType == null)
            {
                throw new ArgumentNullException(nameof(targetColumnType));
            }
            if (string.IsNullOrEmpty(targetColumnType))
            {
                throw new ArgumentException(Resources.EmptyTargetColumnType);
            }
            if (m_columnMappings == null)
            {
                m_columnMappings = new List<ColumnMapping>();
            }
            m_columnMappings.Add(new ColumnMapping
            {
                TargetColumnName = targetColumnName,
                TargetColumnType = targetColumnType,
                SourceColumnIndex = sourceColumnIndex,
                IsPrimaryKey = isPrimaryKey
            });
        }
        public bool IsAlreadyMapped(string targetColumnName)
        {
            if (m_columnMappings == null)
            {
                m_columnMappings = new List<ColumnMapping>();
            }
            // string.Equals is ordinal and case-sensitive, so "Id" and "ID" count as different
            // columns.
            return m_columnMappings.FirstOrDefault(x => x.TargetColumnName.Equals(targetColumnName)) != null;
        }
        public virtual void ReadXml(XmlNode rootNode)
        {
            var node = rootNode.SelectSingleNode("ImportMode");
            // A missing element or text that is not an ImportMode name falls back to Append.
            Mode = !Enum.TryParse(node?.InnerText, out ImportMode mode) ? ImportMode.Append : mode;
            var ifileNode = rootNode.SelectSingleNode("ImportFile");
            ImportFile = ifileNode.InnerText;
            // ImportFile is the only setting whose absence is rejected outright.
            if (string.IsNullOrEmpty(ImportFile))
            {
                throw new ArgumentException("Missing ImportFile");
            }
            var ttNode = rootNode.SelectSingleNode("TargetTable");
            // Written to the field, not the property, so an attached TargetTable keeps priority in
            // TargetTableName.
            m_targetTableName = ttNode.InnerText;
            var nttNode = rootNode.SelectSingleNode("NewTableName");
            NewTableName = nttNode.InnerText;
            // Derived rather than stored: an empty NewTableName element yields CreateNewTable
            // false.
            CreateNewTable = !string.IsNullOrEmpty(NewTableName);
            var rcNode = rootNode.SelectSingleNode("RowCount");
            // Non-numeric or missing text gives 0; for example "abc" gives 0 and "500" gives 500.
            RowCount = !int.TryParse(rcNode?.InnerText, out var rowCount) ? 0 : rowCount;
            var istNode = rootNode.SelectSingleNode("IsSingleTransaction");
            // Only text that bool.TryParse reads as true sets the flag; "True", "true" and "false"
            // all parse, while anything else yields false.
            IsSingleTransaction = bool.TryParse(istNode.InnerText, out var isSingleTransaction) && isSingleTransaction;
            var ibNode = rootNode.SelectSingleNode("IsBulk");
            IsBulkInsert = bool.TryParse(ibNode.InnerText, out var isBulk) && isBulk;
            // Mappings read here are added to any already in the list; existing ones are not
            // cleared.
            var nodeList = rootNode.SelectSingleNode("ColumnMapped").ChildNodes;
            for (var i = 0; i < nodeList.Count; i++)
            {
                var attrNode = nodeList[i];
                // Name and index are taken by position: the first child is the name and the last
                // child the index, which matches the ColumnName…ColumnIndex order WriteToXml
                // emits.
                var name = attrNode.FirstChild.InnerText;
                var index = !int.TryParse(attrNode.LastChild.InnerText, out var mapIndex) ? 0 : mapIndex;
                var typeNode = attrNode.SelectSingleNode("ColumnType");
                // A ColumnType element selects the typed overload; IsPrimaryKey defaults to false
                // when absent or unparseable.
                if (typeNode == null)
                {
                    AddColumnMapping(name, index);
                }
                else
                {
                    AddColumnMapping(name, typeNode.InnerText, index, bool.TryParse(attrNode.SelectSingleNode("IsPrimaryKey")?.InnerText, out var isPrimaryKey) && isPrimaryKey);
                }
            }
        }

        /// <summary>
        /// Only the first mapping with this name is removed; a name that is not mapped is ignored.
        /// </summary>
        public void RemoveColumnMapping(string targetColumnName)
        {
            if (m_columnMappings == null)
            {
                m_columnMappings = new List<ColumnMapping>();
            }
            var mapped = m_columnMappings.FirstOrDefault(x => x.TargetColumnName.Equals(targetColumnName));
            if (mapped == null)
            {
                return;
            }
            m_columnMappings.Remove(mapped);
        }

        /// <summary>
        /// Elements are appended under rootNode in a fixed order; bool and enum values are written
        /// with ToString, which the TryParse calls in ReadXml accept.
        /// </summary>
        public virtual void WriteToXml(XmlNode rootNode)
        {
            var iFile = CreateXmlElement(rootNode, "ImportFile", ImportFile);
            rootNode.AppendChild(iFile);
            var iMode = CreateXmlElement(rootNode, "ImportMode", Mode.ToString());
            rootNode.AppendChild(iMode);
            // Uses QualifiedName of an attached table here, whereas the TargetTableName getter
            // uses FullName.
            var targetTable = CreateXmlElement(rootNode, "TargetTable", TargetTable?.QualifiedName ?? m_targetTableName);
            rootNode.AppendChild(targetTable);
            var newTableName = CreateXmlElement(rootNode, "NewTableName", NewTableName);
            rootNode.AppendChild(newTableName);
            var rowCount = CreateXmlElement(rootNode, "RowCount", RowCount.ToString());
            rootNode.AppendChild(rowCount);
            var isSingleTransaction = CreateXmlElement(rootNode, "IsSingleTransaction", IsSingleTransaction.ToString());
            rootNode.AppendChild(isSingleTransaction);
            var isBulk = CreateXmlElement(rootNode, "IsBulk", IsBulkInsert.ToString());
            rootNode.AppendChild(isBulk);
            var colMapped = rootNode?.OwnerDocument?.CreateElement("ColumnMapped");
            foreach (var item in m_columnMappings)
            {
                var attNode = rootNode?.OwnerDocument?.CreateElement("ColumnInfo");
                var name = CreateXmlElement(attNode, "ColumnName", item.TargetColumnName);
                // The type element is always written, even for mappings added without a type.
                var type = CreateXmlElement(attNode, "ColumnType", item.TargetColumnType);
                var isPrimaryKey = CreateXmlElement(attNode, "IsPrimaryKey", item.IsPrimaryKey.ToString());
                var index = CreateXmlElement(attNode, "ColumnIndex", item.SourceColumnIndex.ToString());
                attNode.AppendChild(name);
                attNode.AppendChild(type);
                attNode.AppendChild(isPrimaryKey);
                attNode.AppendChild(index);
                colMapped.AppendChild(attNode);
            }
            rootNode.AppendChild(colMapped);
        }
        /// <summary>
        /// Creates the element from the owner document of root but does not attach it; the caller
        /// appends it where it belongs.
        /// </summary>
        protected XmlElement CreateXmlElement(XmlNode root, string eleName, string value)
        {
            var eleNode = root?.OwnerDocument?.CreateElement(eleName);
            eleNode.InnerText = value;
            return eleNode;
        }
    }
}
