namespace SelsaRen.Pump.Core.ImportType
{
    /// <summary>
    /// A source the user chose to import from: a file (<see cref="ImportFileType"/>)
    /// or a live SQL Server database (<see cref="ImportLiveType"/>).
    /// </summary>
    public interface IImportType
    {
    }
}
