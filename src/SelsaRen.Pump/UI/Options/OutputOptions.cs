using System;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.UI.Options
{
    /// <summary>
    /// Passes the output options of the Options dialog (<see cref="GuiOptions"/>) to the export configurations that use them.
    /// </summary>
    public static class OutputOptions
    {
        /// <summary>
        /// Names of the configuration options that <see cref="ApplyFileHeader"/> sets from the application options
        /// </summary>
        public static readonly string[] FileHeaderOptions = { "IncludeFileHeader", "Author", "LegalText", "CreationDate", "UseCreationDate" };

        /// <summary>
        /// Tells whether a configuration takes the output header options (Excel, ODS, SQL)
        /// </summary>
        public static bool UsesFileHeader(ExportConfiguration configuration)
        {
            return configuration is ExcelExportConfiguration || configuration is OdsExportConfiguration
                || configuration is SqlExportConfiguration;
        }

        /// <summary>
        /// Writes the output header options (header, author, legal text, date and time) into a configuration whose
        /// format writes a file header (Excel, ODS, SQL); a switched-off option clears its value. Other configurations
        /// are left as they are.
        /// </summary>
        public static void ApplyFileHeader(ExportConfiguration configuration)
        {
            var options = GuiOptions.Instance;
            bool header = options.Header;
            string author = header && options.Author ? options.AuthorText : null;
            string legal = header && options.Legal ? options.LegalText : null;
            DateTime? created = header && options.DateTime ? DateTime.Now : (DateTime?)null;

            if (configuration is ExcelExportConfiguration excel)
            {
                excel.IncludeFileHeader = header;
                excel.Author = author;
                excel.LegalText = legal;
                excel.CreationDate = created;
                excel.UseCreationDate = created.HasValue;
            }
            else if (configuration is OdsExportConfiguration ods)
            {
                ods.IncludeFileHeader = header;
                ods.Author = author;
                ods.LegalText = legal;
                ods.CreationDate = created;
                ods.UseCreationDate = created.HasValue;
            }
            else if (configuration is SqlExportConfiguration sql)
            {
                sql.IncludeFileHeader = header;
                sql.Author = author;
                sql.LegalText = legal;
                sql.CreationDate = created;
                sql.UseCreationDate = created.HasValue;
            }
        }
    }
}
