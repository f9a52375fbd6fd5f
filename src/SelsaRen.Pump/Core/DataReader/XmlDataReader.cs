using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace SelsaRen.Pump.Core.DataReader
{
	/// <summary>
	/// Builds rows from every element named m_dataElementName, taking values either from its
	/// attributes or from its direct child elements.
	/// </summary>
	internal sealed class XmlDataReader : ImportDataReader
	{
		private readonly string m_dataElementName;
		private readonly Encoding m_importFileEncoding;
		private readonly bool m_readDataFromAttributes;
		private readonly Dictionary<string, int> m_attributes = new Dictionary<string, int>();
		private readonly List<Dictionary<string, string>> m_values = new List<Dictionary<string, string>>();

		internal IEnumerable<string> Attributes
		{
			// Columns are ordered by the highest position each attribute had in any element.
			get { return m_attributes.OrderBy(pair => pair.Value).Select(pair => pair.Key); }
		}

		public XmlDataReader(string importFile, Encoding encoding, string dataElementName, bool readDataFromAttributes)
			: base(importFile)
		{
			m_importFileEncoding = encoding;
			m_dataElementName = dataElementName;
			m_readDataFromAttributes = readDataFromAttributes;
		}

		/// <summary>
		/// Detect Encoding for Xml-Files by looking at BOM at start of file.
		/// </summary>
		/// <param name="importFileName"></param>
		/// <returns></returns>
		public static bool HasByteOrderMark(string importFileName)
		{
			if (string.IsNullOrEmpty(importFileName)) return false;

			// The comparison is ordinal, so a ".XML" extension also returns false.
			if (Path.GetExtension(importFileName)?.Equals(".xml") == false)
				return false; //the file has to be an Xml file

			try
			{
				// Read the BOM
				byte[] utf8Bom = Encoding.UTF8.GetPreamble();
				byte[] fileStart = new byte[utf8Bom.Length];
				int bytesRead;
				using (FileStream stream = File.OpenRead(importFileName))
					bytesRead = stream.Read(fileStart, 0, fileStart.Length);
				// Only the UTF-8 preamble counts. Other byte order marks, or a file shorter than
				// the preamble, return false.
				if (bytesRead == utf8Bom.Length && fileStart.SequenceEqual(utf8Bom))
				{
					return true;
				}
			}
			catch
			{
				// Any failure to open or read the file is reported as "no BOM".
				return false;
			}
			return false;
		}

		public override async Task<ImportData> ReadAsync()
		{
			ImportData importData = new ImportData();

			// Without an element name there is nothing to match, so the file is not opened.
			if (string.IsNullOrEmpty(m_dataElementName)) return importData;

			XmlReaderSettings settings = new XmlReaderSettings {Async = true, CheckCharacters = true};
			using (StreamReader streamReader = new StreamReader(ImportFilePath, m_importFileEncoding))
			using (XmlReader reader = XmlReader.Create(streamReader, settings))
			{
				while (await reader.ReadAsync())
				{
					// Matching is by name only, so a nested element with the same name also
					// produces a row.
					if (reader.NodeType == XmlNodeType.Element && reader.Name == m_dataElementName)
						if (m_readDataFromAttributes)
							ReadDataFromAttributes(reader, importData);
						else
							ReadDataFromChildElements(reader, importData);
				}
			}

			// imported data is stored in 'm_values' - get data from this dictionary and set it into 'importData' variable
			if (m_readDataFromAttributes)
				SetImportDataFromAttributes(importData);

			return importData;
		}

		private void ReadDataFromAttributes(XmlReader reader, ImportData importData)
		{
			// Elements without attributes add neither a row nor column names.
			if (!reader.HasAttributes) return; //read data from attributes

			int attributePosition = 0;

			Dictionary<string, string> values = new Dictionary<string, string>();
			// Every element's attributes are registered even after the row limit is reached, so
			// the headers cover the whole file. Example: a@0, b@1 in one element and b@0, c@1 in
			// the next keep b at 1, and a, b, c all end up as columns.
			while (reader.MoveToNextAttribute())
			{
				//add name of attribute into 'm_attributes'
				//the 'm_attributes' is keeping all existing attributes on xml file
				if (m_attributes.ContainsKey(reader.Name))
				{
					//just update the position number - to be sure that this column will be last because can't find any attribute from that column
					if (m_attributes[reader.Name] < attributePosition)
						m_attributes[reader.Name] = attributePosition;
				}
				else
					m_attributes.Add(reader.Name, attributePosition);

				//read only 10 first rows
				if (m_values.Count < ReadDataLimit)
					values.Add(reader.Name, reader.Value);

				attributePosition++;
			}
			// Once m_values reaches ReadDataLimit, values stays empty and no further rows are
			// stored.
			if (values.Count > 0)
				m_values.Add(values);

			// Moves back from the last attribute to the element so the outer ReadAsync loop
			// continues from the element node.
			reader.MoveToElement(); //move the reader to the element			
		}

		private static void ReadDataFromChildElements(XmlReader reader, ImportData importData)
		{
			// ignore empty element
			if (reader.IsEmptyElement)
				return;

			//if headers are empty - need to read them from the child element otherwise just read the data from child element
			bool needToReadHeaders = importData.Headers.Count == 0;

			var dataRow = new List<string>();

			// The loop ends when the reader returns to this depth, which is the data element's end
			// tag.
			int parentDepth = reader.Depth;

			while (reader.Read())
			{
				// break if end of element
				if (reader.Depth == parentDepth)
					break;

				// valid element is 1 level deeper from parent element
				if (reader.Depth == parentDepth + 1 && reader.NodeType == XmlNodeType.Element)
				{
					// Headers are taken only from the first element that has child elements. Later
					// rows are matched to them by position, not by name.
					if (needToReadHeaders)
						importData.AddHeader(reader.Name);

					// An empty child gives null. Otherwise the value of the first node inside the
					// child is taken, which is the text for simple content.
					if (reader.IsEmptyElement)
						dataRow.Add(null);
					else
					{
						reader.Read();
						dataRow.Add(reader.Value);
					}
				}
			}

			importData.AddDataRow(dataRow);
		}

		private void SetImportDataFromAttributes(ImportData importData)
		{
			//read all column names
			foreach (string attribute in Attributes)
			{
				importData.AddHeader(attribute);
			}

			// Each row is laid out in Attributes order. An attribute missing from an element
			// becomes an empty string.
			var rows = m_values.Select(values => Attributes.Select(attribute => values.ContainsKey(attribute) ? values[attribute] : string.Empty).ToList());

			foreach (var dataRow in rows)
			{
				importData.AddDataRow(dataRow);
			}
		}

	}
}
