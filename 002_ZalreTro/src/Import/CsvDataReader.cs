using System.IO;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class CsvDataReader : LineByLineDataReader
    {
        public CsvDataReader(TextReader textReader, DatabaseConnector databaseConnector, CsvImportConfiguration configuration)
            : base(textReader, databaseConnector, configuration)
        {
            m_configuration = configuration;
        }

        protected override void ReadValues(string line)
        {
            foreach (var value in line.Split(m_configuration.SeparatorChar))
                AddValue(Unescape(value));
        }

        protected override bool SkipLineData => SkipCurrentLine || IsHeaderLine;

        private static string Unescape(string value)
        {
            foreach (var quoteChar in m_quoteChars)
            {
                if (value.Length > 1 && value[0] == quoteChar && value[value.Length - 1] == quoteChar)
                    return value.Substring(1, value.Length - 2).Replace(new string(quoteChar, 2), new string(quoteChar, 1));
            }

            return value;
        }

        private bool SkipCurrentLine => (uint)m_configuration.SkipLinesCount > LineIndex;

        private bool IsHeaderLine => m_configuration.HeaderPosition == (uint)LineIndex + 1;

        private readonly CsvImportConfiguration m_configuration;
        private static readonly char[] m_quoteChars = {'\'', '"'};
    }
}
