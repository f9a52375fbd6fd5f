/*
 * Loads an HTML file once at construction and keeps the body rows of its first table. It then
 * returns one record per row, holding the decoded text of each td cell.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using HtmlAgilityPack;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class HtmlDataReader : ImportDataReader
    {
        private readonly HtmlImportConfiguration m_configuration;
        /// <summary>
        /// Filled once by ReadDataRows in the constructor; m_rowIndex walks it in order.
        /// </summary>
        private readonly List<HtmlNode> m_dataRows = new List<HtmlNode>();
        private int m_rowIndex;

        public HtmlDataReader(DatabaseConnector databaseConnector, HtmlImportConfiguration configuration) : base(databaseConnector, configuration)
        {
            m_configuration = configuration;
            ReadDataRows();
        }

        protected override bool ReadValues()
        {
            if (m_dataRows.Count == 0)
            {
                return false;
            }

            // ImportRowCount caps the number of records returned, and a value of 0 returns none.
            if (m_configuration.ImportRowCount != null)
            {
                if (m_rowIndex == m_configuration.ImportRowCount.Value)
                {
                    return false;
                }
            }

            if (m_rowIndex == m_dataRows.Count)
            {
                return false;
            }

            // Only td cells are read, so th cells in body rows are dropped, and records differ in
            // length when rows have different cell counts.
            var valueNodes = m_dataRows[m_rowIndex].SelectNodes("td");
            foreach (var cellNode in valueNodes ?? Enumerable.Empty<HtmlNode>())
            {
                AddValue(GetCellNodeValue(cellNode));
            }

            m_rowIndex++;

            return true;
        }

        protected override Task<bool> ReadValuesAsync()
        {
            return Task.FromResult(ReadValues());
        }

        private void ReadDataRows()
        {
            var htmlDocument = new HtmlDocument();
            htmlDocument.Load(m_configuration.ImportFile);

            // The first match of //table[1] in document order is the first table in the document.
            var firstTableNode = htmlDocument.DocumentNode.SelectSingleNode("//table[1]");
            if (firstTableNode != null)
            {
                // .//tr also matches rows of tables nested inside this one.
                var rowNodes = firstTableNode.SelectNodes(".//tr");
                foreach (var rowNode in rowNodes)
                {
                    // skip header rows
                    if (rowNode.ParentNode.Name == "thead")
                    {
                        continue;
                    }

                    m_dataRows.Add(rowNode);
                }
            }
        }

        private string GetCellNodeValue(HtmlNode cellNode)
        {
            // Trimming happens before decoding, so " A&amp;B " becomes "A&B", while a trailing
            // &nbsp; decodes to a non-breaking space that stays.
            return WebUtility.HtmlDecode(m_configuration.AutoTrimValues ? cellNode.InnerText.Trim() : cellNode.InnerText);
        }
    }
}
