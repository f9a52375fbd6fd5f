/*
 * Import source described only by a file path.
 */
namespace SelsaRen.Pump.Core.ImportType
{
    public class ImportFileType : IImportType
    {
        #region Properties

        public string ImportFilePath { get; set; }

        #endregion // Properties
    }
}
