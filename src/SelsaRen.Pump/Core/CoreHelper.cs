/*
 * Writes XML text or an XmlDocument to a file as indented XML without a declaration, and holds two
 * static lookup tables built once, when the class is first used. Both save paths end in the
 * XmlDocument overload, so the text is parsed before any file is opened and the output is
 * formatted the same way for either input. ImportFileHelper maps a file extension, matched without
 * regard to case and given without a leading dot, to the options control type, configuration type
 * and icon used to import that file; xls and xlsx share the Excel entries. ExportFileFormatHelper
 * is keyed by each export format's description and pairs the format with a configuration object,
 * with Pdf and Rtf paired with Word configuration objects. Those configuration objects are created
 * once and returned by reference, so a change made through one lookup is seen by every later
 * lookup.
 */
using Newtonsoft.Json;
using System.IO;
using System.Xml;
using SelsaRen.Common.UI;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using System.Collections.Generic;

namespace SelsaRen.Pump.Core
{
    /// <summary>
    /// Class containing helper methods
    /// </summary>
    public static class CoreHelper
    {
        #region Extension methods

        /// <summary>
        /// Saves string as xml file
        /// </summary>
        /// <param name="docXml">Document</param>
        public static void SaveAsXmlDocument(this string docXml, string path)
        {
            // Lets XML text be saved with call syntax on the string itself; it only forwards to
            // the string overload, so a malformed string throws during parsing and no file is
            // created or touched.
            SaveXmlDocument(docXml, path);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Saves XmlDocument to file
        /// </summary>
        /// <param name="doc">Doc</param>
        /// <param name="path">Path</param>
        public static void SaveXmlDocument(XmlDocument doc, string path)
        {
            // Indent puts child elements on their own indented lines, and OmitXmlDeclaration keeps
            // the writer from emitting an XML declaration of its own.
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true
            };

            // XmlWriter.Create opens the file at path, creating it or replacing an existing one;
            // the using block disposes the writer, which flushes its buffered output and releases
            // the file, so without it the file could be left truncated or still locked.
            using (var xmlwriter = XmlWriter.Create(path, settings))
            {
                // Saving through the writer, rather than directly to the path, is what makes the
                // settings above apply to the output.
                doc.Save(xmlwriter);
            }
        }

        /// <summary>
        /// Saves xml string to file
        /// </summary>
        /// <param name="docXml">Document</param>
        /// <param name="path">Path</param>
        public static void SaveXmlDocument(string docXml, string path)
        {
            var doc = new XmlDocument();
            // LoadXml parses the whole string before anything is written; text that is not
            // well-formed XML throws XmlException here, before the target file is opened.
            doc.LoadXml(docXml);
            // Handing off to the XmlDocument overload keeps indentation, declaration and file
            // handling in one place. For example, the text <a><b/></a> is written as <a> on the
            // first line, an indented <b /> on the second and </a> on the third.
            SaveXmlDocument(doc, path);
        }

       #endregion

        /// <summary>
        /// Method that provides configuration, control and icon type for each file extension for import
        /// </summary>
        public static readonly Dictionary<string, ImportHelper> ImportFileHelper = new Dictionary<string, ImportHelper>(System.StringComparer.OrdinalIgnoreCase)
        {
            ["csv"] = new ImportHelper
            {
                Icon = Icons.CsvFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportCsvOptions),
                Configuration = typeof(CsvImportConfiguration),
            },
            ["xlsx"] = new ImportHelper
            {
                Icon = Icons.ExcelFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportExcelOptions),
                Configuration = typeof(ExcelImportConfiguration),
            },
            ["xls"] = new ImportHelper
            {
                Icon = Icons.ExcelFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportExcelOptions),
                Configuration = typeof(ExcelImportConfiguration),
            },
            ["html"] = new ImportHelper
            {
                Icon = Icons.HtmlFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportHtmlOptions),
                Configuration = typeof(HtmlImportConfiguration),
            },
            ["json"] = new ImportHelper
            {
                Icon = Icons.JasonFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportJsonOptions),
                Configuration = typeof(JsonImportConfiguration),
            },
            ["ods"] = new ImportHelper
            {
                Icon = Icons.OdsFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportOdsOptions),
                Configuration = typeof(OdsImportConfiguration),
            },
            ["odt"] = new ImportHelper
            {
                Icon = Icons.OdtFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportOdtOptions),
                Configuration = typeof(OdtImportConfiguration),
            },
            ["sql"] = new ImportHelper
            {
                Icon = Icons.SqlFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportSqlOptions),
                Configuration = typeof(SqlImportConfiguration),
            },
            ["txt"] = new ImportHelper
            {
                Icon = Icons.TxtFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportTextOptions),
                Configuration = typeof(TextImportConfiguration),
            },
            ["docx"] = new ImportHelper
            {
                Icon = Icons.WordFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportWordOptions),
                Configuration = typeof(WordImportConfiguration),
            },
            ["xml"] = new ImportHelper
            {
                Icon = Icons.XmlFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportXmlOptions),
                Configuration = typeof(XmlImportConfiguration),
            },
            ["db"] = new ImportHelper
            {
                Icon = Icons.DbFile.Small(),
                ControlType = typeof(UI.Controls.Import.Options.ImportDatabaseOptions),
                Configuration = typeof(DatabaseImportConfiguration),
            }
        };

        /// <summary>
        /// Method that provides types of configurations and exports for each file extension
        /// </summary>
        public static readonly Dictionary<string, ExportHelperModel> ExportFileFormatHelper = new Dictionary<string, ExportHelperModel>()
        {
            [ExportFileFormat.Blob.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Blob, ExportConfig = new BlobExportConfiguration()},
            [ExportFileFormat.Csv.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Csv, ExportConfig = new CsvExportConfiguration()},
            [ExportFileFormat.Database.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Database, ExportConfig = new DatabaseExportConfiguration()},
            [ExportFileFormat.Dbf.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Dbf, ExportConfig = new DbfExportConfiguration()},
            [ExportFileFormat.Html.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Html, ExportConfig = new HtmlExportConfiguration()},
            [ExportFileFormat.Json.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Json, ExportConfig = new JsonExportConfiguration()},
            [ExportFileFormat.Access.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Access, ExportConfig = new AccessExportConfiguration()},
            [ExportFileFormat.Blob.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Blob, ExportConfig = new BlobExportConfiguration()},
            [ExportFileFormat.Word.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Word, ExportConfig = new WordExportConfiguration()},
            [ExportFileFormat.Pdf.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Pdf, ExportConfig = new WordExportConfiguration()},
            [ExportFileFormat.Rtf.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Rtf, ExportConfig = new WordExportConfiguration()},
            [ExportFileFormat.Ods.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Ods, ExportConfig = new OdsExportConfiguration()},
            [ExportFileFormat.Odt.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Odt, ExportConfig = new OdtExportConfiguration()},
            [ExportFileFormat.Excel.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Excel, ExportConfig = new ExcelExportConfiguration()},
            [ExportFileFormat.Sql.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Sql, ExportConfig = new SqlExportConfiguration()},
            [ExportFileFormat.Text.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Text, ExportConfig = new TextExportConfiguration()},
            [ExportFileFormat.Xml.GetDescription()] = new ExportHelperModel
                {ExportFormat = ExportFileFormat.Xml, ExportConfig = new XmlExportConfiguration()}
        };
    }
}
