using System.ComponentModel;

namespace SelsaRen.Pump.Engine
{
    /// <summary>
    /// Specifies export file format.
    /// </summary>
    public enum ExportFileFormat
    {
        /// <summary>
        /// Specifies the Microsoft Access file format.
        /// </summary>
        [Description("Access")]
        Access,
        /// <summary>
        /// Specifies the BLOB file format (Oracle).
        /// </summary>
        [Description("BLOB")]
        Blob,
        /// <summary>
        /// Specifies the CSV format.
        /// </summary>
        [Description("CSV")]
        Csv,
        /// <summary>
        /// Specifies the database (Oracle).
        /// </summary>
        [Description("Database")]
        Database,
        /// <summary>
        /// Specifies the dBASE.
        /// </summary>
        [Description("DBF")]
        Dbf,
        /// <summary>
        /// Specifies the .xlsx Excel format.
        /// </summary>
        [Description("Excel")]
        Excel,
        /// <summary>
        /// Specifies the HTML format.
        /// </summary>
        [Description("HTML")]
        Html, 
        /// <summary>
        /// Specifies the JSON format. 
        /// </summary>
        [Description("JSON")]
        Json,
        /// <summary>
        /// Specifies the OpenDocument Spreadsheet (.ods) format.
        /// </summary>
        [Description("Ods")]
        Ods,
        /// <summary>
        /// Specifies the OpenDocument Text (.odt) format.
        /// </summary>
        [Description("Odt")]
        Odt,
        /// <summary>
        /// Specifies the .pdf file format.
        /// </summary>
        [Description("Pdf")]
        Pdf,
        /// <summary>
        /// Specifies the rich text format.
        /// </summary>
        [Description("Rtf")]
        Rtf,
        /// <summary>
        /// Specifies the SQL file format.
        /// </summary>
        [Description("SQL")]
        Sql,
        /// <summary>
        /// Specifies the text/txt file format.
        /// </summary>
        [Description("Text")]
        Text,
        /// <summary>
        /// Specifies the .docx Word format.
        /// </summary>
        [Description("Word")]
        Word,
        /// <summary>
        /// Specifies the XML file format.
        /// </summary>
        [Description("Xml")]
        Xml,
        /// <summary>
        /// Specifies no file type.
        /// </summary>
        [Description("None")]
        None
    }
}
