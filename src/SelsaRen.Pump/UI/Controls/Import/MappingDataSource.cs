namespace SelsaRen.Pump.UI.Controls.Import
{
    using System.IO;
    using Engine.Configuration;

    /// <summary>
    /// An import source offered in the mapping list of a table: its configuration and the name it shows
    /// ("None" for no source, server\database for a live source, else the file name).
    /// </summary>
    public class MappingDataSource
    {
        private const string NONE = "None";

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="importConfiguration">The configuration of the source; <c>null</c> for no source.</param>
        public MappingDataSource(ImportConfiguration importConfiguration)
        {
            ImportConfiguration = importConfiguration;
        }

        /// <summary>
        /// Gets the configuration of the source (<c>null</c> for no source).
        /// </summary>
        public ImportConfiguration ImportConfiguration { get; }

        /// <summary>
        /// Gets the name the source shows.
        /// </summary>
        public string FileName
        {
            get
            {
                if (ImportConfiguration == null)
                {
                    return NONE;
                }

                return ImportConfiguration is DatabaseImportConfiguration db
                    ? db.ServerName + "\\" + db.Database
                    : Path.GetFileName(ImportConfiguration.ImportFile) ?? string.Empty;
            }
        }

        /// <summary>
        /// Two entries are equal if they stand for the same source: the same file, the same server, database
        /// and login, or both for no source.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is MappingDataSource other))
            {
                return false;
            }

            if (ImportConfiguration == null || other.ImportConfiguration == null)
            {
                return ImportConfiguration == other.ImportConfiguration;
            }

            return ImportConfiguration is DatabaseImportConfiguration db
                ? db.CreditsAreaEqual(other.ImportConfiguration)
                : !(other.ImportConfiguration is DatabaseImportConfiguration)
                  && string.Equals(ImportConfiguration.ImportFile, other.ImportConfiguration.ImportFile);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return FileName.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return FileName;
        }
    }
}
