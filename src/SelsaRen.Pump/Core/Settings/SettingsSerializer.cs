/*
 * Saves and loads export and import settings as XML files and does the file work on the thread
 * pool, so callers can await it. Each public method builds an XmlSerializer for the base settings
 * type on the calling thread. It then hands that serializer and the path to one of two private
 * helpers, which own the file stream.
 */
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    internal sealed class SettingsSerializer
    {
        public Task SerializeAsync(string filePath, ExportSettings settings)
        {
            var serializer = new XmlSerializer(typeof(ExportSettings));
            return Task.Run(() => Serialize(filePath, serializer, settings));
        }

        public Task SerializeAsync(string filePath, ImportSettings settings)
        {
            var serializer = new XmlSerializer(typeof(ImportSettings));
            return Task.Run(() => Serialize(filePath, serializer, settings));
        }

        public Task<ExportSettings> DeserializeExportSettingsAsync(string filePath)
        {
            var serializer = new XmlSerializer(typeof(ExportSettings));
            return Task.Run(() => (ExportSettings)Deserialize(filePath, serializer));
        }

        public Task<ImportSettings> DeserializeImportSettingsAsync(string filePath)
        {
            var serializer = new XmlSerializer(typeof(ImportSettings));
            return Task.Run(() => (ImportSettings)Deserialize(filePath, serializer));
        }

        private void Serialize(string filePath, XmlSerializer serializer, object settings)
        {
            // File.Create truncates any existing file, so saving replaces the previous settings
            // completely.
            using (var fileStream = File.Create(filePath))
            {
                serializer.Serialize(fileStream, settings);
            }
        }

        private object Deserialize(string filePath, XmlSerializer serializer)
        {
            using (var fileStream = File.OpenRead(filePath))
            {
                // The public caller casts the result; file and XML errors surface through the
                // returned task when it is awaited.
                return serializer.Deserialize(fileStream);
            }
        }
    }
}
