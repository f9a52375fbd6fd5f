namespace SelsaRen.Pump.Engine.Configuration
{
    using System;
    using System.Xml;
    using Shared.Extensions;
    using Shared.Models.Export;

    /// <summary>
    /// Defines the SQL export configuration
    /// </summary>
    public sealed class SqlExportConfiguration : ExportConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SqlExportConfiguration"/> class
        /// </summary>
        public SqlExportConfiguration()
        {
            // Of these defaults, ReadXml falls back only to Statement; the boolean flags read back
            // as false when their element is missing or cannot be parsed.
            Statement = SqlStatement.Insert;
            IncludeHeader = true;
            IncludePrint = false;
            IncludeComments = false;
        }

        /// <summary>
        /// Gets or sets SQL statement to be included in the exported file
        /// </summary>
        public SqlStatement Statement { get; set; }

        /// <summary>
        /// Gets or sets value whether the header texts will be included in the exported file
        /// </summary>
        public bool IncludeHeader { get; set; }

        /// <summary>
        /// Gets or sets file author
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// Gets or sets legal text
        /// </summary>
        public string LegalText { get; set; }

        /// <summary>
        /// Gets or sets datetime when the file has been created
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Gets or sets value whether to use current date for the output file header
        /// </summary>
        public bool UseCreationDate { get; set; }

        /// <summary>
        /// Gets or sets value whether to include Prints in the export file
        /// </summary>
        public bool IncludePrint { get; set; }

        /// <summary>
        /// Gets or sets value whether to include query comments in the export file
        /// </summary>
        public bool IncludeComments { get; set; }

        /// <summary>
        /// Gets or sets value whether to include file header in the exported file
        /// </summary>
        public bool IncludeFileHeader { get; set; }

        /// <summary>
        /// Sets the file header options
        /// Use this method to revert from other export formats
        /// </summary>
        public void SetFileHeaderOptions(bool useHeader,
            bool authorChecked, string author,
            bool legalChecked, string legal,
            bool dateChecked)
        {
            // IncludeFileHeader is always set, but when useHeader is false, Author, LegalText and
            // CreationDate keep their previous values.
            IncludeFileHeader = useHeader;
            if (useHeader)
            {
                // An unchecked option clears the text to an empty string rather than null.
                Author = authorChecked ? author : string.Empty;
                LegalText = legalChecked ? legal : string.Empty;
                // An unchecked date leaves any earlier CreationDate in place; a checked one stamps
                // the local time of this call, not of the export.
                if (dateChecked)
                {
                    CreationDate = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Saves the configuration
        /// </summary>
        /// <param name="rootNode">Xml node to save</param>
        public override void SaveXml(XmlNode rootNode)
        {
            base.SaveXml(rootNode);
            CreateXmlElement(rootNode, "Format", ExportFileFormat.Sql.GetDescription());
            CreateXmlElement(rootNode, "Statement", Statement.ToString());
            CreateXmlElement(rootNode, "IncludeHeader", IncludeHeader.ToString());
            CreateXmlElement(rootNode, "Author", Author);
            CreateXmlElement(rootNode, "LegalText", LegalText);
            // A null date is passed on as null; a set date is written in the current culture's
            // format, which DateTime.TryParse in ReadXml also uses.
            CreateXmlElement(rootNode, "CreationDate", CreationDate?.ToString());
            CreateXmlElement(rootNode, "UseCreationDate", UseCreationDate.ToString());
            CreateXmlElement(rootNode, "IncludePrint", IncludePrint.ToString());
            CreateXmlElement(rootNode, "IncludeComments", IncludeComments.ToString());
            CreateXmlElement(rootNode, "IncludeFileHeader", IncludeFileHeader.ToString());
        }

        /// <summary>
        /// Reads the configuration
        /// </summary>
        /// <param name="rootNode">Node to read from</param>
        public override void ReadXml(XmlNode rootNode)
        {
            base.ReadXml(rootNode);

            var sStatement = rootNode.SelectSingleNode("Statement")?.InnerText;
            // A missing, empty or unknown name falls back to Insert, the same as the constructor
            // default.
            Statement = Enum.TryParse(sStatement, out SqlStatement insertUpdateStatement)
                ? insertUpdateStatement
                : SqlStatement.Insert;

            string sIncludeHeader = rootNode.SelectSingleNode("IncludeHeader")?.InnerText;
            // TryParse sets result to false on failure, so a missing or malformed flag reads as
            // false even though the constructor sets IncludeHeader to true.
            bool.TryParse(sIncludeHeader, out bool result);
            IncludeHeader = result;

            // A missing element leaves Author null, whereas SetFileHeaderOptions uses empty
            // strings.
            Author = rootNode.SelectSingleNode("Author")?.InnerText;

            LegalText = rootNode.SelectSingleNode("LegalText")?.InnerText;

            var creationDate = rootNode.SelectSingleNode("CreationDate")?.InnerText;
            CreationDate = DateTime.TryParse(creationDate, out DateTime dResult) ? dResult as DateTime? : null;

            string sIncludeCreateDate = rootNode.SelectSingleNode("UseCreationDate")?.InnerText;
            bool.TryParse(sIncludeCreateDate, out result);
            UseCreationDate = result;

            string sIncludePrint = rootNode.SelectSingleNode("IncludePrint")?.InnerText;
            bool.TryParse(sIncludePrint, out result);
            IncludePrint = result;

            string sIncludeComments = rootNode.SelectSingleNode("IncludeComments")?.InnerText;
            bool.TryParse(sIncludeComments, out result);
            IncludeComments = result;

            string sIncludeFileHeader = rootNode.SelectSingleNode("IncludeFileHeader")?.InnerText;
            bool.TryParse(sIncludeFileHeader, out result);
            IncludeFileHeader = result;
        }
    }
}
