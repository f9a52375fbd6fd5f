/*
 * Names a column whose values are written out as files, together with the target folder and a
 * filename template for them.
 */
namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class BlobColumnMapping
    {
        public string ColumnName { get; set; }

        public string FolderPath { get; set; }

        public string FilenameTemplate { get; set; }
    }
}
