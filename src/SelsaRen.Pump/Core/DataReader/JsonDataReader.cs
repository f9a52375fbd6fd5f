/*
 * Reads a JSON file into ImportData rows by walking Newtonsoft tokens one at a time, accepting
 * either a top-level array of flat objects or a top-level object whose properties hold arrays of
 * flat objects. ReadAsync hands each token to a handler that checks its depth against the shape
 * fixed by the root token. The first handler that returns false stops reading, and the rows built
 * so far are returned. Headers come from the first row object's property names, and later rows are
 * matched to them by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SelsaRen.Pump.Core.DataReader
{
	internal sealed class JsonDataReader : ImportDataReader
	{
		/// <summary>
		/// Column names from the first row object's properties, in order; every later row finds
		/// each value's column by looking its name up here.
		/// </summary>
		private readonly List<string> m_headers = new List<string>();
		private readonly Encoding m_importFileEncoding;
		/// <summary>
		/// Scalar values of the current row object, paired by position with m_propertyNames, so the
		/// i-th value belongs to the i-th name; both lists are cleared when a row object opens.
		/// </summary>
		private readonly List<string> m_values = new List<string>();
		private readonly List<string> m_propertyNames = new List<string>();
		private ImportData m_importData;
		/// <summary>
		/// True when the root is an array, so rows sit at depth 1 and their properties at depth 2;
		/// when false, rows sit one level deeper, inside arrays held by the root object's
		/// properties.
		/// </summary>
		private bool m_isArrayJson;

        public JsonDataReader(string importFilePath, Encoding encoding) : base(importFilePath)
        {
			m_importFileEncoding = encoding;
		}

		public override Task<ImportData> ReadAsync()
		{
			m_importData = new ImportData();
			m_headers.Clear();
			using (var reader = new StreamReader(ImportFilePath, m_importFileEncoding))
			using (var jsonReader = new JsonTextReader(reader))
			{
                // Keeps date-like text as String tokens, so it is stored exactly as written rather
                // than parsed and reformatted.
                jsonReader.DateParseHandling = DateParseHandling.None;
                while (jsonReader.Read())
                {
                    if (!ReadToken(jsonReader))
                        break;
                }
			}
            return Task.FromResult(m_importData);
		}

        private bool ReadToken(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    return ReadStartObjectToken(reader);
                case JsonToken.EndObject:
                    return ReadEndObjectToken(reader);
                case JsonToken.StartArray:
                    return ReadStartArrayToken(reader);
                case JsonToken.EndArray:
                    return ReadEndArrayToken(reader);
                case JsonToken.PropertyName:
                    return ReadPropertyNameToken(reader);
                case JsonToken.Boolean:
                case JsonToken.Null:
                case JsonToken.Date:
                case JsonToken.Float:
                case JsonToken.Integer:
                case JsonToken.String:
                    return ReadDataToken(reader);
                default:
                    return false;
            }
        }

        private bool ReadStartObjectToken(JsonTextReader reader)
        {
            if (reader.Depth == 0)
            {
                m_isArrayJson = false;
                return true;
            }
            if ((reader.Depth == 1 && m_isArrayJson) || (reader.Depth == 2 && !m_isArrayJson))
            {
                m_propertyNames.Clear();
                m_values.Clear();
                return true;
            }
            return false;
        }

		private bool ReadEndObjectToken(JsonTextReader reader)
		{
			if (reader.Depth == 0)
				return true;
			if ((reader.Depth == 1 && m_isArrayJson) || (reader.Depth == 2 && !m_isArrayJson))
			{
				// Headers are published once, when the first row object closes, so only that
				// object's properties become columns.
				if (m_importData.Headers.Count == 0)
				{
					m_headers.ForEach(header =>
					{
						m_importData.AddHeader(header);
					});
				}

                // For [{"a":1,"b":2},{"b":3,"c":4}] the headers are a,b and the second row becomes
                // [null,"3"]: c has no column and is dropped, and a missing property stays null.
                var row = new string[m_headers.Count];
                for (var i = 0; i < m_propertyNames.Count && i < m_values.Count; i++)
                {
                    var index = m_headers.IndexOf(m_propertyNames[i]);
                    if (index >= 0)
                        row[index] = m_values[i];
                }
                m_importData.AddDataRow(row);
                if (m_importData.DataRows.Count == ReadDataLimit)
					return false;
				return true;
			}
			return false;
		}

		private bool ReadStartArrayToken(JsonTextReader reader)
		{
			if (reader.Depth == 0)
			{
				m_isArrayJson = true;
				return true;
			}
			if (reader.Depth == 1 && !m_isArrayJson)
				return true;
			return false;
		}

		private bool ReadEndArrayToken(JsonTextReader reader)
		{
			if (reader.Depth == 0)
				return true;
			if (reader.Depth == 1 && !m_isArrayJson)
				return true;
			return false;
		}

		private bool ReadPropertyNameToken(JsonTextReader reader)
		{
			if (reader.Depth == 1 && !m_isArrayJson)
				return true;

			if ((reader.Depth == 2 && m_isArrayJson) || (reader.Depth == 3 && !m_isArrayJson))
			{
				if (m_importData.Headers.Count == 0)
					m_headers.Add(reader.Value.ToString());
				m_propertyNames.Add(reader.Value.ToString());

				return true;
			}
			return false;
		}

        private bool ReadDataToken(JsonTextReader reader)
        {
            if (CheckIsValueToken(reader))
            {
                var value = reader.Value == null ? null : reader.Value.ToString();
                m_values.Add(value);
                return true;
            }
            return false;
        }

		private bool CheckIsValueToken(JsonTextReader reader)
		{
			// Scalars count only as direct property values of a row object; a scalar anywhere
			// else, such as under a root property, ends reading.
			return (reader.Depth == 2 && m_isArrayJson) || (reader.Depth == 3 && !m_isArrayJson);
		}
	}
}
