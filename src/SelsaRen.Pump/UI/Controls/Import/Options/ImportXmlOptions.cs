namespace SelsaRen.Pump.UI.Controls.Import.Options
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Core.DataReader;
    using Core.Helpers;
    using Engine.Configuration;

    /// <summary>
    /// Options of an XML source: encoding, the element that holds a row (picked from the file's elements)
    /// and whether the values are its attributes or its child elements.
    /// </summary>
    /// <seealso cref="ImportControl" />
    public class ImportXmlOptions : ImportControl
    {
        /// <summary>
        /// How many nodes of the file are read at most to find the element names
        /// </summary>
        private const int MAX_NODES = 100000;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importFile">The XML file.</param>
        public ImportXmlOptions(string importFile)
            : base(importFile)
        {
            AddEncoding(() => Config.Encoding, value => Config.Encoding = value);
            AddChoice("Data element", () => Items(ReadElementNames()), () => Config.DataElementName,
                value => Config.DataElementName = value);
            AddCheck("Read data from attributes", () => Config.ReadDataFromAttributes, value => Config.ReadDataFromAttributes = value);
        }

        /// <summary>
        /// Gets the edited configuration.
        /// </summary>
        private XmlImportConfiguration Config => (XmlImportConfiguration)Configuration;

        /// <inheritdoc />
        internal override ImportDataReader CreateDataReader()
        {
            return new XmlDataReader(Config.ImportFile, TextEncodingHelper.TextEncodingToEncoding(Config.Encoding),
                Config.DataElementName, Config.ReadDataFromAttributes);
        }

        /// <summary>
        /// Reads the names of the elements of the file, in the order they first occur; as far as the file can be read.
        /// </summary>
        private IEnumerable<string> ReadElementNames()
        {
            var names = new List<string>();
            try
            {
                using (var reader = XmlReader.Create(new StreamReader(Config.ImportFile,
                    TextEncodingHelper.TextEncodingToEncoding(Config.Encoding))))
                {
                    for (int node = 0; node < MAX_NODES && reader.Read(); node++)
                    {
                        if (reader.NodeType == XmlNodeType.Element && !names.Contains(reader.Name))
                        {
                            names.Add(reader.Name);
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (XmlException)
            {
            }

            if (!string.IsNullOrEmpty(Config.DataElementName) && !names.Contains(Config.DataElementName))
            {
                names.Add(Config.DataElementName);
            }
            return names;
        }
    }
}
