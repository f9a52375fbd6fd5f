namespace SelsaRen.Pump.Engine.Configuration
{
    using System;
    using System.Xml;

    /// <summary>
    /// Defines the Sql import configuration
    /// </summary>
    [Serializable]
    public sealed class SqlImportConfiguration : ImportConfiguration
    {
        /// <summary>
        /// Gets or sets the number of lines to skip from the beginning of the file content. 
        /// </summary>
        public uint SkipLinesCount { get; set; }
        public string ImportTable { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlImportConfiguration"/> class.
        /// Initializes the default instance.
        /// </summary>
        public SqlImportConfiguration()
        {
            SkipLinesCount = 0;
        }
        public override void WriteToXml(XmlNode rootNode)
        {
            base.WriteToXml(rootNode);
            var element = CreateXmlElement(rootNode, "SkipLinesCount", SkipLinesCount.ToString());
            rootNode.AppendChild(element);
            // A null ImportTable is passed on as null text.
            var element1 = CreateXmlElement(rootNode, "ImportTable", ImportTable?.ToString());
            rootNode.AppendChild(element1);
        }
        /// <summary>
        /// Only another SqlImportConfiguration is copied; any other type leaves this instance
        /// unchanged.
        /// </summary>
        public override void Update(ImportConfiguration importConfig)
        {
            if (!(importConfig is SqlImportConfiguration sqlConfig))
                return;

            SkipLinesCount = sqlConfig.SkipLinesCount;
            ImportTable = sqlConfig.ImportTable;
        }
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            XmlNode xmlNode = rootNode.SelectSingleNode("SkipLinesCount");
            // Non-numeric, negative or out-of-range text for the uint count falls back to 0, the
            // constructor default.
            SkipLinesCount = uint.TryParse(xmlNode.InnerText, out uint iValue) ? iValue : 0;
            XmlNode tableXmlNode = rootNode.SelectSingleNode("ImportTable");
            // The text is kept as read, so an empty element gives an empty table name rather than
            // null.
            ImportTable = tableXmlNode.InnerText;
        }
    }
}
