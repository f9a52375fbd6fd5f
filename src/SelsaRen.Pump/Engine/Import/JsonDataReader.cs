/*
 * Reads JSON as a stream of flat records from either a top-level array of objects or an object
 * whose first property holds that array. The first call positions the reader at the array, and
 * each later call consumes one object. The property names of the first non-empty object fix the
 * column order for all records.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using Newtonsoft.Json;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class JsonDataReader : ImportDataReader
    {
        private readonly JsonTextReader m_jsonReader;
        /// <summary>
        /// True until the opening array has been found; if it cannot be found, reading ends with no
        /// records.
        /// </summary>
        private bool m_isStart = true;
        /// <summary>
        /// Column names in first-seen order; empty until an object with at least one property is
        /// read.
        /// </summary>
        private readonly List<string> m_headers = new List<string>();

        public JsonDataReader(TextReader textReader, DatabaseConnector databaseConnector, ImportConfiguration configuration) : base(databaseConnector, configuration)
        {
            m_jsonReader = new JsonTextReader(textReader);
            // Do not convert date strings automatically
            m_jsonReader.DateParseHandling = DateParseHandling.None;
        }

        public override void Dispose()
        {
            if (m_jsonReader != null)
            {
                ((System.IDisposable)m_jsonReader).Dispose();
            }
        }

        protected override bool ReadValues()
        {
            if (m_isStart)
            {
                if (!ReadToFirstDataObject())
                {
                    return false;
                }

                m_isStart = false;
            }

            return ReadDataObject();
        }

        protected override Task<bool> ReadValuesAsync()
        {
            return Task.FromResult(ReadValues());
        }

        protected override DataConverter CreateDataConverter()
        {
            return new JsonDataConverter();
        }

        private bool ReadToFirstDataObject()
        {
            if (m_jsonReader.Read())
            {
                switch (m_jsonReader.TokenType)
                {
                    case JsonToken.StartObject:
                        // In the object form only the first property is used, as in {"rows":
                        // [...]}; any other first token yields no records.
                        return ReadToFirstDataObjectForObjectFormat();

                    case JsonToken.StartArray:
                        return true;
                }
            }
            return false;
        }

        private bool ReadToFirstDataObjectForObjectFormat()
        {
            return m_jsonReader.Read() && m_jsonReader.TokenType == JsonToken.PropertyName && m_jsonReader.Read() && m_jsonReader.TokenType == JsonToken.StartArray;
        }

        private bool ReadDataObject()
        {
            if (m_jsonReader.Read() && m_jsonReader.TokenType == JsonToken.StartObject)
            {
                // An empty first object leaves m_headers empty, so the next object is treated as
                // the first again.
                var isFirstObject = m_headers.Count == 0;
                var values = new Dictionary<string, object>();
                string propertyName = null;
                while (m_jsonReader.Read() && m_jsonReader.TokenType != JsonToken.EndObject)
                {
                    switch (m_jsonReader.TokenType)
                    {
                        case JsonToken.String:
                        case JsonToken.Boolean:
                        case JsonToken.Date:
                        case JsonToken.Integer:
                        case JsonToken.Float:
                        case JsonToken.Null:
                            // Only scalar values are stored, and a repeated property name
                            // overwrites the earlier value.
                            values[propertyName] = m_jsonReader.Value;
                            break;

                        case JsonToken.PropertyName:
                            propertyName = (string)m_jsonReader.Value;
                            // A name repeated within the first object is added twice, so its value
                            // appears twice in every record.
                            if (isFirstObject)
                                m_headers.Add(propertyName);
                            break;

                        // A nested object or array ends the import: false is returned with the
                        // reader left inside that object.
                        default:
                            return false;
                    }
                }

                // Values are emitted in header order, so with headers [a, b] the object {"b": 5,
                // "c": 7} yields null, 5, and properties the first object did not name are
                // dropped.
                foreach (var header in m_headers)
                {
                    values.TryGetValue(header, out var value);
                    AddValue(value);
                }

                return true;
            }

            // Reaching the end of the array, or any token other than an object start, ends the
            // records.
            return false;
        }
    }
}
