/*
 * Chooses the importer for a configuration by its runtime type and holds the pre- and post-import
 * queries that every importer runs. Create tests the configuration against each known type in turn
 * and returns the first match, throwing for any other type. The queries live in static fields, so
 * setting or removing one affects all importers that run afterward until it is replaced.
 */
using System;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    #region DataImporterFactory

    /// <summary>
    /// DataImporterFactory(create DataImporter)
    /// </summary>
    public class DataImporterFactory
    {
        #region Public Members

        /// <summary>
        /// Create a data importer
        /// </summary>
        /// <param name="databaseConnector">Connection to the database</param>
        /// <param name="configuration">Import configuration</param>
        public static IDataImporter Create(DatabaseConnector databaseConnector, ImportConfiguration configuration)
        {
            // Both arguments are checked before the type tests, so a null configuration gives
            // ArgumentNullException rather than the unsupported-type error.
            if (databaseConnector == null)
                throw new ArgumentNullException(@"databaseConnector");

            if (configuration == null)
                throw new ArgumentNullException(@"configuration");

            // The first matching check wins, so a configuration type that satisfies more than one
            // test gets the importer listed earlier.
            if (configuration is CsvImportConfiguration)
                return new CsvDataImporter(databaseConnector, (CsvImportConfiguration)configuration);

            if (configuration is TextImportConfiguration)
                return new TextDataImporter(databaseConnector, (TextImportConfiguration)configuration);
             
            if (configuration is XmlImportConfiguration)
                return new XmlDataImporter(databaseConnector, (XmlImportConfiguration)configuration);

            // Every Excel configuration gets the Excel 2007 importer; no other Excel importer is
            // chosen here.
            if (configuration is ExcelImportConfiguration)
            {
                ExcelImportConfiguration config = (ExcelImportConfiguration)configuration;

                // use different importer for Excel 2007
                return new Excel2007DataImporter(databaseConnector, config);
            }

            if (configuration is DatabaseImportConfiguration)
                return new DatabaseDataImporter(databaseConnector, (DatabaseImportConfiguration)configuration);

            if (configuration is AccessImportConfiguration)
                return new AccessDataImporter(databaseConnector, (AccessImportConfiguration)configuration);

            if (configuration is DbfImportConfiguration)
                return new DbfDataImporter(databaseConnector, (DbfImportConfiguration)configuration);

            if (configuration is SqlImportConfiguration)
                return new SqlDataImporter(databaseConnector, (SqlImportConfiguration)configuration);

            if (configuration is BlobImportConfiguration)
                return new BlobDataImporter(databaseConnector, (BlobImportConfiguration)configuration);

            if (configuration is JsonImportConfiguration)
                return new JsonDataImporter(databaseConnector, (JsonImportConfiguration)configuration);

            if (configuration is OdtImportConfiguration)
                return new OdtDataImporter(databaseConnector, (OdtImportConfiguration)configuration);

            if (configuration is OdsImportConfiguration)
                return new OdsDataImporter(databaseConnector, (OdsImportConfiguration)configuration);

            if (configuration is WordImportConfiguration)
                return new WordDataImporter(databaseConnector, (WordImportConfiguration)configuration);
            if (configuration is HtmlImportConfiguration)
                return new HtmlDataImporter(databaseConnector, (HtmlImportConfiguration)configuration);

            // Reached by any configuration type not listed above; the message includes the full
            // type name.
            throw new InvalidOperationException(
                string.Format(Resources.UnsupportedImportConfiguration, configuration.GetType().ToString()));
        }

        /// <summary>
        /// Removing installs an empty CustomQuery rather than null, so importers can read its Text
        /// directly, and its null Text makes them skip the query.
        /// </summary>
        public static void RemovePreQuery()
        {
            m_preImportQueries = new CustomQuery();
        }

        public static void RemovePostQuery()
        {
            m_postImportQueries = new CustomQuery();
        }

        /// <summary>
        /// Replaces any earlier pre-import query; only one is held at a time.
        /// </summary>
        public static void AddPreQuery(CustomQuery preImportQueries)
        {
            m_preImportQueries = preImportQueries;
        }

        public static CustomQuery PreImportQueries
        {
            get
            {
                return m_preImportQueries;
            }
        }

        /// <summary>
        /// Replaces any earlier post-import query; only one is held at a time.
        /// </summary>
        public static void AddPostQuery(CustomQuery postImportQueries)
        {
            m_postImportQueries = postImportQueries;
        }

        public static CustomQuery PostImportQueries
        {
            get
            {
                return m_postImportQueries;
            }
        }

        #endregion

        /// <summary>
        /// Both start empty, so no query runs until one is added.
        /// </summary>
        private static CustomQuery m_preImportQueries = new CustomQuery();
        private static CustomQuery m_postImportQueries = new CustomQuery();
    }

    #endregion
}
