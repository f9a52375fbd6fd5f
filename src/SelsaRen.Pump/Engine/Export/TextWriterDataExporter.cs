/*
 * Base for exporters that write each table into its own text file. BeginExportTableDataAsync runs
 * the base step and then opens a StreamWriter on ExportFilePath. Derived classes reach it through
 * TableDataWriter after calling this base step. ReleaseExportTableDataResources disposes the
 * writer after the base release.
 */
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using System;
using System.IO;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Export
{
    /// <summary>
    /// Exports data to text destinations.
    /// </summary>
    internal abstract class TextWriterDataExporter : DataExporter
    {
        private TextWriter m_tableDataWriter;

        public TextWriterDataExporter(DatabaseConnector databaseConnector)
            : base(databaseConnector)
        {
        }

        protected override async Task BeginExportTableDataAsync()
        {
            await base.BeginExportTableDataAsync().ConfigureAwait(false);
            CreateTableDataWriter();
        }

        protected override void ReleaseExportTableDataResources()
        {
            base.ReleaseExportTableDataResources();

            if (m_tableDataWriter != null)
            {
                m_tableDataWriter.Dispose();
                m_tableDataWriter = null;
            }
        }

        protected TextWriter TableDataWriter
        {
            get { return m_tableDataWriter; }
        }

        protected abstract TextEncoding TextEncoding { get; }

        private void CreateTableDataWriter()
        {
            try
            {
                // Passing false for append overwrites an existing file; the encoding comes from
                // the derived class's TextEncoding.
                m_tableDataWriter = new StreamWriter(ExportFilePath, false, EncodingConverter.Convert(TextEncoding));
            }
            catch (Exception error)
            {
                // Any failure to create the file is rethrown as ApplicationException naming the
                // file and the export directory, with the original exception kept as the inner
                // one.
                var exceptionMessage = string.Format(Resources.CreateExportFileError, ExportFileName, Configuration.ExportDirectory);
                throw new ApplicationException(exceptionMessage, error);
            }
        }
    }
}
