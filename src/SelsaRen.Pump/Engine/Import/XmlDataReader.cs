using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Properties;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Provides reading of data within XML files.
    /// </summary>
    internal sealed class XmlDataReader : ImportDataReader
    {
        #region Fields

        private readonly XmlReader m_xmlReader;
        private readonly XmlImportConfiguration m_configuration;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="XmlDataReader"/> instance.
        /// </summary>
        /// <param name="textReader">Import data.</param>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Import configuration.</param>
        public XmlDataReader(TextReader textReader, DatabaseConnector databaseConnector,
            XmlImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { Async = true });
            m_configuration = configuration;
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Disposes all allocated resources.
        /// </summary>
        public override void Dispose()
        {
            if (m_xmlReader != null)
            {
                m_xmlReader.Dispose();
            }
        }

        #endregion

        #region ImportDataReader implementation

        /// <summary>
        /// Reads and adds values from the last read line.
        /// </summary>
        protected override async Task<bool> ReadValuesAsync()
        {
            // XNode.ReadFrom leaves the reader on the node after the element read last.
            if (TryReadData())
            {
                return true;
            }

            while (await m_xmlReader.ReadAsync().ConfigureAwait(false))
            {
                if (TryReadData())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads and adds values from the last read line.
        /// </summary>
        protected override bool ReadValues()
        {
            // XNode.ReadFrom leaves the reader on the node after the element read last.
            if (TryReadData())
            {
                return true;
            }

            while (m_xmlReader.Read())
            {
                if (TryReadData())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates <see cref="XmlDataConverter"/> instance. 
        /// </summary>
        /// <returns>Data converter.</returns>
        protected override DataConverter CreateDataConverter()
        {
            return new XmlDataConverter();
        }

        protected override object GetMissingMappingValue(ISqlTabledObjectColumn column)
        {
            return DBNull.Value;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Tries to read the data.
        /// </summary>
        /// <returns>True if file can be read, otherwise false.</returns>
        private bool TryReadData()
        {
            if (m_xmlReader.NodeType == XmlNodeType.Element
                && m_xmlReader.Name == m_configuration.DataElementName)
            {
                ReadData();
                return true;
            }

            return false;
        }

        private void ReadData()
        {
            if (m_configuration.ReadDataFromAttributes)
            {
                ReadDataFromAttributes();
            }
            else
            {
                ReadDataFromChildElements();
            }
        }

        private void ReadDataFromAttributes()
        {
            XElement element = XNode.ReadFrom(m_xmlReader) as XElement;
            if (element != null)
            {
                int index = 0;
                var mappedValues = new SortedDictionary<int, object>();
                foreach (XAttribute attribute in element.Attributes())
                {
                    if (m_configuration.AttributeMappings.Count > 0)
                    {
                        int targetIndex;
                        if (m_configuration.AttributeMappings.TryGetValue(attribute.Name.LocalName, out targetIndex))
                        {
                            mappedValues[targetIndex] = attribute.Value;
                            continue;
                        }
                        else
                        {
                            throw new InvalidOperationException(string.Format(Resources.UnknownAttributeError,
                                attribute.Name.LocalName));
                        }
                    }

                    AddValue(attribute.Value);
                }

                foreach (KeyValuePair<int, object> mappedValue in mappedValues)
                {
                    int targetIndex = mappedValue.Key;
                    if (targetIndex > index)
                    {
                        for (var i = 0; i < targetIndex - index; i++)
                        {
                            AddValue(DBNull.Value);
                        }
                    }

                    AddValue(mappedValue.Value);
                    index = targetIndex + 1;
                }
            }
        }

        private void ReadDataFromChildElements()
        {
            XElement element = XNode.ReadFrom(m_xmlReader) as XElement;
            if (element != null)
            {
                foreach (var childElement in element.Descendants())
                {
                    AddValue(childElement.Value);
                }
            }
        }

        #endregion
    }
}
