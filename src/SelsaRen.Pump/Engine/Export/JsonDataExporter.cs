/*
 * Writes each exported table as UTF-8 JSON into a .json file, using the text writer that the base
 * exporter opens. When a table starts, a JsonTextWriter over that text writer opens either a bare
 * array or an object with one property, named after the table, that holds the array. Each record
 * is serialized into a string by its own short-lived writer and written straight to the same text
 * writer. The end step closes the array and, in object mode, the object; the JSON writer is closed
 * before the base class disposes the text writer.
 */
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Exports data to JSON.
    /// </summary>
    internal sealed class JsonDataExporter : TextWriterDataExporter
    {
        /// <summary>
        /// Holds the JSON options, such as ExportAsArray; it is also returned as the base
        /// Configuration.
        /// </summary>
        private readonly JsonExportConfiguration m_configuration;
        private JsonWriter m_jsonWriter;

        public JsonDataExporter(DatabaseConnector databaseConnector, JsonExportConfiguration configuration)
            : base(databaseConnector)
        {
            m_configuration = configuration;
        }

        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);

            // CloseOutput is false, so closing this JSON writer in ReleaseExportTableDataResources
            // leaves TableDataWriter open for the base class to dispose.
            m_jsonWriter = new JsonTextWriter(TableDataWriter) { CloseOutput = false };

            if (m_configuration.ExportAsArray)
            {
                m_jsonWriter.WriteStartArray();
            }
            else
            {
                // In object mode the output is an object with one property, named after the table,
                // whose value is the record array.
                m_jsonWriter.WriteStartObject();
                m_jsonWriter.WritePropertyName(CurrentTable.Name);
                m_jsonWriter.WriteStartArray();
            }
        }

        protected override async Task ExportDataRecordAsync()
        {
            // Records bypass m_jsonWriter and go to TableDataWriter as ready-made text, so
            // CreateData adds the separating comma itself.
            await TableDataWriter.WriteAsync(CreateData()).ConfigureAwait(false);
        }

        protected override async Task EndExportTableDataAsync()
        {
            await base.EndExportTableDataAsync().ConfigureAwait(false);

            if (m_configuration.ExportAsArray)
            {
                m_jsonWriter.WriteEndArray();
            }
            else
            {
                // The array is closed before the object because it is nested inside the object's
                // single property.
                m_jsonWriter.WriteEndArray();
                m_jsonWriter.WriteEndObject();
            }
        }

        protected override void ReleaseExportTableDataResources()
        {
            if (m_jsonWriter != null)
            {
                // This writer is closed and cleared before the base release disposes the
                // underlying text writer, so the next table starts with a fresh JSON writer.
                m_jsonWriter.Close();
                m_jsonWriter = null;
            }

            base.ReleaseExportTableDataResources();
        }

        protected override TextEncoding TextEncoding
        {
            get { return TextEncoding.Utf8; }
        }

        protected override ExportConfiguration Configuration
        {
            get { return m_configuration; }
        }

        protected override string ExportFileExtension
        {
            get { return "json"; }
        }

        private string CreateData()
        {
            var dataBuilder = new StringBuilder();

            // Every record after the first (index 0) is prefixed with a comma, so the records form
            // a valid array.
            if (ExportRecordIndex > 0)
            {
                dataBuilder.Append(',');
            }

            using (var textWriter = new StringWriter(dataBuilder))
            using (JsonWriter jsonWriter = new JsonTextWriter(textWriter))
            {
                jsonWriter.WriteStartObject();

                // Each column becomes one property, in the table's column order, with the value
                // GetValue returns.
                foreach (var column in CurrentTable.Columns)
                {
                    jsonWriter.WritePropertyName(column.Name);
                    jsonWriter.WriteValue(GetValue(column));
                }

                jsonWriter.WriteEndObject();
            }

            return dataBuilder.ToString();
        }

        private object GetValue(ExportTableColumn column)
        {
            var value = GetDataRecordValue(column);

            if (value != null)
            {
                if (value is DateTimeOffset)
                {
                    return (DateTimeOffset)value;
                }
                // These three types are matched by simple type name only and written as their
                // ToString text instead of being passed to WriteValue as objects.
                if (value.GetType().Name == "SqlHierarchyId" || value.GetType().Name == "SqlGeography" || value.GetType().Name == "SqlGeometry")
                {
                    return value.ToString();
                }
            }

            return value;
        }
    }
}
