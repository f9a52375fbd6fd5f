/*
 * Contract for an asynchronous importer that reports integer progress and counts imported rows.
 */
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Import
{
    public interface IDataImporter
    {
        Task ImportAsync(System.IProgress<int> progress, IErrorHandler errorHandler, string scriptFileName = null);

        long ImportedRowCount { get; }
    }
}
