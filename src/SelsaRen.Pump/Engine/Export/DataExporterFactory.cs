/*
 * Chooses the exporter implementation from the runtime type of the export configuration and passes
 * the connector and the typed configuration to it. Both arguments are checked for null first. The
 * type tests run in a fixed order, and the first one that matches wins. A configuration of any
 * type not listed throws InvalidOperationException naming that type.
 */
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Factory class for creating data exporters
    /// </summary>
    public static class DataExporterFactory
    {
        public static IDataExporter Create(DatabaseConnector databaseConnector, ExportConfiguration configuration)
        {
            if (databaseConnector == null)
            {
                throw new ArgumentNullException(nameof(databaseConnector));
            }

            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            // Order matters: if one configuration type derives from another listed type, it gets
            // the exporter of whichever test comes first.
            if (configuration is TextExportConfiguration)
            {
                return new TextDataExporter(databaseConnector, configuration as TextExportConfiguration);
            }
            
            if (configuration is CsvExportConfiguration)
            {
                return new CsvDataExporter(databaseConnector, configuration as CsvExportConfiguration);
            }
            
            if (configuration is JsonExportConfiguration)
            {
                return new JsonDataExporter(databaseConnector, configuration as JsonExportConfiguration);
            }
            
            if (configuration is XmlExportConfiguration)
            {
                return new XmlDataExporter(databaseConnector, configuration as XmlExportConfiguration);
            }
            
            if (configuration is SqlExportConfiguration)
            {
                return new SqlDataExporter(databaseConnector, configuration as SqlExportConfiguration);
            }
            
            if (configuration is HtmlExportConfiguration)
            {
                return new HtmlDataExporter(databaseConnector, configuration as HtmlExportConfiguration);
            }
            
            // Both Excel versions use Excel2007DataExporter. The boolean third argument is false
            // only for ExcelVersion.Excel2007 and true for any other version.
            if (configuration is ExcelExportConfiguration excelConfiguration)
            {
                return excelConfiguration.Version == ExcelVersion.Excel2007 ?
                    new Excel2007DataExporter(databaseConnector, excelConfiguration, false) :
                    new Excel2007DataExporter(databaseConnector, excelConfiguration, true);
            }
            
            if (configuration is DatabaseExportConfiguration)
            {
                return new DatabaseDataExporter(databaseConnector, configuration as DatabaseExportConfiguration);
            }
            
            if (configuration is AccessExportConfiguration)
            {
                return new AccessDataExporter(databaseConnector, configuration as AccessExportConfiguration);
            }
            
            if (configuration is DbfExportConfiguration)
            {
                return new DbfDataExporter(databaseConnector, configuration as DbfExportConfiguration);
            }
            
            if (configuration is WordExportConfiguration)
            {
                return new WordDataExporter(databaseConnector, configuration as WordExportConfiguration);
            }
            
            if (configuration is BlobExportConfiguration)
            {
                return new BlobDataExporter(databaseConnector, configuration as BlobExportConfiguration);
            }
            
            if (configuration is OdtExportConfiguration)
            {
                return new OdtDataExporter(databaseConnector, configuration as OdtExportConfiguration);
            }
            
            if (configuration is OdsExportConfiguration)
            {
                return new OdsDataExporter(databaseConnector, configuration as OdsExportConfiguration);
            }

            // should not happen since exporter type is checked during configuration creation
            throw new InvalidOperationException(string.Format(Resources.UnsupportedExportConfiguration, configuration.GetType()));
        }
    }
}
