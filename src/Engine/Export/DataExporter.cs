using System.Data;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    internal abstract partial class DataExporter
    {
        /// <summary>
        /// Exports the entire data reader at once. Used when <see cref="ExportRecordByRecord"/> is false;
        /// by default the records are exported one by one.
        /// </summary>
        /// <param name="dataReader">The data reader of the current export table.</param>
        protected virtual async Task ExportTableDataAsync(IDataReader dataReader)
        {
            while (dataReader.Read())
            {
                await ExportTableDataRecordAsync().ConfigureAwait(continueOnCapturedContext: false);
            }
        }
    }
}
