/*
 * Holds the settings for a CSV export and persists them as child elements of an XML node. The
 * constructor sets defaults for a new export. SaveXml first writes the shared export settings
 * through the base class, then a Format marker, then each CSV setting as text. ReadXml reverses
 * this and gives every missing or unparseable value a fallback.
 */
using System;
using System.Xml;

namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class CsvExportConfiguration : ExportConfiguration
    {
        /// <summary>
        /// These defaults apply only to objects created in code. ReadXml has its own fallbacks:
        /// UTF-8 for Encoding, and false for ExportHeader and ForceQuote when those elements are
        /// absent. (char)34 is the double-quote character.
        /// </summary>
        public CsvExportConfiguration()
        {
            Encoding = TextEncoding.Unicode;
            ExportHeader = true;
            ForceQuote = true;
            QuoteChar = (char) 34;
            SeparatorChar = ';';
            Date = "dd-MMM-yyyy";
            DateTime = "dd-MMM-yyyy HH:mm:ss";
            Time = "c";
        }
        public int Boolean { get; set; }
        public string Currency { get; set; }
        public string Date { get; set; }
        public string DateTime { get; set; }
        public TextEncoding Encoding { get; set; }
        public bool ExportHeader { get; set; }
        public string Float { get; set; }
        public bool ForceQuote { get; set; }
        public string Integer { get; set; }
        public int Null { get; set; }
        public char QuoteChar { get; set; }
        public char SeparatorChar { get; set; }
        public string Time { get; set; }
        /// <summary>
        /// The base elements come before Format and the CSV elements, so all of them end up as
        /// siblings under rootNode.
        /// </summary>
        public override void SaveXml(XmlNode rootNode)
        {
            base.SaveXml(rootNode);
            CreateXmlElement(rootNode, "Format", ExportFileFormat.Csv.GetDescription());
            CreateXmlElement(rootNode, "Boolean", Boolean.ToString());
            CreateXmlElement(rootNode, "Currency", Currency);
            CreateXmlElement(rootNode, "Date", Date);
            CreateXmlElement(rootNode, "DateTime", DateTime);
            CreateXmlElement(rootNode, "Encoding", Encoding.ToString());
            CreateXmlElement(rootNode, "ExportHeader", ExportHeader.ToString());
            CreateXmlElement(rootNode, "Float", Float);
            CreateXmlElement(rootNode, "ForceQuote", ForceQuote.ToString());
            CreateXmlElement(rootNode, "Integer", Integer);
            CreateXmlElement(rootNode, "Null", Null.ToString());
            CreateXmlElement(rootNode, "QuoteChar", QuoteChar.ToString());
            CreateXmlElement(rootNode, "SeparatorChar", SeparatorChar.ToString());
            CreateXmlElement(rootNode, "Time", Time);
        }

        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);
            var nBoolean = rootNode.SelectSingleNode("Boolean");
            // A missing or non-numeric Boolean element yields 0. Null on the line below follows
            // the same rule.
            Boolean = !int.TryParse(nBoolean?.InnerText, out var boolean) ? 0 : boolean;
            Currency = rootNode.SelectSingleNode("Currency")?.InnerText;
            Date = rootNode.SelectSingleNode("Date")?.InnerText;
            DateTime = rootNode.SelectSingleNode("DateTime")?.InnerText;
            var encNode = rootNode.SelectSingleNode("Encoding");
            Encoding = !Enum.TryParse(encNode?.InnerText, false, out TextEncoding enc) ? TextEncoding.Utf8 : enc;
            var exHead = rootNode.SelectSingleNode("ExportHeader");
            // Only text that bool.TryParse accepts as true, such as "True" written by SaveXml,
            // gives true. A missing element gives false, not the constructor's true.
            ExportHeader = bool.TryParse(exHead?.InnerText, out var exportHeader) && exportHeader;
            Float = rootNode.SelectSingleNode("Float")?.InnerText;
            var forceQuote = rootNode.SelectSingleNode("ForceQuote");
            ForceQuote = bool.TryParse(forceQuote?.InnerText, out var quote) && quote;
            Integer = rootNode.SelectSingleNode("Integer")?.InnerText;
            var nNull = rootNode.SelectSingleNode("Null");
            Null = !int.TryParse(nNull?.InnerText, out var nullValue) ? 0 : nullValue;
            var nQuote = rootNode.SelectSingleNode("QuoteChar");
            // char.TryParse succeeds only on a string of exactly one character, so "" or "ab"
            // falls back to '"'. SeparatorChar below falls back to ';' in the same way.
            QuoteChar = !char.TryParse(nQuote?.InnerText, out var quoteChar) ? '"' : quoteChar;
            var nSepChar = rootNode.SelectSingleNode("SeparatorChar");
            SeparatorChar = !char.TryParse(nSepChar?.InnerText, out var separatorChar) ? ';' : separatorChar;
            Time = rootNode.SelectSingleNode("Time")?.InnerText;
        }
    }
}
