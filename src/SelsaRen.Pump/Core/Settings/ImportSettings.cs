using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    /// <summary>
    /// Abstract type used to distinguish which type of import settings the stream contains
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TextImportSettings))]
    [XmlInclude(typeof(ExcelImportSettings))]
    [XmlInclude(typeof(XmlImportSettings))]
    [XmlInclude(typeof(CsvImportSettings))]
    [XmlInclude(typeof(DatabaseImportSettings))]
    [XmlInclude(typeof(SqlImportSettings))]
    [XmlInclude(typeof(JsonImportSettings))]
    [XmlInclude(typeof(OdtImportSettings))]
    [XmlInclude(typeof(OdsImportSettings))]
    [XmlInclude(typeof(WordImportSettings))]
    [XmlInclude(typeof(HtmlImportSettings))]
    public abstract class ImportSettings
    {
        
    }
}
