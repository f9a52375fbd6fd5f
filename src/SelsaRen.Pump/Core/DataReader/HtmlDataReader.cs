/*
 * Reads the first table element of an HTML file into ImportData using HtmlAgilityPack. Every tr
 * inside it is visited in document order, including rows of nested tables. A row whose parent is
 * thead supplies headers from its th and td cells. Any other row becomes a data row of
 * HTML-decoded td text, and no ReadDataLimit cap applies here.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using HtmlAgilityPack;

namespace SelsaRen.Pump.Core.DataReader
{
	internal sealed class HtmlDataReader : ImportDataReader
	{
		public HtmlDataReader(string importFilePath) : base(importFilePath)
		{
		}

		public override Task<ImportData> ReadAsync()
		{
			ImportData importData = new ImportData();

			HtmlDocument htmlDocument = new HtmlDocument();
			htmlDocument.Load(ImportFilePath);
			HtmlNode tableNode = htmlDocument.DocumentNode.SelectSingleNode("//table[1]");
			if (tableNode != null)
			{
				foreach (HtmlNode tableRow in tableNode.SelectNodes(".//tr"))
				{
					if (tableRow.ParentNode.Name == "thead")
					{
						ReadHeaders(tableRow, importData);
						continue;
					}

					ReadData(tableRow, importData);
				}
			}
			return Task.FromResult(importData);
		}

		private void ReadHeaders(HtmlNode rowNode, ImportData importData)
		{
			foreach (HtmlNode cell in rowNode.SelectNodes("th|td"))
			{
				importData.AddHeader(cell.InnerText);
			}
		}

		private void ReadData(HtmlNode rowNode, ImportData importData)
		{
			List<string> rowValues = new List<string>();
			foreach (HtmlNode cell in rowNode.Elements("td"))
			{
				rowValues.Add(WebUtility.HtmlDecode(cell.InnerText));
			}
			importData.AddDataRow(rowValues);
		}
	}
}
