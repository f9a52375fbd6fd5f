/*
 * Loads the column headers of the project's first import source by treating its configuration as
 * an Excel one and reading the configured file, sheet and range through an Excel 2007 reader; the
 * read is awaited, and only the headers are returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SelsaRen.Pump.Core.DataReader;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.UI.Forms;

namespace SelsaRen.Pump.Core
{
    class ImportDataSource
    {
        public static async Task<IEnumerable<string>> InitializeDataSource()
        {
            var importConfig = MainForm.Instance.Project.ProjectConfig.ImportConfig[0] as ExcelImportConfiguration;

            var sourceReader = new Excel2007DataReader(importConfig.ImportFile, importConfig.Sheet, importConfig.Range, importConfig.ImportByRows, importConfig.HeaderType, importConfig.HeaderPosition);

            var dataRead = await sourceReader.ReadAsync();
            return dataRead.Headers;
        }
    }
}
