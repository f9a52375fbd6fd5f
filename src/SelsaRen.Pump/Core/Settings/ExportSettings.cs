using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Abstrac type used to distinguish which type of export settings the stream contains
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DatabaseExportSettings))]
    [XmlInclude(typeof(HtmlExportSettings))]
    [XmlInclude(typeof(TextExportSettings))]
    [XmlInclude(typeof(ExcelExportSettings))]
    [XmlInclude(typeof(RtfPdfExportSettings))]
    [XmlInclude(typeof(XmlExportSettings))]
    [XmlInclude(typeof(CsvExportSettings))]
    [XmlInclude(typeof(SqlExportSettings))]
    [XmlInclude(typeof(JsonExportSettings))]
    [XmlInclude(typeof(AccessExportSettings))]
    [XmlInclude(typeof(WordExportSettings))]
    [XmlInclude(typeof(OdtExportSettings))]
    [XmlInclude(typeof(OdsExportSettings))]
    public abstract class ExportSettings
    {

    }
}
