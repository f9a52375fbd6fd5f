using System;
using System.Data;
using System.Data.Entity.Design.PluralizationServices;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Class that implements exporting data to XML.
    /// </summary>
    internal sealed class XmlDataExporter : TextWriterDataExporter
    {
        /// <summary>
        /// Reference to singleton instance of <see cref="PluralizationService"/> class.
        /// </summary>
        private static readonly PluralizationService m_pluralizationService;

        /// <summary>
        /// <see cref="XmlExportConfiguration"/> instance with current configuration.
        /// </summary>
        private readonly XmlExportConfiguration m_configuration;

        /// <summary>
        /// <see cref="XmlWriter"/> used during table data exporting.
        /// </summary>
        private XmlWriter m_xmlWriter;

        /// <summary>
        /// Initializes static members of <see cref="XmlDataExporter"/> class.
        /// </summary>
        static XmlDataExporter()
        {
            // Built once for English and shared by all instances; row element names are derived
            // from table names by English singularization, e.g. Customers gives Customer.
            m_pluralizationService = PluralizationService.CreateService(CultureInfo.GetCultureInfo("en"));
        }

        /// <summary>
        /// Initializes new instance of <see cref="XmlDataExporter"/> class with supplied database connector
        /// and export configuration information.
        /// </summary>
        /// <param name="databaseConnector"><see cref="DatabaseConnector"/> to read data from <see cref="Database"/>.</param>
        /// <param name="configuration"><see cref="XmlExportConfiguration"/> instance with current configuration.</param>
        public XmlDataExporter(DatabaseConnector databaseConnector, XmlExportConfiguration configuration)
            : base(databaseConnector)
        {
            this.m_configuration = configuration;
        }

        /// <summary>
        /// Begins export of data for current table.
        /// </summary>
        /// <returns>Task representing beginning of data export.</returns>
        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            // CloseOutput is false because TableDataWriter belongs to the base class and is
            // released there. Async must be true because every write here uses the Async methods,
            // which XmlWriter rejects otherwise.
            m_xmlWriter = XmlWriter.Create(TableDataWriter, new XmlWriterSettings()
                                                            {
                                                                CloseOutput = false,
                                                                Async = true,
                                                                Encoding = TableDataWriter.Encoding,
                                                                Indent = true
                                                            });
            // The root element is named after the table. Spaces become underscores because XML
            // names cannot contain them, e.g. "Order Items" gives Order_Items.
            await m_xmlWriter.WriteStartElementAsync(null, CurrentTable.Name.Replace(" ", "_"), null).ConfigureAwait(false);

            // Write schema information if option is set
            if (m_configuration.WriteSchema)
            {
                // This must run straight after the root start tag, because the schema writes its
                // xmlns attributes onto the root, and attributes must come before any child
                // content.
                await WriteSchemaAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Exports current data record.
        /// </summary>
        /// <returns>Task representing export of data for current record.</returns>
        protected override async Task ExportDataRecordAsync()
        {
            // The "x" prefix is used only when WriteSchemaAsync declared it on the root. Without
            // the schema, row elements carry no prefix.
            await m_xmlWriter.WriteStartElementAsync(m_configuration.WriteSchema ? "x" : null,
                                                     Singularize(CurrentTable.Name).Replace(" ", "_"), null)
                             .ConfigureAwait(false);


            foreach (var tableColumn in CurrentTable.Columns)
            {
                string name = tableColumn.Name;
                var value = GetDataRecordValue(tableColumn);

                // NULL columns are left out as attributes rather than written empty, so NULL and
                // an empty string stay distinguishable.
                if (value != DBNull.Value)
                {
                    var valueString = GetValueString(value, tableColumn.DbType);

                    if (tableColumn.Name.Contains(" "))
                    {
                        name = name.Replace(" ", "_");
                    }

                    await m_xmlWriter.WriteAttributeStringAsync(null, name, null, valueString).ConfigureAwait(false);
                }
            }

            // Closes the row element; each record is one element whose columns are its attributes.
            await m_xmlWriter.WriteEndElementAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Ends export of data for current table.
        /// </summary>
        /// <returns>Task representing end of data export.</returns>
        protected override async Task EndExportTableDataAsync()
        {
            // WriteEndDocument closes every element still open, including the root opened in
            // BeginExportTableDataAsync.
            await m_xmlWriter.WriteEndDocumentAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Disposing the XML writer flushes its buffered output into TableDataWriter, so it must
        /// happen before the base releases that writer. The field is nulled so a second call does
        /// nothing.
        /// </summary>
        protected override void ReleaseExportTableDataResources()
        {
            // Close XML writer
            if (m_xmlWriter != null)
            {
                m_xmlWriter.Dispose();
                m_xmlWriter = null;
            }

            base.ReleaseExportTableDataResources();
        }

        /// <summary>
        /// Gets text encoding to use for data exporting.
        /// </summary>
        protected override TextEncoding TextEncoding => m_configuration.Encoding;

        /// <summary>
        /// Gets export configuration used for data exporting.
        /// </summary>
        protected override ExportConfiguration Configuration => m_configuration;

        /// <summary>
        /// Gets file extension to use for export file name.
        /// </summary>
        protected override string ExportFileExtension => "xml";

        /// <summary>
        /// Singularizes supplied word.
        /// </summary>
        /// <param name="word">Word to singularize.</param>
        /// <returns>String - result of word singularization.</returns>
        private static string Singularize(string word)
        {
            return m_pluralizationService.Singularize(word);
        }

        /// <summary>
        /// Writes schema information for XML document.
        /// </summary>
        /// <returns>Task representing schema writing.</returns>
        private async Task WriteSchemaAsync()
        {
            // Schema declaration [1/3]
            await m_xmlWriter.WriteAttributeStringAsync("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema").ConfigureAwait(false);
            // Declares the "x" prefix used by row elements. Its URI matches the schema's
            // targetNamespace, so rows fall under the inline schema.
            await m_xmlWriter.WriteAttributeStringAsync("xmlns", "x", null, "DataPump").ConfigureAwait(false);

            // The schema is written inline as the first child of the table root, ahead of all
            // rows.
            await m_xmlWriter.WriteStartElementAsync("xsd", "schema", null).ConfigureAwait(false);

            // Schema declaration [2/3]
            await m_xmlWriter.WriteAttributeStringAsync(null, "targetNamespace", null, "DataPump").ConfigureAwait(false);

            // Schema declaration [3/3]
            await m_xmlWriter.WriteStartElementAsync("xsd", "element", null).ConfigureAwait(false);
            // This name must match the row element name built in ExportDataRecordAsync, or the
            // rows will not match the declared element.
            await m_xmlWriter.WriteAttributeStringAsync(null, "name", null, Singularize(CurrentTable.Name).Replace(" ", "_")).ConfigureAwait(false);

            await m_xmlWriter.WriteStartElementAsync("xsd", "complexType", null).ConfigureAwait(false);

            // Write column declaration
            foreach (var column in CurrentTable.Columns)
            {
                await m_xmlWriter.WriteStartElementAsync("xsd", "attribute", null).ConfigureAwait(false);

                // Uses the same underscore rule as the row attributes, so declared names match the
                // written ones.
                await m_xmlWriter.WriteAttributeStringAsync(null, "name", null, column.Name.Replace(" ", "_")).ConfigureAwait(false);

                var dataType = GetXmlTypeForColumn(column);
                // Columns with no XSD mapping are declared without a type attribute.
                if (!string.IsNullOrEmpty(dataType))
                {
                    var dataTypeString = $"xsd:{dataType}";
                    await m_xmlWriter.WriteAttributeStringAsync(null, "type", null, dataTypeString)
                                     .ConfigureAwait(false);
                }

                await m_xmlWriter.WriteEndElementAsync().ConfigureAwait(false);
            }

            // We're done writing the schema
            await m_xmlWriter.WriteEndElementAsync().ConfigureAwait(false);
            // Together with the call above, these close complexType, element and schema in turn.
            // The root stays open for the rows.
            await m_xmlWriter.WriteEndElementAsync().ConfigureAwait(false);
            await m_xmlWriter.WriteEndElementAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Gets XML type for column.
        /// </summary>
        /// <param name="column"><see cref="ExportTableColumn"/> to get type for.</param>
        /// <returns>String - type for column if it successful, empty string otherwise.</returns>
        private static string GetXmlTypeForColumn(ExportTableColumn column)
        {
            // Maps SQL types to XSD built-in types. It returns null for unmapped types; the caller
            // treats null and empty alike.
            switch (column.DbType)
            {
                case SqlDbType.BigInt:
                    return "long";

                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary:
                    return "hexBinary";

                case SqlDbType.Bit:
                    return "boolean";

                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.UniqueIdentifier:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                case SqlDbType.Xml:
                    return "string";

                case SqlDbType.Date:
                    return "date";

                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.DateTime2:
                case SqlDbType.DateTimeOffset:
                    return "dateTime";

                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    return "decimal";

                case SqlDbType.Float:
                    return "double";

                case SqlDbType.Int:
                    return "int";

                case SqlDbType.Real:
                    return "float";

                case SqlDbType.SmallInt:
                    return "short";

                case SqlDbType.Time:
                    // TimeSpan values are written through XmlConvert as ISO 8601 durations such as
                    // PT1H30M, which matches xsd:duration.
                    return "duration";

                case SqlDbType.TinyInt:
                    return "unsignedByte";

                case SqlDbType.Udt:

                    // Only hierarchyid, geography and geometry are typed, as string. Other UDT
                    // columns stay untyped.
                    if (DataExporter.CheckIsSqlHierarchyId(column.DbTypeName)
                        || DataExporter.CheckIsGeography(column.DbTypeName)
                        || DataExporter.CheckIsGeometry(column.DbTypeName))
                    {
                        return "string";
                    }

                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets string representation of supplied value.
        /// </summary>
        /// <param name="value">Value to get string representation for.</param>
        /// <param name="type">Type of value.</param>
        /// <returns>String - string representation of supplied value.</returns>
        private static string GetValueString(object value, SqlDbType type)
        {
            if (value is bool)
            {
                // bool.ToString gives "True"/"False", while xsd:boolean needs lower case.
                return value.ToString().ToLower();
            }

            if (value is DateTime)
            {
                // Date columns keep only the day part. Other DateTime values are written to whole
                // seconds with no time zone.
                if (type == SqlDbType.Date)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd}", value);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-ddTHH:mm:ss}", value);
                }
            }

            if (value is DateTimeOffset)
            {
                // XmlConvert gives culture-independent XSD lexical forms, including the offset for
                // DateTimeOffset.
                return XmlConvert.ToString((DateTimeOffset)value);
            }

            if (value is TimeSpan)
            {
                return XmlConvert.ToString((TimeSpan)value);
            }

            if (value is double)
            {
                // XmlConvert also writes infinities and NaN as INF, -INF and NaN, as xsd:double
                // expects.
                return XmlConvert.ToString(Convert.ToDouble(value));
            }

            if (value is float)
            {
                return XmlConvert.ToString(Convert.ToSingle(value));
            }

            if (value is decimal)
            {
                return XmlConvert.ToString(Convert.ToDecimal(value));
            }

            if (value is byte[])
            {
                return BinaryDataFormatter.Format((byte[])value, false);
            }

            // Invariant culture keeps the output independent of the machine locale.
            return string.Format(CultureInfo.InvariantCulture, "{0}", value);
        }

    }
}
