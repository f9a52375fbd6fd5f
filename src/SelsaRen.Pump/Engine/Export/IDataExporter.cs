/*
 * Contract for an asynchronous exporter that reports integer progress, passes errors to a handler,
 * and exposes its last file and exported tables.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    public interface IDataExporter
    {
        Task ExportAsync(IProgress<int> progress, IErrorHandler errorHandler);

        string LastExportedFile { get; }

        void SetCurrentTable(bool toNull);

        IWarningHandler WarningHandler { get; set; }

        List<Database.ITableInfo> ExportedTables { get; }
    }
}
